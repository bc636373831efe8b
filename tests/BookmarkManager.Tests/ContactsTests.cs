/*
 * Checks the contacts fetch that runs at startup and the duplicate rule of AddContact.
 * WriteSettings writes settings.ini with the chosen smtptype, a user name and a password protected
 * for the current user and Base64-encoded. It also points GDATA_CONTACTS_FEED at the feed file,
 * and Dispose clears that variable so it does not carry into later tests. Each feed entry gives
 * one contact per address, named by the entry's title.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using AldaLix;
using Xunit;

namespace AldaLix.BookmarkManager.Tests
{
    public class ContactsTests : UITest
    {
        /// <summary>
        /// Bob has two addresses, so this feed yields four contacts, not three.
        /// </summary>
        private const string Feed =
            "<feed xmlns=\"http://www.w3.org/2005/Atom\" xmlns:gd=\"http://schemas.google.com/g/2005\">" +
            "<entry><title>Ann</title><gd:email address=\"ann@example.invalid\"/></entry>" +
            "<entry><title>Bob</title><gd:email address=\"bob@example.invalid\"/><gd:email address=\"bob@work.invalid\"/></entry>" +
            "<entry><title>Cy</title><gd:email address=\"cy@example.invalid\"/></entry>" +
            "</feed>";

        private static void WriteSettings(string SmtpType, string FeedFile)
        {
            string Password = Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes("secret"), null, DataProtectionScope.CurrentUser));
            Directory.CreateDirectory(FilesFolder);
            File.WriteAllText(Path.Combine(FilesFolder, "settings.ini"),
                "smtptype=" + SmtpType + "\nsmtpusername=me@example.invalid\nsmtppassword=" + Password + "\n");
            Environment.SetEnvironmentVariable("GDATA_CONTACTS_FEED", FeedFile);
        }

        public override void Dispose()
        {
            Environment.SetEnvironmentVariable("GDATA_CONTACTS_FEED", null);
            base.Dispose();
        }

        [Fact]
        public void StartFetchesTheGmailContacts() => OnUIThread(() =>
        {
            string FeedFile = Path.Combine(FilesFolder, "contacts.xml");
            WriteSettings("1", FeedFile);
            // The feed is a pipe, written once the progress dialog is seen: the fetch waits on it,
            // so the dialog cannot close before the check reads its title.
            Mono.Unix.Native.Syscall.mkfifo(FeedFile, Mono.Unix.Native.FilePermissions.ACCESSPERMS);
            string Title = null;
            WhenShown<WorkerThreadProgress>(D =>
            {
                Title = D.Text;
                // Written past FileStream, whose sharing check refuses a writer while the fetch holds it.
                new Thread(() =>
                {
                    using (StreamWriter Writer = new StreamWriter(new Mono.Unix.UnixFileInfo(FeedFile).Open(Mono.Unix.Native.OpenFlags.O_WRONLY)))
                    {
                        Writer.Write(Feed);
                    }
                }).Start();
            });

            MainUI UI = StartMainUI();

            // The fetch runs while the window starts, so by the time StartMainUI returns, the
            // progress dialog has been seen and all contacts are loaded.
            Assert.Equal("Retrieving Gmail Contacts", Title);
            Assert.Equal(4, UI.AppModel.ContactsObj.ContactsObj.Count);
            Assert.Equal("Bob", UI.AppModel.ContactsObj.ContactsObj.Find(R => R.EmailAddress == "bob@work.invalid").DisplayName);
        });

        [Fact]
        public void AMissingFeedIsLoggedAndSmtpTypeZeroFetchesNothing() => OnUIThread(() =>
        {
            WriteSettings("1", Path.Combine(FilesFolder, "missing.xml"));
            MainUI UI = StartMainUI();
            // With no readable feed the window still opens, no contacts are loaded, and the
            // failure is written to log.txt.
            Assert.True(UI.Visible);
            Assert.Empty(UI.AppModel.ContactsObj.ContactsObj);
            Assert.Contains("Failed to retrieve Gmail contacts.", File.ReadAllText(Path.Combine(FilesFolder, "log.txt")));
            UI.Dispose();

            string FeedFile = Path.Combine(FilesFolder, "contacts.xml");
            // With smtptype 0 a readable feed is still ignored, so the type alone stops the fetch.
            WriteSettings("0", FeedFile);
            File.WriteAllText(FeedFile, Feed);
            UI = StartMainUI();
            Assert.Empty(UI.AppModel.ContactsObj.ContactsObj);
            Assert.False(UI.AppModel.ContactsObj.ImportedFromGmail);
        });

        [Fact]
        public void AddContactRefusesAnAddressAlreadyListed()
        {
            Contacts C = LoadModel().ContactsObj;
            Assert.True(C.AddContact("Ann", "ann@example.invalid"));
            // Addresses compare without regard to case, so a second contact with the same address
            // in other letters is refused and only one remains.
            Assert.False(C.AddContact("Ann Again", "ANN@example.invalid"));
            Assert.Single(C.ContactsObj);
        }
    }
}
