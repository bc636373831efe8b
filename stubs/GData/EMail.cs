// Stand-in for the Google Data API client (see README.md): one gd:email of a contact.
namespace Google.GData.Extensions
{
    public class EMail
    {
        public string Address { get; set; }
    }
}
