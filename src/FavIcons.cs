/*
 * Keeps favicons in memory keyed by a Base64 SHA-1 hash of their image bytes, matching an image
 * table reached through the model's DBHelperObj. LoadFavIcons fills the dictionary from every
 * stored row. AddFavIcon gets an icon from a local file's associated icon or from the site's
 * favicon.ico and passes it to StoreFavIcon. StoreFavIcon inserts the icon if its hash is new and
 * returns the hash, which is the key GetFavIcon expects. An empty string stands for no icon.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Security.Cryptography;

namespace AldaLix.BookmarkManager
{
    public class FavIcons
    {
        /// <summary>
        /// Each key is the 28-character Base64 form of a 20-byte SHA-1 digest.
        /// </summary>
        private Dictionary<string, FavIcon> m_FavIconsDic;
        private PSModel m_Model;

        public Dictionary<string, FavIcon> FavIconsDic
        {
            get { return m_FavIconsDic; }
        }

        public FavIcons(PSModel M)
        {
            m_FavIconsDic = new Dictionary<string, FavIcon>();
            m_Model = M;
        }

        /// <summary>
        /// Does not clear the dictionary first, so it must start without any of the stored hashes;
        /// a hash already present makes Add throw.
        /// </summary>
        public void LoadFavIcons()
        {
            m_Model.DBHelperObj.ClearParameters();
            m_Model.DBHelperObj.QueryDataStore(QueryTypeEnum.Select, "LoadAllIcons", false);

            if (m_Model.DBHelperObj.HasRows())
            {
                // The first row is read here and the loop reads the rest, so an empty result adds
                // nothing.
                m_Model.DBHelperObj.ReadFirst();

                int ImgIDOrdinal = m_Model.DBHelperObj.GetOrdinal("image_id");
                int ImgOrdinal = m_Model.DBHelperObj.GetOrdinal("imagedata");
                int ImgHashOrdinal = m_Model.DBHelperObj.GetOrdinal("imagehash");

                int? ImgID = m_Model.DBHelperObj.GetInt32(ImgIDOrdinal);
                string ImageHash = m_Model.DBHelperObj.GetString(ImgHashOrdinal);
                byte[] ImageBytes = m_Model.DBHelperObj.GetBytes(ImgOrdinal);

                // The stream is left open because a GDI+ Bitmap built from a stream needs that
                // stream for its whole lifetime.
                Stream Mystream = new MemoryStream(ImageBytes);
                Bitmap MyBmp = new Bitmap(Mystream);
                FavIcon MyFavIcon = new FavIcon((int)ImgID, MyBmp);

                m_FavIconsDic.Add(ImageHash, MyFavIcon);

                while (m_Model.DBHelperObj.Read())
                {
                    ImgID = m_Model.DBHelperObj.GetInt32(ImgIDOrdinal);
                    ImageHash = m_Model.DBHelperObj.GetString(ImgHashOrdinal);
                    ImageBytes = m_Model.DBHelperObj.GetBytes(ImgOrdinal);

                    Mystream = new MemoryStream(ImageBytes);
                    MyBmp = new Bitmap(Mystream);
                    MyFavIcon = new FavIcon((int)ImgID, MyBmp);

                    m_FavIconsDic.Add(ImageHash, MyFavIcon);
                }
            }
        }

        public FavIcon GetFavIcon(string ImageHash)
        {
            // Throws KeyNotFoundException for a hash not in the dictionary, including the empty
            // string AddFavIcon returns on failure.
            return m_FavIconsDic[ImageHash];
        }

        public string AddFavIcon(string Address)
        {
            // A folder gets no icon, and a local file gets the icon the shell associates with it.
            if(Directory.Exists(Address))
            {
                return "";
            }

            if(File.Exists(Address))
            {
                Icon MyIcon = Icon.ExtractAssociatedIcon(Address);
                return StoreFavIcon(MyIcon);
            }

            string MyURL = "";

            try
            {
                // A relative or malformed address throws here and ends in the catch, which logs
                // with MyURL still empty.
                Uri MyUri = new Uri(Address);

                string HostName = MyUri.Host;
                // Only the host is kept: scheme, port and path are dropped and plain http is used,
                // so an https page with a path still asks the host root for favicon.ico.
                MyURL = "http://" + HostName + "/favicon.ico";

                WebRequest request = WebRequest.Create(MyURL);
                request.Timeout = 2000;
                // The response is closed once the icon is read, so the connection to the host is
                // free for the next request.
                using (WebResponse response = request.GetResponse())
                {
                    Stream ResponseStream = null;

                    // An empty response leaves the stream null, FromStream throws, and the catch
                    // returns "". An unknown length (-1, as when chunked) is still read.
                    if (response.ContentLength != 0)
                    {
                        ResponseStream = response.GetResponseStream();
                    }

                    Image MyImage = Image.FromStream(ResponseStream);
                    // The decoded image is cast to Bitmap to get the icon handle that StoreFavIcon
                    // takes.
                    Icon MyIcon = Icon.FromHandle(((Bitmap)MyImage).GetHicon());

                    return StoreFavIcon(MyIcon);
                }
            }
            catch (Exception)
            {
                Helper.WriteLine(string.Format("Failed to retrieve favicon from [{0}].", MyURL));
            }

            return "";
        }

        private string StoreFavIcon(Icon IconObject)
        {
            try
            {
                ImageConverter ImgConverter = new ImageConverter();
                byte[] ImageBytes = (byte[])ImgConverter.ConvertTo(IconObject.ToBitmap(), typeof(byte[]));

                // Hashing the converted bytes means identical images from different sites share
                // one key and one stored row.
                SHA1Managed SHA1Hasher = new SHA1Managed();
                string ImageHash = Convert.ToBase64String(SHA1Hasher.ComputeHash(ImageBytes));

                m_Model.DBHelperObj.ClearParameters();
                m_Model.DBHelperObj.AddParameters("imagehash", ImageHash);
                m_Model.DBHelperObj.QueryDataStore(QueryTypeEnum.Select, "GetIconID", false);

                // When the hash is already stored, it is returned without inserting and without
                // adding to the dictionary.
                if (m_Model.DBHelperObj.HasRows())
                {
                    return ImageHash;
                }

                m_Model.DBHelperObj.ClearParameters();
                m_Model.DBHelperObj.AddParameters("imagehash", ImageHash);
                m_Model.DBHelperObj.AddParameters("imagedata", ImageBytes);
                m_Model.DBHelperObj.QueryDataStore(QueryTypeEnum.Insert, "AddIcon", false);

                // Stays 0 if the re-query finds no row after the insert.
                int? ImageID = 0;

                m_Model.DBHelperObj.ClearParameters();
                m_Model.DBHelperObj.AddParameters("imagehash", ImageHash);
                m_Model.DBHelperObj.QueryDataStore(QueryTypeEnum.Select, "GetIconID", false);

                if (m_Model.DBHelperObj.HasRows())
                {
                    m_Model.DBHelperObj.ReadFirst();
                    int IDOrdinal = m_Model.DBHelperObj.GetOrdinal("image_id");
                    ImageID = m_Model.DBHelperObj.GetInt32(IDOrdinal);
                }

                Stream MyStream = new MemoryStream(ImageBytes);
                Bitmap MyBmp = new Bitmap(MyStream);

                m_FavIconsDic.Add(ImageHash, new FavIcon((int)ImageID, MyBmp));

                return ImageHash;
            }
            catch (Exception)
            {
                // Any failure, including a hash already in the dictionary, returns the empty
                // no-icon value.
                return "";
            }
        }
    }
}
