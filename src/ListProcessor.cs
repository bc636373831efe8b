/*
 * Rebuilds the main bookmarks list from every bookmark in the model on a worker thread, and can
 * reload the favicon images first. ListThread reads AppModel directly and sends each UI change to
 * the UI thread through Invoke and the helper delegates below, each wrapping one MainUI call. The
 * steps run in order: processing menu state and busy indicator, clear the list, optionally reload
 * icons, build all rows, add them at once, then end the busy state, restore normal menus and focus
 * CategoriesList.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AldaLix.BookmarkManager
{
    // Thread code for the list process.
    public class ListProcessor
    {
        #region Constructors, destructor and initialisation code

        // Constructor.
        public ListProcessor(MainUI MainUIWindow, bool bReloadIcons)
        {
            m_MainUIWindow = MainUIWindow;
            // When true, the image list is cleared and refilled from FavIconsDic before any rows
            // are built.
            m_bReloadIcons = bReloadIcons;
        }
        #endregion

        #region Variables

        // Reference to the parent UI form.
        MainUI m_MainUIWindow;

        // Signal to reload internalised icons
        bool m_bReloadIcons = false;

        #endregion

        #region Thread code

        // Method that executes the thread operation.
        public void ListThread()
        {
            // This is the same interned literal that InternalSearchProcessor locks, so listing and
            // internal search take turns on BookmarksList.
            lock ("ListingThread")
            {
                m_MainUIWindow.Invoke(new disable_menus_function(disable_menus), new object[] { m_MainUIWindow });
                m_MainUIWindow.Invoke(new StartLengthyOperation_function(StartLengthyOperation), new object[] { m_MainUIWindow });

                try
                {
                    // Clear list.
                    m_MainUIWindow.Invoke(new clear_bookmarks_list_function(clear_bookmarks_list), new object[] { m_MainUIWindow });

                    if (m_bReloadIcons)
                    {
                        // Uses one UI-thread call for the clear and one per stored icon, each
                        // keyed by its hash. For example, 50 icons make 51 calls.
                        m_MainUIWindow.Invoke(new clear_icons_function(clear_icons), new object[] { m_MainUIWindow });
                        // Add every stored icon.
                        foreach (KeyValuePair<string, FavIcon> kvp in m_MainUIWindow.AppModel.FavIconsObj.FavIconsDic)
                        {
                            // Set the delegate up and let the UI do the work.
                            m_MainUIWindow.Invoke(new add_icon_function(add_icon), new object[] { m_MainUIWindow, kvp.Key, kvp.Value.ImageBitmap });
                        }
                    }
                    // Now the searching has completed, we can add the results.
                    ListViewItem[] TheListViewItemsSubset = new ListViewItem[m_MainUIWindow.AppModel.BookmarksObj.BookmarksDic.Count];
                    int i = 0;
                    // Enumerates a List copy of the keys rather than the dictionary's own key
                    // collection, filling the array sized from Count just above.
                    foreach (int TheKey in new List<int>(m_MainUIWindow.AppModel.BookmarksObj.BookmarksDic.Keys))
                    {
                        Bookmark TheBookmark = m_MainUIWindow.AppModel.BookmarksObj.BookmarksDic[TheKey];
                        TheListViewItemsSubset[i] = new ListViewItem(TheBookmark.Title);
                        // The row takes the bookmark's own ID property, not the dictionary key.
                        TheListViewItemsSubset[i].Tag = TheBookmark.ID;
                        TheListViewItemsSubset[i].SubItems.Add(TheBookmark.Address);
                        TheListViewItemsSubset[i].SubItems.Add(TheBookmark.TagsString);
                        // Get a generic ID for the image.
                        if (TheBookmark.ImageHash.Length > 0) TheListViewItemsSubset[i].ImageKey = TheBookmark.ImageHash;
                        else m_MainUIWindow.SetDefaultIcon(TheListViewItemsSubset[i], TheBookmark.Address);
                        i++;
                    }
                    // All rows reach the UI in one AddRange after the loop, so an exception while
                    // building leaves the list cleared.
                    m_MainUIWindow.Invoke(new add_range_function(add_range), new object[] { m_MainUIWindow, TheListViewItemsSubset });
                }
                catch (Exception)
                {
                    Helper.WriteLine("Failed to list all bookmarks.");
                }

                // The restore steps run whether or not listing failed, since the catch above only
                // logs.
                m_MainUIWindow.Invoke(new EndLengthyOperation_function(EndLengthyOperation), new object[] { m_MainUIWindow });
                m_MainUIWindow.Invoke(new enable_menus_function(enable_menus), new object[] { m_MainUIWindow });
                m_MainUIWindow.Invoke(new GiveFocusToControl_function(GiveFocusToControl), new object[] { m_MainUIWindow });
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
            // Sets the processing state for the whole listing. Unlike the search helpers, this
            // does not refresh status bar counts.
            MUI.SetMenuState(ApplicationState.ProcessingState);
        }

        public delegate void enable_menus_function(MainUI MUI);
        void enable_menus(MainUI MUI)
        {
            MUI.SetMenuState(ApplicationState.NormalState);
        }

        public delegate void clear_icons_function(MainUI MUI);
        void clear_icons(MainUI MUI)
        {
            MUI.ClearIcons();
        }

        public delegate void add_icon_function(MainUI MUI, string ImageHash, System.Drawing.Bitmap IconBitmap);
        void add_icon(MainUI MUI, string ImageHash, System.Drawing.Bitmap IconBitmap)
        {
            // The icon is stored under its hash, the same value that rows with a non-empty
            // ImageHash use as ImageKey.
            MUI.AddIcon(ImageHash, IconBitmap);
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
