/*
 * Rebuilds the main bookmarks list from a text search, on a worker thread, putting the matches in
 * BookmarksList rather than a separate results list. SearchCoreThread runs the query and builds
 * every row on its own thread, and sends each control change to the UI thread through Invoke and
 * the small delegate helpers at the end. Each helper wraps one MainUI call. The steps run in
 * order: raise SearchActive, set the search menu state and busy indicator, clear the list, search,
 * add all rows at once, then restore the menus, end the busy state, move focus and lower
 * SearchActive.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AldaLix.BookmarkManager
{
    // Thread code for the search process - internal version.
    public class InternalSearchProcessor
    {
        #region Constructors, destructor and initialisation code

        // Constructor.
        public InternalSearchProcessor(MainUI MainUIWindow, string SearchQuery)
        {
            m_MainUIWindow = MainUIWindow;
            m_SearchQuery = SearchQuery;
        }
        #endregion

        #region Variables

        // Reference to the parent UI form.
        MainUI m_MainUIWindow;

        // Search query parameter to use.
        string m_SearchQuery;

        #endregion

        #region Thread code

        public void SearchCoreThread()
        {
            // Identical string literals are interned to one object, so this lock is the same one
            // ListProcessor.ListThread takes, and a search and a full listing never fill
            // BookmarksList at the same time.
            lock ("ListingThread")
            {
                // Internal search doesn't use the SearchResultsList but the BookmarksList instead.
                m_MainUIWindow.SearchActive = true;
                // Disable menus.
                m_MainUIWindow.Invoke(new disable_menus_function(disable_menus), new object[] { m_MainUIWindow });
                m_MainUIWindow.Invoke(new StartLengthyOperation_function(StartLengthyOperation), new object[] { m_MainUIWindow });

                try
                {
                    // Clear list.
                    m_MainUIWindow.Invoke(new clear_bookmarks_list_function(clear_bookmarks_list), new object[] { m_MainUIWindow });
                    // SearchBookmarks returns bookmark IDs. A null result skips the block, leaving
                    // the list empty after the clear above.
                    List<int> SearchResults = m_MainUIWindow.AppModel.BookmarksObj.SearchBookmarks(m_SearchQuery);
                    // Now the searching has completed, we can add the results.
                    if (SearchResults != null)
                    {
                        // Rows are built on this thread and passed to the UI thread in one call.
                        // For example, 3 matches fill indexes 0, 1 and 2 and need a single
                        // AddRange.
                        ListViewItem[] TheListViewItemsSubset = new ListViewItem[SearchResults.Count];
                        int i = 0;
                        foreach (int ID in SearchResults)
                        {
                            // An ID missing from BookmarksDic throws into the catch below, and
                            // because rows are added only after the loop, the list stays cleared.
                            Bookmark TheSearchBookmark = m_MainUIWindow.AppModel.BookmarksObj.BookmarksDic[ID];
                            TheListViewItemsSubset[i] = new ListViewItem(TheSearchBookmark.Title);
                            // The row keeps the bookmark ID from the search result, and the
                            // subitems below fill the address and tags columns after the title.
                            TheListViewItemsSubset[i].Tag = ID;
                            TheListViewItemsSubset[i].SubItems.Add(TheSearchBookmark.Address);
                            TheListViewItemsSubset[i].SubItems.Add(TheSearchBookmark.TagsString);
                            // Get a generic ID for the image.
                            if (TheSearchBookmark.ImageHash.Length > 0) TheListViewItemsSubset[i].ImageKey = TheSearchBookmark.ImageHash;
                            else m_MainUIWindow.SetDefaultIcon(TheListViewItemsSubset[i], TheSearchBookmark.Address);
                            i++;
                        }
                        m_MainUIWindow.Invoke(new add_range_function(add_range), new object[] { m_MainUIWindow, TheListViewItemsSubset });
                    }
                }
                catch (Exception)
                {
                    // Failures are only logged, and the restore block below still runs.
                    Helper.WriteLine("Failed to search bookmarks.");
                }

                // Exceptions while restoring the UI are swallowed, so SearchActive is still
                // lowered at the end.
                try
                {
                    // ControlMenus is given BookmarksList because that is where the results went,
                    // and it runs before the normal menu state is set.
                    m_MainUIWindow.Invoke(new control_menus_function(control_menus), new object[] { m_MainUIWindow });
                    m_MainUIWindow.Invoke(new EndLengthyOperation_function(EndLengthyOperation), new object[] { m_MainUIWindow });
                    m_MainUIWindow.Invoke(new enable_menus_function(enable_menus), new object[] { m_MainUIWindow });
                    // Give the search results list focus.
                    // Can't use main tool bar because the stuff has been disabled prior to the search starting, so make sure the categories is focused.
                    m_MainUIWindow.Invoke(new GiveFocusToControl_function(GiveFocusToControl), new object[] { m_MainUIWindow });
                }
                catch (Exception) { }
                m_MainUIWindow.SearchActive = false;
            }
        }

        #region Helper methods (to access UI in a thread-safe way)
        public delegate void add_range_function(MainUI MUI, ListViewItem[] Items);
        void add_range(MainUI MUI, ListViewItem[] Items)
        {
            MUI.BookmarksList.Items.AddRange(Items);
        }

        public delegate void disable_menus_function(MainUI MUI);
        void disable_menus(MainUI MUI)
        {
            // Sets the search menu state and refreshes the status bar counts for the running
            // query. enable_menus reverses this with NormalState.
            MUI.SetMenuState(ApplicationState.SearchState);
            MUI.UpdateStatusBarWithCounts();
        }

        public delegate void enable_menus_function(MainUI MUI);
        void enable_menus(MainUI MUI)
        {
            MUI.SetMenuState(ApplicationState.NormalState);
            MUI.UpdateStatusBarWithCounts();
        }

        public delegate void control_menus_function(MainUI MUI);
        void control_menus(MainUI MUI)
        {
            MUI.ControlMenus(MUI.BookmarksList);
        }

        public delegate void StartLengthyOperation_function(MainUI MUI);
        void StartLengthyOperation(MainUI MUI)
        {
            MUI.StartLengthyOperation();
        }
        public delegate void EndLengthyOperation_function(MainUI MUI);
        void EndLengthyOperation(MainUI MUI)
        {
            MUI.EndLengthyOperation();
        }

        public delegate void clear_bookmarks_list_function(MainUI MUI);
        void clear_bookmarks_list(MainUI MUI)
        {
            MUI.BookmarksList.Items.Clear();
        }

        public delegate void GiveFocusToControl_function(MainUI MUI);
        void GiveFocusToControl(MainUI MUI)
        {
            MUI.GiveFocusToControl(MUI.CategoriesList);
        }

        #endregion // Helper methods

        #endregion // "Thread" code
    }
}
