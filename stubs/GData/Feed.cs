// Stand-in for the Google Data API client (see README.md): the entries of one feed.
using System.Collections.Generic;

namespace Google.GData.Client
{
    public class Feed<T>
    {
        private List<T> m_Entries;

        public IEnumerable<T> Entries
        {
            get { return m_Entries; }
        }

        public Feed(List<T> Entries)
        {
            m_Entries = Entries;
        }
    }
}
