/*
 * Holds a display name and an e-mail address, both fixed at construction; Recipients.AddRecipient
 * compares addresses, ignoring case, to refuse duplicates.
 */
namespace AldaLix
{
    public class Recipient
    {
        private string m_DisplayName;
        private string m_EmailAddress;

        public string DisplayName
        {
            get { return m_DisplayName; }
        }

        public string EmailAddress
        {
            get { return m_EmailAddress; }
        }

        /// <summary>
        /// Neither value is checked, so either may be null.
        /// </summary>
        public Recipient(string DisplayName, string EmailAddress)
        {
            m_DisplayName = DisplayName;
            m_EmailAddress = EmailAddress;
        }
    }
}
