/*
 * Runs as the worker of a progress dialog, reading every contact from the user's Google account
 * and adding one Recipient per email address to a collection shared with the caller. It shows a
 * marquee and fetches the feed with the stored SMTP username and decrypted password. It then
 * closes the dialog whether the fetch succeeded or failed, so the caller's ShowDialog returns.
 */
using System;
using System.Windows.Forms;
using Google.Contacts;
using Google.GData.Extensions;
using Google.GData.Client;

namespace AldaLix.BookmarkManager
{
    public class GetGmailContactsProcessor : WorkerThreadProcessor
    {
        private AppSettings m_AppSettingsObj;
        private Recipients m_ContactsObj;

        public GetGmailContactsProcessor(WorkerThreadProgress ProgressDlg, AppSettings AppSettingsObj, ref Recipients ContactsObj)
        {
            m_ProgressDialog = ProgressDlg;
            m_AppSettingsObj = AppSettingsObj;
            m_ContactsObj = ContactsObj;
        }

        public override void ProcessingMethod()
        {
            // Invoke runs the dialog update on the dialog's own UI thread.
            m_ProgressDialog.Invoke(new set_progress_marquee_function(set_progress_marquee));

            // Retrieve the Gmail feed.
            try
            {
                RequestSettings requestSettings = new RequestSettings(
                    Helper.ProductName, m_AppSettingsObj.GetSetting("smtpusername"), Helper.Decrypt(m_AppSettingsObj.GetSetting("smtppassword")));

                // AutoPaging makes enumerating the feed fetch every page rather than only the
                // first.
                requestSettings.AutoPaging = true;

                // Create a ContactsRequest object to retrieve the contact for the user.
                ContactsRequest cr = new ContactsRequest(requestSettings);
                Feed<Google.Contacts.Contact> ContactsFeed = cr.GetContacts();

                // Walk through each entry in the feed.
                foreach (Google.Contacts.Contact entry in ContactsFeed.Entries)
                {
                    // Emails
                    foreach (EMail email in entry.Emails)
                    {
                        // The contact's title becomes the display name for each of its addresses;
                        // a contact with no email adds nothing.
                        m_ContactsObj.AddRecipient(new Recipient(entry.Title, email.Address));
                    }
                }
            }
            catch (Exception excep)
            {
                Helper.WriteLine("Failed to retrieve Gmail contacts.");
                Helper.WriteLine(excep.ToString());
            }

            m_ProgressDialog.Invoke(new close_progress_dialog_function(close_progress_dialog));
        }
    }
}
