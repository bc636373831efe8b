// Stand-in for the Google Data API client (see README.md): one contact entry of the feed.
using System.Collections.Generic;
using Google.GData.Extensions;

namespace Google.Contacts
{
    public class Contact
    {
        public string Title { get; set; }

        public List<EMail> Emails { get; } = new List<EMail>();
    }
}
