/*
 * Checks the assign, remove and manage category dialogs from the main window, and the naming rules
 * of the tags store. StartWithBookmarks saves three bookmarks that all carry shared, starts the
 * window and selects every row. The menu commands therefore act on all three unless a test
 * deselects one. A category column lists the bookmark's categories alphabetically, joined by a
 * comma and a space, and is empty when there are none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace AldaLix.BookmarkManager.Tests
{
    public class CategoryTests : UITest
    {
        private static MainUI StartWithBookmarks()
        {
            PSModel M = LoadModel();
            foreach (string Title in new[] { "First", "Second", "Third" })
            {
                M.BookmarksObj.AddBookmark(Title, "http://" + Title.ToLower() + ".invalid/");
            }
            // One comma-separated call makes all three categories; the last test shows that pieces
            // are trimmed and blanks skipped.
            M.TagsObj.AddMultipleTags("news, work, shared");
            foreach (Bookmark B in M.BookmarksObj.BookmarksDic.Values)
            {
                B.AssignTag(M.TagsObj.TagsDic.Values.Single(T => T.Text == "shared").ID);
            }
            MainUI UI = StartMainUI();
            foreach (ListViewItem R in UI.BookmarksList.Items)
            {
                R.Selected = true;
            }
            return UI;
        }

        private static List<string> Items(Form Dialog)
        {
            return Titles(Find<ListView>(Dialog, "lvLabels"));
        }

        private static void SelectItems(Form Dialog, params string[] Texts)
        {
            foreach (ListViewItem Item in Find<ListView>(Dialog, "lvLabels").Items)
            {
                Item.Selected = Texts.Contains(Item.Text);
            }
        }

        private static void AnswerNewLabel(string Name)
        {
            WhenShown<NewLabel>(D =>
            {
                Find<TextBox>(D, "txtLabel").Text = Name;
                ClickButton(D, "bttnAdd");
            });
        }

        private static List<string> Categories(MainUI UI)
        {
            return Titles(UI.CategoriesList);
        }

        [Fact]
        public void AssignGivesTheChosenCategoriesToEverySelectedBookmark() => OnUIThread(() =>
        {
            MainUI UI = StartWithBookmarks();
            List<string> Offered = null;
            WhenShown<AssignLabel>(D =>
            {
                // Inside the assign dialog, the new-category answer is registered before its
                // button is clicked. The list is read afterwards, so home must appear at once,
                // sorted among the categories that not every selected bookmark already has.
                AnswerNewLabel("home");
                ClickButton(D, "bttnNewLabel");
                Offered = Items(D);
                SelectItems(D, "home", "news");
                ClickButton(D, "bttnAssign");
            });
            ClickMenu(UI, "mnuAssignCategory");

            // "shared" is on every selected bookmark, so it is not offered.
            Assert.Equal(new[] { "home", "news", "work" }, Offered);
            Assert.All(UI.BookmarksList.Items.Cast<ListViewItem>(), R => Assert.Equal("home, news, shared", R.SubItems[2].Text));
            Assert.Contains("home", Categories(UI));
            Assert.All(LoadModel().BookmarksObj.BookmarksDic.Values, B => Assert.Equal("home, news, shared", B.TagsString));
        });

        [Fact]
        public void RemoveDropsTheChosenCategoryFromEverySelectedBookmark() => OnUIThread(() =>
        {
            MainUI UI = StartWithBookmarks();
            // Only First and Second stay selected, so Third keeps shared.
            Row(UI.BookmarksList, "Third").Selected = false;
            WhenShown<RemoveLabel>(D =>
            {
                SelectItems(D, "shared");
                ClickButton(D, "bttnRemove");
            });
            ClickMenu(UI, "mnuRemoveCategory");

            Assert.Equal("", Row(UI.BookmarksList, "First").SubItems[2].Text);
            Assert.Equal("", Row(UI.BookmarksList, "Second").SubItems[2].Text);
            Assert.Equal("shared", Row(UI.BookmarksList, "Third").SubItems[2].Text);
            Assert.Equal(1, LoadModel().BookmarksObj.BookmarksDic.Values.Count(B => B.TagsString == "shared"));
        });

        [Fact]
        public void ManageMakesRenamesAndDeletesCategories() => OnUIThread(() =>
        {
            MainUI UI = StartWithBookmarks();
            List<string> Refused = new List<string>();
            WhenShown<ManageLabels>(D =>
            {
                // A blank name and a duplicate are refused and the dialog stays open.
                foreach (string Name in new[] { " ", "news" })
                {
                    // A refused name leaves the new-category dialog open, so each try reads the
                    // message and then cancels to close the dialog.
                    WhenShown<NewLabel>(N =>
                    {
                        Func<string> Message = AnswerMessageBox(DialogResult.OK);
                        Find<TextBox>(N, "txtLabel").Text = Name;
                        ClickButton(N, "bttnAdd");
                        Refused.Add(Message());
                        ClickButton(N, "bttnCancel");
                    });
                    ClickButton(D, "bttnNewLabel");
                }
                AnswerNewLabel("travel");
                ClickButton(D, "bttnNewLabel");

                SelectItems(D, "shared");
                // Renaming shared to common must also change the text shown on every bookmark that
                // carries it.
                WhenShown<RenameLabel>(R =>
                {
                    Find<TextBox>(R, "txtLabel").Text = "common";
                    ClickButton(R, "bttnRename");
                });
                ClickButton(D, "bttnRenameLabel");

                SelectItems(D, "news");
                AnswerMessageBox(DialogResult.Yes);
                ClickButton(D, "bttnDeleteLabel");
                // The manage dialog is closed directly, which lets the menu click return.
                D.Close();
            });
            ClickMenu(UI, "mnuManageCategories");

            Assert.Equal(new[] { "The category name is blank or already exists.", "The category name is blank or already exists." }, Refused);
            // news was deleted and travel added. The bookmarks carried only shared, so each now
            // shows common alone, both on screen and after reloading.
            Assert.Equal(new[] { "common", "travel", "work" }, Categories(UI));
            Assert.All(UI.BookmarksList.Items.Cast<ListViewItem>(), R => Assert.Equal("common", R.SubItems[2].Text));
            PSModel Restarted = LoadModel();
            Assert.Equal(new[] { "common", "travel", "work" }, Restarted.TagsObj.TagsDic.Values.Select(T => T.Text).OrderBy(T => T));
            Assert.All(Restarted.BookmarksObj.BookmarksDic.Values, B => Assert.Equal("common", B.TagsString));
        });

        [Fact]
        public void TagsRefuseBlankAndDuplicateNamesAndReuseExistingOnes()
        {
            PSModel M = LoadModel();
            Tag News = M.TagsObj.AddTag(" news ");
            Assert.Equal("news", News.Text);
            Assert.Null(M.TagsObj.AddTag("news"));
            Assert.Null(M.TagsObj.AddTag("   "));

            List<int> IDs = M.TagsObj.AddMultipleTags("sport, news, ,sport");
            // The blank piece is skipped and repeats give the same ID, so four pieces yield three
            // IDs: sport, the existing news, and sport again. The store ends with only news and
            // sport.
            Assert.Equal(new[] { IDs[0], News.ID, IDs[0] }, IDs);
            Assert.Equal(new[] { "news", "sport" }, M.TagsObj.TagsDic.Values.Select(T => T.Text).OrderBy(T => T));
        }
    }
}
