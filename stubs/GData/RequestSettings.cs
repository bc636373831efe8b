// Stand-in for the Google Data API client (see README.md): holds what a request is made with.
namespace Google.GData.Client
{
    public class RequestSettings
    {
        private string m_Application;
        private string m_User;
        private string m_Password;

        public bool AutoPaging { get; set; }

        public RequestSettings(string Application, string User, string Password)
        {
            m_Application = Application;
            m_User = User;
            m_Password = Password;
        }
    }
}
