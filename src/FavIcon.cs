/*
 * Pairs a stored icon's database ID with its decoded bitmap, as FavIcons builds them from the
 * image table.
 */
using System.Drawing;

namespace AldaLix.BookmarkManager
{
    public class FavIcon
    {
        private int m_ImageID;
        private Bitmap m_ImageBitmap;

        public Bitmap ImageBitmap
        {
            get { return m_ImageBitmap; }
        }

        public int ImageID
        {
            get { return m_ImageID; }
        }

        public FavIcon(int ImageID, Bitmap ImageBitmap)
        {
            m_ImageID = ImageID;
            m_ImageBitmap = ImageBitmap;
        }
    }
}
