/*
 * Runs the main bookmark window: Load builds the model and passes its trial check, and Shown then
 * starts a background ListProcessor that fills the lists by calling back into this form's public
 * methods. Typing in the search box swaps the visible list and starts a SearchProcessor watcher
 * thread; the search threads read the volatile search fields rather than the controls. Menu
 * handlers change the model first and then redraw rows in both lists, because the same bookmark
 * can show in either. Every row is looked up again through BookmarksDic, so a row may only exist
 * while its bookmark does.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Lucene.Net.QueryParsers.Classic;

namespace AldaLix.BookmarkManager
{
    /// <summary>
    /// The main window: the categories on the left, the bookmarks (or, while the search box holds
    /// text, the search results) on the right. Each row's Tag holds its bookmark's ID.
    /// </summary>
    public partial class MainUI : Form
    {
        #region Variables

        /// <summary>
        /// Null until MainUI_Load creates it, so nothing that reads the model may run before Load.
        /// </summary>
        private PSModel m_AppModel;

        // Read by the search threads, so kept in fields rather than read from the controls.
        private volatile string m_CurrentSearchString;
        /// <summary>
        /// True exactly while the search box holds text; txtSearch_TextChanged sets it, and other
        /// code can also set it through SearchActive.
        /// </summary>
        private volatile bool m_bSearchActive;
        /// <summary>
        /// Starts at -1, so a results list shown before any count arrives reads "Searching...".
        /// </summary>
        private volatile int m_LastSearchMatches;

        // The thread watching the search box while a search is active.
        private Thread m_SearchWatcher;

        #endregion

        #region Constructor and properties

        public MainUI()
        {
            InitializeComponent();
            m_CurrentSearchString = "";
            m_bSearchActive = false;
            m_LastSearchMatches = -1;
            // Must come after InitializeComponent, which creates the image list that ClearIcons
            // fills.
            ClearIcons();
        }

        public PSModel AppModel
        {
            get { return m_AppModel; }
        }

        public SortableListView BookmarksList
        {
            get { return lvBookmarks; }
        }

        public SortableListView SearchResultsList
        {
            get { return lvSearchResults; }
        }

        public ListView CategoriesList
        {
            get { return lvCategories; }
        }

        public string CurrentSearchString
        {
            get { return m_CurrentSearchString; }
        }

        public bool SearchActive
        {
            get { return m_bSearchActive; }
            set { m_bSearchActive = value; }
        }

        /// <summary>
        /// -1 while a search runs, then the number of rows it found.
        /// </summary>
        public int LastSearchMatches
        {
            get { return m_LastSearchMatches; }
            set { m_LastSearchMatches = value; }
        }

        #endregion

        #region Start

        /// <summary>
        /// Loads the model and passes the trial check before anything is shown; an ended trial
        /// closes the window.
        /// </summary>
        private void MainUI_Load(object sender, EventArgs e)
        {
            m_AppModel = new PSModel(false);
            m_AppModel.LoadModelData();

            int DaysLeft = 0;
            if (!m_AppModel.CTT(ref DaysLeft))
            {
                Helper.DisplayMessageBox("The trial period has ended.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                // The return keeps contacts and categories from loading into a window that is
                // closing; MainUI_Shown checks IsDisposed for the same reason.
                this.Close();
                return;
            }

            m_AppModel.ContactsObj.LoadContacts();

            FillCategoriesList();
        }

        /// <summary>
        /// The listing starts once the window is shown. Under Mono, Load runs while the window's
        /// handle is still being made, when the listing thread's Invokes would run on that thread
        /// rather than the UI thread. A window that Load closed lists nothing.
        /// </summary>
        private void MainUI_Shown(object sender, EventArgs e)
        {
            if (!this.IsDisposed)
            {
                // The listing runs on its own thread and reaches back into this form through its
                // public methods.
                StartThread(new ListProcessor(this, true).ListThread);
            }
        }

        private void StartThread(ThreadStart Method)
        {
            Thread Worker = new Thread(Method);
            // A background thread does not keep the process alive once the window has closed.
            Worker.IsBackground = true;
            Worker.Start();
        }

        #endregion

        #region Methods the processors call

        /// <summary>
        /// Menus stay off while a search or a listing runs; the search box stays on while searching.
        /// </summary>
        public void SetMenuState(ApplicationState State)
        {
            // In NormalState everything is enabled, and in ProcessingState everything is off,
            // search box included. Any other state turns off the menus and categories but leaves
            // the search box on, so the user can keep typing.
            bool bNormal = (State == ApplicationState.NormalState);
            msMain.Enabled = bNormal;
            lvCategories.Enabled = bNormal;
            txtSearch.Enabled = (State != ApplicationState.ProcessingState);

            if (bNormal)
            {
                // The menu items are only worth recomputing now, because msMain stays disabled in
                // every other state.
                ControlMenus(GetActiveListView());
            }
        }

        /// <summary>
        /// Open and Edit need one selected row, Delete and the category items one or more.
        /// </summary>
        public void ControlMenus(ListView TheListView)
        {
            // For example, 3 selected rows turn Open and Edit off and Delete, Assign and Remove
            // on; 0 selected rows turn all five off.
            int Selected = TheListView.SelectedItems.Count;
            mnuOpenBookmark.Enabled = (Selected == 1);
            mnuEditBookmark.Enabled = (Selected == 1);
            mnuDeleteBookmark.Enabled = (Selected > 0);
            mnuAssignCategory.Enabled = (Selected > 0);
            mnuRemoveCategory.Enabled = (Selected > 0);
        }

        public void UpdateStatusBarWithCounts()
        {
            if (lvSearchResults.Visible)
            {
                // A count of -1 shows "Searching..."; a finished count of 12 shows "12 matching
                // bookmarks".
                tsslStatus.Text = (m_LastSearchMatches < 0) ? "Searching..." : String.Format("{0} matching bookmarks", m_LastSearchMatches);
            }
            else
            {
                // The category count is the number of entries in TagsDic, the same dictionary
                // FillCategoriesList reads.
                tsslStatus.Text = String.Format("{0} bookmarks, {1} categories", m_AppModel.BookmarksObj.GetBookmarksCount(), m_AppModel.TagsObj.TagsDic.Count);
            }
        }

        public void StartLengthyOperation()
        {
            this.Cursor = Cursors.WaitCursor;
        }

        public void EndLengthyOperation()
        {
            this.Cursor = Cursors.Default;
        }

        public void GiveFocusToControl(Control TheControl)
        {
            TheControl.Focus();
        }

        /// <summary>
        /// Leaves only the blank placeholder that rows without an icon show.
        /// </summary>
        public void ClearIcons()
        {
            ilIcons.Images.Clear();
            // The "default" key must always be present, because SetDefaultIcon points rows at it;
            // re-adding it after Clear keeps that true.
            ilIcons.Images.Add("default", new Bitmap(16, 16));
        }

        public void AddIcon(string ImageHash, Bitmap IconBitmap)
        {
            // The hash is the key, so bookmarks with the same icon share one image. A repeated
            // hash keeps the bitmap added first.
            if (!ilIcons.Images.ContainsKey(ImageHash))
            {
                ilIcons.Images.Add(ImageHash, IconBitmap);
            }
        }

        public void SetDefaultIcon(ListViewItem Item, string Address)
        {
            Item.ImageKey = "default";
        }

        public ListView GetActiveListView()
        {
            // lvSearchResults is visible only while the search box holds text, so this picks the
            // list the user is looking at.
            return lvSearchResults.Visible ? lvSearchResults : lvBookmarks;
        }

        /// <summary>
        /// Runs on an importer's thread. ID is 0 when the bookmark was not added (it exists).
        /// </summary>
        public void ImportAddBookmark(string Name, string URL, string Labels, out int ID, out string FavIconHash)
        {
            // Labels are assigned only to a newly added bookmark. An existing one returns 0 here,
            // keeps its categories and leaves FavIconHash empty.
            ID = m_AppModel.BookmarksObj.AddBookmark(Name, URL);
            FavIconHash = "";

            if (ID > 0)
            {
                Bookmark B = m_AppModel.BookmarksObj.BookmarksDic[ID];
                // AddMultipleTags turns the Labels string into tag IDs, and each of them is
                // assigned to the new bookmark.
                foreach (int TagID in m_AppModel.TagsObj.AddMultipleTags(Labels))
                {
                    B.AssignTag(TagID);
                }
                FavIconHash = B.ImageHash;
            }
        }

        public void AddNewRow(int ID, string FavIconHash)
        {
            // The row always goes into lvBookmarks, even while search results are shown. NewRow
            // reads the icon from the bookmark itself.
            lvBookmarks.Items.Add(NewRow(ID));
            UpdateStatusBarWithCounts();
        }

        #endregion

        #region Rows and lists

        /// <summary>
        /// Sets the row's text and icon from its bookmark, adding the icon when it is new.
        /// </summary>
        private ListViewItem UpdateRow(ListViewItem Row)
        {
            // The dictionary indexer throws if the bookmark has been deleted, so rows must be
            // removed whenever their bookmarks are; the delete handlers do this.
            Bookmark B = m_AppModel.BookmarksObj.BookmarksDic[Convert.ToInt32(Row.Tag)];
            Row.Text = B.Title;
            // The row needs at least three columns. NewRow creates exactly Text plus two subitems.
            Row.SubItems[1].Text = B.Address;
            Row.SubItems[2].Text = B.TagsString;

            // An empty hash means the bookmark has no icon of its own.
            if (B.ImageHash.Length > 0)
            {
                AddIcon(B.ImageHash, B.Favico);
                Row.ImageKey = B.ImageHash;
            }
            else
            {
                SetDefaultIcon(Row, B.Address);
            }

            return Row;
        }

        private ListViewItem NewRow(int ID)
        {
            // The object initializer sets Tag before UpdateRow reads it. The three empty strings
            // create the two subitems UpdateRow writes to.
            return UpdateRow(new ListViewItem(new string[] { "", "", "" }) { Tag = ID });
        }

        // Every row of both lists, after bookmarks or categories changed.
        private void RefreshRows()
        {
            // Both lists are redrawn, because a changed bookmark or category may appear in either
            // of them.
            foreach (ListView TheListView in new ListView[] { lvBookmarks, lvSearchResults })
            {
                foreach (ListViewItem Row in TheListView.Items)
                {
                    UpdateRow(Row);
                }
            }
        }

        private void FillCategoriesList()
        {
            // Clearing first lets this be called again after imports or category edits without
            // duplicating entries.
            lvCategories.Items.Clear();
            foreach (KeyValuePair<int, Tag> P in m_AppModel.TagsObj.TagsDic)
            {
                lvCategories.Items.Add(P.Value.Text).Tag = P.Key;
            }
            // The category count in the status bar may have changed.
            UpdateStatusBarWithCounts();
        }

        // Fills BookmarksList with these bookmarks in this order, ending any search.
        private void ShowBookmarks(List<int> IDs)
        {
            // If the box held text, this raises txtSearch_TextChanged, which hides the results and
            // shows lvBookmarks again.
            txtSearch.Text = "";
            // With the sorter removed, Add keeps the rows in the order given, such as most used
            // first, instead of sorting them.
            lvBookmarks.ListViewItemSorter = null;
            lvBookmarks.Items.Clear();
            foreach (int ID in IDs)
            {
                lvBookmarks.Items.Add(NewRow(ID));
            }
        }

        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            // Copied into the volatile field for the search threads, which must not touch the
            // control.
            m_CurrentSearchString = txtSearch.Text;
            bool bSearch = (m_CurrentSearchString.Length > 0);
            lvSearchResults.Visible = bSearch;
            lvBookmarks.Visible = !bSearch;
            m_bSearchActive = bSearch;

            // A watcher still running from a search just cleared carries on with this one.
            if (bSearch && (m_SearchWatcher == null || !m_SearchWatcher.IsAlive))
            {
                // The watcher only gets this form; it reads the current text through
                // CurrentSearchString.
                m_SearchWatcher = new Thread(new SearchProcessor(this).SearchWatcherThread);
                m_SearchWatcher.IsBackground = true;
                m_SearchWatcher.Start();
            }

            // Menus follow the selection of whichever list has just become visible.
            ControlMenus(GetActiveListView());
            UpdateStatusBarWithCounts();
        }

        private void lvCategories_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvCategories.SelectedItems.Count > 0)
            {
                // Any typed search is ended first, so the category search is not mixed with it.
                txtSearch.Text = "";
                // Escape backslash-escapes Lucene's special characters so the name stays a literal
                // phrase. For example, Work gives categories:"Work", and a"b gives
                // categories:"a\"b".
                string Query = "categories:\"" + QueryParserBase.Escape(lvCategories.SelectedItems[0].Text) + "\"";
                StartThread(new InternalSearchProcessor(this, Query).SearchCoreThread);
            }
        }

        private void lvBookmarks_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The list that raised the event is passed on, not a fixed one.
            ControlMenus((ListView)sender);
        }

        private void lvBookmarks_DoubleClick(object sender, EventArgs e)
        {
            // The menu item's click only runs while the item is enabled, which ControlMenus ties
            // to exactly one selected row.
            mnuOpenBookmark.PerformClick();
        }

        #endregion

        #region Menus

        private void mnuExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void mnuNewBookmark_Click(object sender, EventArgs e)
        {
            EditBookmark EBDialog = new EditBookmark();
            EBDialog.Text = "New Bookmark";

            if (EBDialog.ShowDialog(this) == DialogResult.OK)
            {
                int ID = m_AppModel.BookmarksObj.AddBookmark(EBDialog.BookmarkName, EBDialog.BookmarkAddress);
                // AddBookmark returns 0 when the bookmark already exists, and then nothing is
                // added.
                if (ID == 0)
                {
                    Helper.DisplayMessageBox("This bookmark already exists.", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    AddNewRow(ID, m_AppModel.BookmarksObj.BookmarksDic[ID].ImageHash);
                }
            }
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
            EBDialog.Dispose();
        }

        private void mnuEditBookmark_Click(object sender, EventArgs e)
        {
            // Edit is enabled only with exactly one selected row, so SelectedItems[0] exists.
            int ID = Convert.ToInt32(GetActiveListView().SelectedItems[0].Tag);
            EditBookmark EBDialog = new EditBookmark();
            EBDialog.Text = "Edit Bookmark";
            EBDialog.BookmarkName = m_AppModel.BookmarksObj.BookmarksDic[ID].Title;
            EBDialog.BookmarkAddress = m_AppModel.BookmarksObj.BookmarksDic[ID].Address;

            if (EBDialog.ShowDialog(this) == DialogResult.OK)
            {
                // A false result means the model rejected the change because another bookmark has
                // the same name and address.
                if (!m_AppModel.BookmarksObj.UpdateBookmark(ID, EBDialog.BookmarkName, EBDialog.BookmarkAddress))
                {
                    Helper.DisplayMessageBox("Another bookmark already has this name and address.", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // All rows are redrawn rather than one, because the bookmark may sit in both
                    // lists.
                    RefreshRows();
                }
            }
            EBDialog.Dispose();
        }

        private void mnuOpenBookmark_Click(object sender, EventArgs e)
        {
            int ID = Convert.ToInt32(GetActiveListView().SelectedItems[0].Tag);
            string Address = m_AppModel.BookmarksObj.BookmarksDic[ID].Address;
            // The access is recorded before the open is tried, so it counts even when opening
            // fails.
            m_AppModel.BookmarksObj.RecordBookmarkAccess(ID);

            try
            {
                // Mono's shell execute finds no opener, so on Unix the system's opener is named.
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    // The quotes keep an address that contains spaces as a single argument.
                    Process.Start("xdg-open", "\"" + Address + "\"");
                }
                else
                {
                    // On other platforms the address goes to the shell, which opens it with the
                    // associated program.
                    Process.Start(Address);
                }
            }
            catch (Exception)
            {
                Helper.DisplayMessageBox(String.Format("Failed to open [{0}].", Address), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void mnuDeleteBookmark_Click(object sender, EventArgs e)
        {
            if (Helper.DisplayMessageBox("Are you sure you want to delete the selected bookmarks?",
                                         MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The model is changed first; the row removal below then works only from what is
                // left in BookmarksDic.
                foreach (ListViewItem Row in GetActiveListView().SelectedItems)
                {
                    m_AppModel.BookmarksObj.DeleteBookmark(Convert.ToInt32(Row.Tag));
                }

                // Rows of deleted bookmarks go from both lists.
                foreach (ListView TheListView in new ListView[] { lvBookmarks, lvSearchResults })
                {
                    // Going backwards means RemoveAt only shifts rows that have already been
                    // checked. For example, removing index 4 of 6 leaves indexes 0 to 3 still to
                    // be visited.
                    for (int i = TheListView.Items.Count - 1; i >= 0; i--)
                    {
                        if (!m_AppModel.BookmarksObj.BookmarksDic.ContainsKey(Convert.ToInt32(TheListView.Items[i].Tag)))
                        {
                            TheListView.Items.RemoveAt(i);
                        }
                    }
                }
                UpdateStatusBarWithCounts();
            }
        }

        private void mnuDeleteAllBookmarks_Click(object sender, EventArgs e)
        {
            if (Helper.DisplayMessageBox("Are you sure you want to delete all bookmarks?",
                                         MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                m_AppModel.BookmarksObj.DeleteAllBookmarks();
                // No bookmarks remain, so both lists are emptied directly, without a per-row
                // check.
                lvBookmarks.Items.Clear();
                lvSearchResults.Items.Clear();
                UpdateStatusBarWithCounts();
            }
        }

        private void mnuAllBookmarks_Click(object sender, EventArgs e)
        {
            // The search box and the category selection are cleared first so the full list is not
            // filtered.
            txtSearch.Text = "";
            lvCategories.SelectedItems.Clear();
            StartThread(new ListProcessor(this, false).ListThread);
        }

        private void mnuMostUsed_Click(object sender, EventArgs e)
        {
            // ShowBookmarks keeps the order of the model's list.
            ShowBookmarks(m_AppModel.BookmarksObj.GetMFU());
        }

        private void mnuRecentlyUsed_Click(object sender, EventArgs e)
        {
            ShowBookmarks(m_AppModel.BookmarksObj.GetMRU());
        }

        private void mnuAssignCategory_Click(object sender, EventArgs e)
        {
            AssignLabel ALDialog = new AssignLabel();
            ALDialog.MainUIWindow = this;
            ALDialog.ShowDialog(this);
            ALDialog.Dispose();
            // New Category may have made one even when nothing was assigned.
            FillCategoriesList();
            // The Categories column text of the rows may have changed.
            RefreshRows();
        }

        private void mnuRemoveCategory_Click(object sender, EventArgs e)
        {
            RemoveLabel RLDialog = new RemoveLabel();
            RLDialog.MainUIWindow = this;
            if (RLDialog.ShowDialog(this) == DialogResult.OK)
            {
                // Rows are redrawn only when the dialog closes with OK.
                RefreshRows();
            }
            RLDialog.Dispose();
        }

        private void mnuManageCategories_Click(object sender, EventArgs e)
        {
            ManageLabels MLDialog = new ManageLabels();
            MLDialog.MainUIWindow = this;
            MLDialog.ShowDialog(this);
            // The dialog's flag decides whether categories and rows need redrawing.
            if (MLDialog.bUpdateMainList)
            {
                FillCategoriesList();
                RefreshRows();
            }
            MLDialog.Dispose();
        }

        private void mnuImportHTML_Click(object sender, EventArgs e)
        {
            OpenFileDialog OFDialog = new OpenFileDialog();
            OFDialog.Filter = "HTML files (*.htm;*.html)|*.htm;*.html|All files (*.*)|*.*";
            if (OFDialog.ShowDialog(this) == DialogResult.OK)
            {
                ImportFromHTML(OFDialog.FileName);
            }
            OFDialog.Dispose();
        }

        private void mnuImportExportFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog OFDialog = new OpenFileDialog();
            OFDialog.Filter = "Export files (*.xml)|*.xml|All files (*.*)|*.*";
            if (OFDialog.ShowDialog(this) == DialogResult.OK)
            {
                ImportFromExportFile(OFDialog.FileName);
            }
            OFDialog.Dispose();
        }

        /// <summary>
        /// Imports a browser's bookmarks HTML export; its headings become categories.
        /// </summary>
        public void ImportFromHTML(string ImportFile)
        {
            WorkerThreadProgress ProgressDlg = new WorkerThreadProgress();
            ProgressDlg.DialogTitle = "Import from HTML";
            ProgressDlg.DialogMessage = "Importing bookmarks...";
            // The progress dialog runs the processor while it is open, and ShowDialog returns once
            // it closes.
            ProgressDlg.WorkerThread = new URLProcessor(this, ProgressDlg, ImportFile);
            ProgressDlg.ShowDialog(this);
            ProgressDlg.Dispose();
            // Imports add categories through AddMultipleTags, so the category list is refilled
            // once the dialog closes.
            FillCategoriesList();
        }

        /// <summary>
        /// Imports the program's own XML export file; its labels become categories.
        /// </summary>
        public void ImportFromExportFile(string ImportFile)
        {
            WorkerThreadProgress ProgressDlg = new WorkerThreadProgress();
            ProgressDlg.DialogTitle = "Import from Export File";
            ProgressDlg.DialogMessage = "Importing bookmarks...";
            // The import runs in the same way as ImportFromHTML; only the processor differs.
            ProgressDlg.WorkerThread = new BMEProcessor(this, ProgressDlg, ImportFile);
            ProgressDlg.ShowDialog(this);
            ProgressDlg.Dispose();
            FillCategoriesList();
        }

        #endregion
    }
}
