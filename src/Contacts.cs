/*
 * Loads the user's Gmail contacts into a Recipients collection when the mail settings select
 * Gmail, and lets single contacts be added to it. LoadContacts passes this object's collection to
 * a GetGmailContactsProcessor and runs it behind a modal progress dialog. The dialog blocks until
 * the processor closes it.
 */
using System;
using System.Windows.Forms;
using Google.GData.Extensions;
using Google.GData.Client;

namespace AldaLix.BookmarkManager
{
    public class Contacts
    {
        private Recipients m_ContactsObj;
        private PSModel m_Model;

        public bool ImportedFromGmail = false;

        public Recipients ContactsObj
        {
            get { return m_ContactsObj; }
        }

        public Contacts(PSModel M)
        {
            m_ContactsObj = new Recipients();
            m_Model = M;
            ImportedFromGmail = false;
        }

        public void LoadContacts()
        {
            // Only an smtptype setting of 1 loads from Gmail; any other value leaves the
            // collection as constructed.
            if (1 == Convert.ToInt32(m_Model.AppSettingsObj.GetSetting("smtptype")))
            {
                // Load Gmail contacts.
                try
                {
                    WorkerThreadProgress ProgressDlg = new WorkerThreadProgress();
                    ProgressDlg.DialogTitle = "Retrieving Gmail Contacts";
                    ProgressDlg.DialogMessage = "Retrieving Gmail Contacts...";
                    GetGmailContactsProcessor GmailHelper = new GetGmailContactsProcessor(ProgressDlg, m_Model.AppSettingsObj, ref m_ContactsObj);
                    ProgressDlg.WorkerThread = GmailHelper;

                    ProgressDlg.ShowDialog();
                    ProgressDlg.Dispose();

                    // Set once the dialog closes, even when nothing was read, because the
                    // processor catches and logs its own errors.
                    ImportedFromGmail = true;
                }
                catch (Exception)
                {
                    Helper.DisplayMessageBox("Failed to retrieve Gmail contacts.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        public bool AddContact(string DisplayName, string EmailAddress)
        {
            return m_ContactsObj.AddRecipient(new Recipient(DisplayName, EmailAddress));
        }
    }
}
