/*
 * Drives the main window through its menu items to check making, editing, deleting and opening
 * bookmarks, and the most-used and recently-used views. Each test seeds the store with LoadModel
 * before StartMainUI and registers the answer to each dialog or message box before the click that
 * shows it. It then checks both the visible rows and a freshly loaded model, so every change is
 * shown to be saved as well as displayed. Rows are found by their first-column text; column 1
 * holds the address and column 2 the categories.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace AldaLix.BookmarkManager.Tests
{
    public class BookmarkTests : UITest
    {
        // Answers the next bookmark dialog with this name and address.
        private static void AnswerBookmark(string Name, string Address)
        {
            // Controls are looked up by their designer names, so renaming txtName, txtAddress or
            // bttnOK in the bookmark dialog breaks every test that uses this helper.
            WhenShown<EditBookmark>(D =>
            {
                Find<TextBox>(D, "txtName").Text = Name;
                Find<TextBox>(D, "txtAddress").Text = Address;
                ClickButton(D, "bttnOK");
            });
        }

        private static void Select(MainUI UI, params string[] Titles)
        {
            foreach (ListViewItem R in UI.BookmarksList.Items)
            {
                // Every row is set, so rows not named lose any selection left from an earlier
                // step. Titles must match the row text exactly, case included.
                R.Selected = Titles.Contains(R.Text);
            }
        }

        // Puts an opener on the PATH that notes each address it is given.
        private static string FakeOpener()
        {
            string Folder = Path.Combine(FilesFolder, "bin");
            Directory.CreateDirectory(Folder);
            string Opener = Path.Combine(Folder, "xdg-open");
            // The script appends its first argument and a newline to the opened file beside it,
            // and the quotes keep an address containing # as one argument.
            File.WriteAllText(Opener, "#!/bin/sh\necho \"$1\" >> \"" + Folder + "/opened\"\n");
            Mono.Unix.Native.Syscall.chmod(Opener, Mono.Unix.Native.FilePermissions.ACCESSPERMS);
            // The folder goes first on PATH so this opener is found before any other of the same
            // name; the Mono.Unix calls tie the helper to Unix.
            Environment.SetEnvironmentVariable("PATH", Folder + ":" + Environment.GetEnvironmentVariable("PATH"));
            return Path.Combine(Folder, "opened");
        }

        [Fact]
        public void NewBookmarkGetsItsIconAndTheSameOneTwiceIsRefused() => OnUIThread(() =>
        {
            byte[] IconBytes;
            // A real 16 by 16 PNG with one coloured pixel, so the app receives a decodable icon
            // rather than empty bytes.
            using (Bitmap Picture = new Bitmap(16, 16))
            using (MemoryStream Stream = new MemoryStream())
            {
                Picture.SetPixel(4, 4, Color.Red);
                Picture.Save(Stream, ImageFormat.Png);
                IconBytes = Stream.ToArray();
            }
            HttpListener Site = new HttpListener();
            // Binding port 80 on localhost lets the bookmark addresses carry no port number.
            Site.Prefixes.Add("http://localhost:80/");
            Site.Start();
            string Asked = null;
            // The site answers every request, as a real one would.
            Thread Server = new Thread(() =>
            {
                try
                {
                    // The loop ends when Site.Stop makes GetContext throw, and the empty catch
                    // lets the thread finish quietly.
                    while (true)
                    {
                        HttpListenerContext C = Site.GetContext();
                        Asked = C.Request.Url.AbsolutePath;
                        C.Response.ContentLength64 = IconBytes.Length;
                        C.Response.OutputStream.Write(IconBytes, 0, IconBytes.Length);
                        C.Response.Close();
                    }
                }
                catch (Exception)
                {
                }
            });
            // A background thread does not hold the test process open if the loop is still
            // waiting.
            Server.IsBackground = true;
            Server.Start();
            MainUI UI = StartMainUI();

            // Every bookmark of the site gets its icon, not only the first two.
            foreach (string Page in new[] { "Local site", "Second page", "Third page" })
            {
                AnswerBookmark(Page, "http://localhost/docs/" + Page.Replace(' ', '-') + ".html");
                ClickMenu(UI, "mnuNewBookmark");
            }
            Site.Stop();
            // Asked keeps only the last path served. The pages sit under /docs, so this shows the
            // icon was fetched from the site root.
            Assert.Equal("/favicon.ico", Asked);
            string SiteIcon = Row(UI.BookmarksList, "Local site").ImageKey;
            Assert.NotEqual("default", SiteIcon);
            Assert.True(UI.BookmarksList.SmallImageList.Images.ContainsKey(SiteIcon));
            // All three pages share one image key, so the site has one icon, reused for every
            // bookmark on it.
            Assert.Equal(SiteIcon, Row(UI.BookmarksList, "Second page").ImageKey);
            Assert.Equal(SiteIcon, Row(UI.BookmarksList, "Third page").ImageKey);

            string NotesFile = Path.Combine(FilesFolder, "notes.txt");
            File.WriteAllText(NotesFile, "notes");
            AnswerBookmark("Notes", NotesFile);
            ClickMenu(UI, "mnuNewBookmark");
            // A local file gets an icon of its own, while a folder falls back to the default key.
            Assert.NotEqual("default", Row(UI.BookmarksList, "Notes").ImageKey);

            AnswerBookmark("Files", FilesFolder);
            ClickMenu(UI, "mnuNewBookmark");
            Assert.Equal("default", Row(UI.BookmarksList, "Files").ImageKey);

            AnswerBookmark("Files", FilesFolder);
            Func<string> Message = AnswerMessageBox(DialogResult.OK);
            ClickMenu(UI, "mnuNewBookmark");
            // A second bookmark with the same name and address is refused. Five rows (three pages,
            // Notes, Files) remain, both on screen and in the saved store.
            Assert.Equal("This bookmark already exists.", Message());
            Assert.Equal(5, UI.BookmarksList.Items.Count);
            Assert.Equal(5, LoadModel().BookmarksObj.GetBookmarksCount());
        });

        [Fact]
        public void EditShowsAtOnceAndAClashWithAnotherIsRefused() => OnUIThread(() =>
        {
            PSModel M = LoadModel();
            int First = M.BookmarksObj.AddBookmark("First", "http://first.invalid/");
            M.BookmarksObj.AddBookmark("Second", "http://second.invalid/");
            M.BookmarksObj.BookmarksDic[First].AssignTag(M.TagsObj.AddTag("news").ID);
            MainUI UI = StartMainUI();

            Select(UI, "First");
            // Edits the first bookmark, which carries the news category, and expects the row, the
            // search index and the store to follow at once. The bookmark keeps its ID, which the
            // categories:news search still returns.
            AnswerBookmark("Renamed", "http://renamed.invalid/");
            ClickMenu(UI, "mnuEditBookmark");
            Assert.Equal("http://renamed.invalid/", Row(UI.BookmarksList, "Renamed").SubItems[1].Text);
            // The edited bookmark keeps its categories, in the list and in the index.
            Assert.Equal("news", Row(UI.BookmarksList, "Renamed").SubItems[2].Text);
            Assert.Equal(new[] { First }, UI.AppModel.BookmarksObj.SearchBookmarks("categories:news"));
            Assert.Contains(LoadModel().BookmarksObj.BookmarksDic.Values, B => B.Title == "Renamed");

            Select(UI, "Renamed");
            AnswerBookmark("Second", "http://second.invalid/");
            Func<string> Message = AnswerMessageBox(DialogResult.OK);
            ClickMenu(UI, "mnuEditBookmark");
            // Renaming to exactly the other bookmark's name and address is refused. The titles are
            // sorted before comparing because row order is not what is checked.
            Assert.Equal("Another bookmark already has this name and address.", Message());
            Assert.Equal(new[] { "Renamed", "Second" }, Titles(UI.BookmarksList).OrderBy(T => T));
        });

        [Fact]
        public void DeleteAndDeleteAllAskFirst() => OnUIThread(() =>
        {
            PSModel M = LoadModel();
            M.BookmarksObj.AddBookmark("First", "http://first.invalid/");
            M.BookmarksObj.AddBookmark("Second", "http://second.invalid/");
            M.BookmarksObj.AddBookmark("Third", "http://third.invalid/");
            MainUI UI = StartMainUI();

            Select(UI, "First", "Second");
            AnswerMessageBox(DialogResult.No);
            ClickMenu(UI, "mnuDeleteBookmark");
            // Answering No leaves all three rows. Yes then deletes only the two selected, and a
            // confirmed Delete all empties both the list and the saved store.
            Assert.Equal(3, UI.BookmarksList.Items.Count);

            Func<string> Message = AnswerMessageBox(DialogResult.Yes);
            ClickMenu(UI, "mnuDeleteBookmark");
            Assert.Equal("Are you sure you want to delete the selected bookmarks?", Message());
            Assert.Equal(new[] { "Third" }, Titles(UI.BookmarksList));
            Assert.Equal(new[] { "Third" }, LoadModel().BookmarksObj.BookmarksDic.Values.Select(B => B.Title));

            AnswerMessageBox(DialogResult.Yes);
            ClickMenu(UI, "mnuDeleteAllBookmarks");
            Assert.Empty(UI.BookmarksList.Items);
            Assert.Equal(0, LoadModel().BookmarksObj.GetBookmarksCount());
        });

        [Fact]
        public void OpenRecordsTheAccessAndStartsTheAddress() => OnUIThread(() =>
        {
            string Opened = FakeOpener();
            int ID = LoadModel().BookmarksObj.AddBookmark("Site", "http://site.invalid/a#b");
            MainUI UI = StartMainUI();

            Select(UI, "Site");
            ClickMenu(UI, "mnuOpenBookmark");
            // The opener runs as a separate process, so messages are pumped until its line is
            // fully written, which the trailing newline shows. The #b fragment must reach it
            // unchanged.
            Pump(() => File.Exists(Opened) && File.ReadAllText(Opened).EndsWith("\n"));
            Assert.Equal("http://site.invalid/a#b\n", File.ReadAllText(Opened));
            // The freshly loaded store shows the launch was both counted and saved.
            Assert.Equal(1, LoadModel().BookmarksObj.BookmarksDic[ID].LaunchCount);
        });

        [Fact]
        public void MostUsedAndRecentlyUsedListInTheirOrder() => OnUIThread(() =>
        {
            FakeOpener();
            PSModel M = LoadModel();
            M.BookmarksObj.AddBookmark("Never", "http://never.invalid/");
            M.BookmarksObj.AddBookmark("Twice", "http://twice.invalid/");
            M.BookmarksObj.AddBookmark("Once", "http://once.invalid/");
            MainUI UI = StartMainUI();

            foreach (string Title in new[] { "Twice", "Twice", "Once" })
            {
                Select(UI, Title);
                ClickMenu(UI, "mnuOpenBookmark");
                // The pause gives each open its own access time, so the recently-used order is set
                // by time and not by ties.
                Thread.Sleep(20);
            }

            ClickMenu(UI, "mnuMostUsed");
            // Most used orders by launch count, two before one, and leaves out the bookmark that
            // was never opened. Recently used puts the last one opened first.
            Assert.Equal(new[] { "Twice", "Once" }, Titles(UI.BookmarksList));
            ClickMenu(UI, "mnuRecentlyUsed");
            Assert.Equal(new[] { "Once", "Twice" }, Titles(UI.BookmarksList));
            ClickMenu(UI, "mnuAllBookmarks");
            // The full listing is awaited before its rows are counted.
            WaitForListing();
            Assert.Equal(3, UI.BookmarksList.Items.Count);
        });
    }
}
