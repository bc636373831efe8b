/*
 * Exercises bookmark search and category browsing, both through the main window and directly
 * against the bookmark store. Each window test seeds a model with three bookmarks and some
 * categories, then starts the main window with the shared UITest helpers. It then drives the
 * search box or the categories list and reads back the row titles. The last test calls
 * SearchBookmarks without any window to check that the index follows edits, category renames and
 * deletes.
 */
using System.Linq;
using System.Windows.Forms;
using Lucene.Net.QueryParsers.Classic;
using Xunit;

namespace AldaLix.BookmarkManager.Tests
{
    public class SearchTests : UITest
    {
        /// <summary>
        /// Adds two web bookmarks with one category each, a folder bookmark with none, and an
        /// unused "work" category, all before the window starts so the first listing includes them.
        /// </summary>
        private static MainUI StartWithBookmarks()
        {
            PSModel M = LoadModel();
            int Garden = M.BookmarksObj.AddBookmark("Garden Planner", "http://plants.invalid/");
            int Tax = M.BookmarksObj.AddBookmark("Tax Forms", "http://revenue.invalid/");
            M.BookmarksObj.AddBookmark("Downloads", FilesFolder);
            M.BookmarksObj.BookmarksDic[Garden].AssignTag(M.TagsObj.AddTag("hobby").ID);
            M.BookmarksObj.BookmarksDic[Tax].AssignTag(M.TagsObj.AddTag("finance").ID);
            M.TagsObj.AddTag("work");
            return StartMainUI();
        }

        // Types into the search box and waits for the search to report its matches.
        private static string[] Search(MainUI UI, string Text)
        {
            // -1 means no report yet, so Pump waits for this search and not an earlier one; any
            // count of zero or more ends the wait, including zero matches.
            UI.LastSearchMatches = -1;
            Find<TextBox>(UI, "txtSearch").Text = Text;
            Pump(() => UI.LastSearchMatches >= 0);
            // Sorted so the assertions do not depend on the order in which the list was filled.
            return Titles(UI.SearchResultsList).OrderBy(T => T).ToArray();
        }

        private static void ClickCategory(MainUI UI, string Category)
        {
            // Single throws unless the category is listed exactly once; selecting the row starts
            // the listing that WaitForListing then waits out.
            UI.CategoriesList.Items.Cast<ListViewItem>().Single(C => C.Text == Category).Selected = true;
            WaitForListing();
        }

        [Fact]
        public void SearchAsYouTypeListsTheMatchesUntilTheBoxIsCleared() => OnUIThread(() =>
        {
            MainUI UI = StartWithBookmarks();

            Assert.Equal(new[] { "Garden Planner" }, Search(UI, "garden"));
            Assert.True(UI.SearchResultsList.Visible && !UI.BookmarksList.Visible);
            Assert.Equal(new[] { "Tax Forms" }, Search(UI, "revenue"));
            Assert.Equal(new[] { "Garden Planner" }, Search(UI, "hobby"));
            Assert.Equal(new[] { "Tax Forms" }, Search(UI, "title:tax"));
            // Only Downloads points at a folder (FilesFolder); the other two are web addresses.
            Assert.Equal(new[] { "Downloads" }, Search(UI, "type:folder"));
            // The status text reports the last search, which matched one bookmark.
            Assert.Equal("1 matching bookmarks", Find<StatusStrip>(UI, "ssMain").Items[0].Text);

            // Lucene cannot parse an unmatched quote: no rows and no error dialog.
            Assert.Empty(Search(UI, "\"garden"));
            // A main window as the only open form shows that no dialog was opened.
            Assert.Equal(new[] { UI }, OpenForms());

            // The last search of the empty box stalls past the watcher's wait, so it is aborted.
            bool Stalled = false;
            // On the first cursor change, a 2.5-second sleep is queued on the UI thread's message
            // loop; the flag is then set, so only one stall is ever queued.
            UI.CursorChanged += (s, e) =>
            {
                if (!Stalled) UI.BeginInvoke(new System.Action(() => System.Threading.Thread.Sleep(2500)));
                Stalled = true;
            };
            Find<TextBox>(UI, "txtSearch").Text = "";
            // These run right after Text is set, so clearing the box swaps back to the full list
            // without any pumping.
            Assert.True(UI.BookmarksList.Visible && !UI.SearchResultsList.Visible);
            Assert.Equal(3, UI.BookmarksList.Items.Count);
            Assert.False(UI.SearchActive);

            // The watcher ends within its half-second poll; the aborted search still gives the
            // menus and the cursor back.
            Pump(() => Stalled);
            // Pump processes messages, so the queued sleep runs first; the menus and cursor must
            // still come back afterwards.
            Pump(() => Find<MenuStrip>(UI, "msMain").Enabled && UI.Cursor == Cursors.Default);
        });

        [Fact]
        public void ClickingACategoryListsItsBookmarks() => OnUIThread(() =>
        {
            MainUI UI = StartWithBookmarks();

            ClickCategory(UI, "hobby");
            Assert.Equal(new[] { "Garden Planner" }, Titles(UI.BookmarksList));

            // A category given after the start is found too.
            Bookmark Tax = UI.AppModel.BookmarksObj.BookmarksDic.Values.Single(B => B.Title == "Tax Forms");
            // The "work" category existed at start but had no bookmarks, so this checks that
            // browsing reads taggings made after the start.
            Tax.AssignTag(UI.AppModel.TagsObj.TagsDic.Values.Single(T => T.Text == "work").ID);
            ClickCategory(UI, "work");
            Assert.Equal(new[] { "Tax Forms" }, Titles(UI.BookmarksList));
        });

        [Fact]
        public void TheIndexFollowsEveryChangeOnceLoaded()
        {
            // Model only, with no window, so this body runs on the test thread rather than through
            // OnUIThread.
            PSModel M = LoadModel();
            Bookmarks B = M.BookmarksObj;
            int ID = B.AddBookmark("Garden Planner", "http://plants.invalid/");
            Assert.Equal(new[] { ID }, B.SearchBookmarks("garden"));

            B.UpdateBookmark(ID, "Orchard Planner", "http://plants.invalid/");
            // SearchBookmarks returns null, not an empty array, when nothing matches.
            Assert.Null(B.SearchBookmarks("garden"));
            Assert.Equal(new[] { ID }, B.SearchBookmarks("url:plants"));

            Tag Hobby = M.TagsObj.AddTag("hobby");
            B.BookmarksDic[ID].AssignTag(Hobby.ID);
            M.TagsObj.RenameTag(Hobby.ID, "pastime");
            // After the rename, the bookmark is found under the new category name and no longer
            // under the old one.
            Assert.Null(B.SearchBookmarks("categories:hobby"));
            Assert.Equal(new[] { ID }, B.SearchBookmarks("categories:pastime"));

            B.DeleteBookmark(ID);
            Assert.Null(B.SearchBookmarks("orchard"));
            // SearchBookmarks lets Lucene's ParseException through; the window showed no rows and
            // no dialog for the same input.
            Assert.Throws<ParseException>(() => B.SearchBookmarks("\"orchard"));
        }
    }
}
