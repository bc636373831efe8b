/*
 * Pairs a tag's database ID with its text; Tags holds these in a dictionary keyed by that ID.
 */
namespace AldaLix.BookmarkManager
{
    public class Tag
    {
        private int m_ID;
        private string m_Text;

        public int ID
        {
            get { return m_ID; }
        }

        public string Text
        {
            get { return m_Text; }
        }

        public Tag(int ID, string Text)
        {
            m_ID = ID;
            m_Text = Text;
        }
    }
}
