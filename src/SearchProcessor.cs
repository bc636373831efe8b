using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;

namespace AldaLix.BookmarkManager
{
    // Thread code for the search process - search as you type version.
    public class SearchProcessor
    {
        #region Constructors, destructor and initialisation code

        // Constructor.
        public SearchProcessor(MainUI MainUIWindow)
        {
            m_MainUIWindow = MainUIWindow;
            m_bStopSearchCore = false;
            m_LastSearchString = "";
        }
        #endregion

        #region Variables

        // Reference to the parent UI form.
        MainUI m_MainUIWindow;

        // Used to shutdown the search thread.
        bool m_bStopSearchCore = false;
        /// <summary>
        /// SearchCoreThread polls this between steps. ShutdownSCThread sets it, and it is cleared
        /// before each new core thread starts.
        /// </summary>
        public bool StopSearchCore
        {
            get { return m_bStopSearchCore; }
        }

        // The last search that we did string.
        string m_LastSearchString = "";
        public string LastSearchString
        {
            get { return m_LastSearchString; }
        }
        #endregion

        #region Thread code

        // Shutdown the search core thread.
        void ShutdownSCThread(Thread SCThread)
        {
            // First check to see if there's any executing SCThread is existing.
            if (SCThread != null && SCThread.IsAlive)
            {
                // Signal to the thred to stop itself.
                m_bStopSearchCore = true;
                // Allow thread x number of seconds to exit (removable bookmarks are a pain if they're removed mid-flight).
                int WaitTime = 1000;
                // The core thread gets 1000 ms to stop, or 5000 ms on a removable location.
                if (Helper.IsRemoveableLocation) WaitTime = 5000;
                // Join returns false when the wait runs out. Abort is used only after the stop
                // flag was ignored for WaitTime ms.
                if (!SCThread.Join(WaitTime))
                {
                    // Thread failed to stop so kill it.
                    SCThread.Abort();
                }
                SCThread = null;   // ...kill thread object.
            }
        }

        // Watch for change in search string - restart search core thread.
        public void SearchWatcherThread()
        {
            // At most one core thread at a time; each new search string replaces the previous one
            // only after it has been shut down.
            Thread SCThread = null;

            // Continue looping until the search is no longer being used.
            do
            {
                // We loop here watching for differences in search strings without the need to enter and leave the thread (rather than waiting for an event).
                // Sleep for 0.5 secs (500ms) before checking the search string again.
                Thread.Sleep(500);
                // Polling every 500 ms batches keystrokes. Typing "boo" within one interval starts
                // one search, not three.
                if (m_MainUIWindow.CurrentSearchString != m_LastSearchString)
                {
                    // Search string changed so fire off new seed search thread.
                    // Save the search string to use.
                    m_LastSearchString = m_MainUIWindow.CurrentSearchString;
                    // Shutdown the core seach thread.
                    ShutdownSCThread(SCThread);
                    // Initialise this to force a requery in the status bar.
                    m_MainUIWindow.LastSearchMatches = -1;
                    // Start a new search core thread.
                    m_bStopSearchCore = false;
                    // The core thread searches m_LastSearchString, not CurrentSearchString, so it
                    // uses exactly the string that started it.
                    SCThread = new Thread(SearchCoreThread);
                    SCThread.Start();
                }
            } while (m_MainUIWindow.SearchActive);

            // It means we have escaped from the search string by clearing the string.
            // Shutdown the core seach thread.
            ShutdownSCThread(SCThread);
        }

        /// <summary>
        /// Only SearchWatcherThread starts this, and only after the previous core thread has ended
        /// or been aborted, so runs never overlap.
        /// </summary>
        public void SearchCoreThread()
        {
            // NOTE: No need to wrap with a Monitor lock ("ListingThread") because it's protected by its true nature in that only one search core can run at a time.
            m_MainUIWindow.Invoke(new disable_menus_function(disable_menus), new object[] { m_MainUIWindow });
            m_MainUIWindow.Invoke(new StartLengthyOperation_function(StartLengthyOperation), new object[] { m_MainUIWindow });

            try
            {
                // Clear search list.
                m_MainUIWindow.Invoke(new clear_searchresults_list_function(clear_searchresults_list), new object[] { m_MainUIWindow });
                // First cancel point: if a newer string arrived while the list was clearing, the
                // search is skipped.
                if (StopSearchCore) throw new Exception("ABORT-SEARCH");

                List<int> SearchResults = m_MainUIWindow.AppModel.BookmarksObj.SearchBookmarks(m_LastSearchString);
                // Now the searching has completed, we can add the results.
                if (SearchResults != null)
                {
                    ListViewItem[] TheListViewItemsSubset = new ListViewItem[SearchResults.Count];
                    int i = 0;
                    Bookmark TheSearchBookmark;
                    foreach (int ID in SearchResults)
                    {
                        TheSearchBookmark = m_MainUIWindow.AppModel.BookmarksObj.BookmarksDic[ID];
                        TheListViewItemsSubset[i] = new ListViewItem(TheSearchBookmark.Title);
                        TheListViewItemsSubset[i].Tag = ID;
                        TheListViewItemsSubset[i].SubItems.Add(TheSearchBookmark.Address);
                        TheListViewItemsSubset[i].SubItems.Add(TheSearchBookmark.TagsString);
                        // Get a generic ID for the image.
                        if (TheSearchBookmark.ImageHash.Length > 0) TheListViewItemsSubset[i].ImageKey = TheSearchBookmark.ImageHash;
                        else m_MainUIWindow.SetDefaultIcon(TheListViewItemsSubset[i], TheSearchBookmark.Address);
                        i++;
                    }
                    // Second cancel point: results that are already stale are built but never
                    // shown.
                    if (StopSearchCore) throw new Exception("ABORT-SEARCH");
                    m_MainUIWindow.Invoke(new add_range_function(add_range), new object[] { m_MainUIWindow, TheListViewItemsSubset });
                }
            }
            catch (Exception e)
            {
                // An abort from ShutdownSCThread is reset, so the menus and busy state below are
                // still restored.
                if (e is ThreadAbortException) Thread.ResetAbort();
                // The message must match the thrown literal exactly. Any other exception is logged
                // as a real failure.
                if ("ABORT-SEARCH" == e.Message)
                {
                    Helper.WriteLine("Normal abort search.");
                }
                else
                {
                    Helper.WriteLine("Failed to search bookmarks.");
                }
            }

            // This also runs after a cancel, so the menus and busy state are always restored.
            try
            {
                m_MainUIWindow.Invoke(new control_menus_function(control_menus), new object[] { m_MainUIWindow });
                m_MainUIWindow.Invoke(new EndLengthyOperation_function(EndLengthyOperation), new object[] { m_MainUIWindow });
                m_MainUIWindow.Invoke(new enable_menus_function(enable_menus), new object[] { m_MainUIWindow });
            }
            catch (Exception) { }
        }

        #region Helper methods (to access UI in a thread-safe way)
        public delegate void add_range_function(MainUI MUI, ListViewItem[] Items);
        void add_range(MainUI MUI, ListViewItem[] Items)
        {
            MUI.SearchResultsList.Items.AddRange(Items);
        }

        public delegate void disable_menus_function(MainUI MUI);
        void disable_menus(MainUI MUI)
        {
            MUI.SetMenuState(ApplicationState.SearchState);
            // Initialise this to force a requery in the status bar.
            MUI.LastSearchMatches = -1;
            MUI.UpdateStatusBarWithCounts();
        }

        public delegate void enable_menus_function(MainUI MUI);
        void enable_menus(MainUI MUI)
        {
            MUI.SetMenuState(ApplicationState.NormalState);
            // The -1 set at start forces a status bar requery. The final count is then stored,
            // e.g. 0 when nothing matched.
            MUI.LastSearchMatches = MUI.SearchResultsList.Items.Count;
            MUI.UpdateStatusBarWithCounts();
        }

        public delegate void control_menus_function(MainUI MUI);
        void control_menus(MainUI MUI)
        {
            MUI.ControlMenus(MUI.SearchResultsList);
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

        public delegate void clear_searchresults_list_function(MainUI MUI);
        void clear_searchresults_list(MainUI MUI)
        {
            MUI.SearchResultsList.Items.Clear();
        }
        #endregion // Helper methods
        #endregion // "Thread" code
    }
}
