/*
 * Checks what the main window shows right after it starts, the trial check, and rules kept by the
 * SQLite data store. Tests seed data through PSModel, then either start MainUI or query the
 * database file directly through the Sql helper. The trial test edits the trial table beneath the
 * model and watches CTT's result and the window's message box.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AldaLix;
using Xunit;

namespace AldaLix.BookmarkManager.Tests
{
    public class StartTests : UITest
    {
        [Fact]
        public void StartListsEveryBookmarkWithCategoriesAndIcon() => OnUIThread(() =>
        {
            PSModel M = LoadModel();
            // A real file in the files folder, so its bookmark gets an image hash, unlike the web
            // bookmark, which shows the "default" key.
            string IconFile = Path.Combine(FilesFolder, "notes.txt");
            File.WriteAllText(IconFile, "notes");
            int FileID = M.BookmarksObj.AddBookmark("Notes", IconFile);
            int WebID = M.BookmarksObj.AddBookmark("Example", "http://example.invalid/page");
            // Both categories go to the web bookmark; its third column lists them sorted as "home,
            // work".
            foreach (int TagID in M.TagsObj.AddMultipleTags("work, home"))
            {
                M.BookmarksObj.BookmarksDic[WebID].AssignTag(TagID);
            }

            MainUI UI = StartMainUI();

            Assert.Equal(new[] { "Example", "Notes" }, Titles(UI.BookmarksList).OrderBy(T => T));
            ListViewItem Web = Row(UI.BookmarksList, "Example");
            Assert.Equal("http://example.invalid/page", Web.SubItems[1].Text);
            Assert.Equal("home, work", Web.SubItems[2].Text);
            Assert.Equal("default", Web.ImageKey);
            string Hash = M.BookmarksObj.BookmarksDic[FileID].ImageHash;
            Assert.NotEqual("", Hash);
            Assert.Equal(Hash, Row(UI.BookmarksList, "Notes").ImageKey);
            // The icon is registered in the list's image list under the hash, so the row's
            // ImageKey resolves.
            Assert.True(UI.BookmarksList.SmallImageList.Images.ContainsKey(Hash));
            Assert.Equal(new[] { "home", "work" }, UI.CategoriesList.Items.Cast<ListViewItem>().Select(C => C.Text));
            Assert.Equal("2 bookmarks, 2 categories", Find<StatusStrip>(UI, "ssMain").Items[0].Text);
        });

        [Fact]
        public void TrialStartsOnAFreshFolderAndEndsAfterTwoWeeks() => OnUIThread(() =>
        {
            // Built without LoadModel, because LoadModel calls CTT itself and this test needs
            // CTT's first result.
            PSModel M = new PSModel(false);
            M.LoadModelData();
            int DaysLeft = 0;
            // CTT returns true while the trial runs and writes the days left, 14 on a fresh
            // folder.
            Assert.True(M.CTT(ref DaysLeft));
            Assert.Equal(14, DaysLeft);

            // A start set back fifteen days: the window says so and closes.
            Sql("UPDATE trial SET started = datetime('now', '-15 days')");
            // Set up before Show so the polling timer is already running when the box appears.
            Func<string> Message = AnswerMessageBox(DialogResult.OK);
            MainUI UI = new MainUI();
            UI.Show();
            // Either a disposed or a hidden window counts as closed.
            Pump(() => UI.IsDisposed || !UI.Visible);
            Assert.Equal("The trial period has ended.", Message());

            // Bookmarks whose trial start was removed do not begin a new trial.
            Sql("DELETE FROM trial");
            M.BookmarksObj.AddBookmark("Example", "http://example.invalid/");
            Assert.False(M.CTT(ref DaysLeft));
        });

        [Fact]
        public void DataStoreKeepsItsRules() => OnUIThread(() =>
        {
            PSModel M = LoadModel();
            int ID = M.BookmarksObj.AddBookmark("Example", "http://example.invalid/");
            int Other = M.BookmarksObj.AddBookmark("Other", "http://other.invalid/");
            Tag Work = M.TagsObj.AddTag("work");
            Tag Home = M.TagsObj.AddTag("home");

            // A duplicate category is refused.
            Assert.Null(M.TagsObj.AddTag("work"));

            M.BookmarksObj.BookmarksDic[ID].AssignTag(Work.ID);
            M.BookmarksObj.BookmarksDic[Other].AssignTag(Home.ID);
            // Removing a tag and deleting a bookmark must each drop their tagging rows; a count of
            // zero covers both paths.
            M.TagsObj.RemoveTag(Work.ID);
            M.BookmarksObj.DeleteBookmark(Other);
            Assert.Equal(0L, Sql("SELECT COUNT(*) FROM tagging"));

            // A never-opened bookmark reads back its NULL last access as null.
            M.DBHelperObj.ClearParameters();
            // Parameters are cleared first so none left from earlier calls attach to this query.
            M.DBHelperObj.QueryDataStore(QueryTypeEnum.Select, "GetAllBookmarksWithImages", false);
            M.DBHelperObj.ReadFirst();
            Assert.Null(M.DBHelperObj.GetDateTime(M.DBHelperObj.GetOrdinal("last_access")));

            // What is left loads again.
            Assert.Single(LoadModel().BookmarksObj.BookmarksDic);
        });
    }
}
