namespace AldaLix.BookmarkManager
{
    partial class MainUI
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.msMain = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuImportHTML = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuImportExportFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBookmark = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNewBookmark = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditBookmark = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOpenBookmark = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeleteBookmark = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeleteAllBookmarks = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuView = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAllBookmarks = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMostUsed = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRecentlyUsed = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCategories = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAssignCategory = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRemoveCategory = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuManageCategories = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlSearch = new System.Windows.Forms.Panel();
            this.lblSearch = new System.Windows.Forms.Label();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.scMain = new System.Windows.Forms.SplitContainer();
            this.lvCategories = new System.Windows.Forms.ListView();
            this.chCategory = new System.Windows.Forms.ColumnHeader();
            this.lvBookmarks = new AldaLix.BookmarkManager.SortableListView();
            this.chTitle = new System.Windows.Forms.ColumnHeader();
            this.chAddress = new System.Windows.Forms.ColumnHeader();
            this.chCategories = new System.Windows.Forms.ColumnHeader();
            this.lvSearchResults = new AldaLix.BookmarkManager.SortableListView();
            this.chSearchTitle = new System.Windows.Forms.ColumnHeader();
            this.chSearchAddress = new System.Windows.Forms.ColumnHeader();
            this.chSearchCategories = new System.Windows.Forms.ColumnHeader();
            this.ilIcons = new System.Windows.Forms.ImageList(this.components);
            this.ssMain = new System.Windows.Forms.StatusStrip();
            this.tsslStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.msMain.SuspendLayout();
            this.pnlSearch.SuspendLayout();
            this.scMain.Panel1.SuspendLayout();
            this.scMain.Panel2.SuspendLayout();
            this.scMain.SuspendLayout();
            this.ssMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // msMain
            // 
            this.msMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuBookmark,
            this.mnuView,
            this.mnuCategories});
            this.msMain.Location = new System.Drawing.Point(0, 0);
            this.msMain.Name = "msMain";
            this.msMain.Size = new System.Drawing.Size(784, 24);
            this.msMain.TabIndex = 0;
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuImportHTML,
            this.mnuImportExportFile,
            this.mnuFileSeparator,
            this.mnuExit});
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Text = "&File";
            // 
            // mnuImportHTML
            // 
            this.mnuImportHTML.Name = "mnuImportHTML";
            this.mnuImportHTML.Text = "Import from &HTML...";
            this.mnuImportHTML.Click += new System.EventHandler(this.mnuImportHTML_Click);
            // 
            // mnuImportExportFile
            // 
            this.mnuImportExportFile.Name = "mnuImportExportFile";
            this.mnuImportExportFile.Text = "Import from &Export File...";
            this.mnuImportExportFile.Click += new System.EventHandler(this.mnuImportExportFile_Click);
            // 
            // mnuFileSeparator
            // 
            this.mnuFileSeparator.Name = "mnuFileSeparator";
            // 
            // mnuExit
            // 
            this.mnuExit.Name = "mnuExit";
            this.mnuExit.Text = "E&xit";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // mnuBookmark
            // 
            this.mnuBookmark.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNewBookmark,
            this.mnuEditBookmark,
            this.mnuOpenBookmark,
            this.mnuDeleteBookmark,
            this.mnuDeleteAllBookmarks});
            this.mnuBookmark.Name = "mnuBookmark";
            this.mnuBookmark.Text = "&Bookmark";
            // 
            // mnuNewBookmark
            // 
            this.mnuNewBookmark.Name = "mnuNewBookmark";
            this.mnuNewBookmark.Text = "&New...";
            this.mnuNewBookmark.Click += new System.EventHandler(this.mnuNewBookmark_Click);
            // 
            // mnuEditBookmark
            // 
            this.mnuEditBookmark.Name = "mnuEditBookmark";
            this.mnuEditBookmark.Text = "&Edit...";
            this.mnuEditBookmark.Click += new System.EventHandler(this.mnuEditBookmark_Click);
            // 
            // mnuOpenBookmark
            // 
            this.mnuOpenBookmark.Name = "mnuOpenBookmark";
            this.mnuOpenBookmark.Text = "&Open";
            this.mnuOpenBookmark.Click += new System.EventHandler(this.mnuOpenBookmark_Click);
            // 
            // mnuDeleteBookmark
            // 
            this.mnuDeleteBookmark.Name = "mnuDeleteBookmark";
            this.mnuDeleteBookmark.Text = "&Delete";
            this.mnuDeleteBookmark.Click += new System.EventHandler(this.mnuDeleteBookmark_Click);
            // 
            // mnuDeleteAllBookmarks
            // 
            this.mnuDeleteAllBookmarks.Name = "mnuDeleteAllBookmarks";
            this.mnuDeleteAllBookmarks.Text = "Delete &All";
            this.mnuDeleteAllBookmarks.Click += new System.EventHandler(this.mnuDeleteAllBookmarks_Click);
            // 
            // mnuView
            // 
            this.mnuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAllBookmarks,
            this.mnuMostUsed,
            this.mnuRecentlyUsed});
            this.mnuView.Name = "mnuView";
            this.mnuView.Text = "&View";
            // 
            // mnuAllBookmarks
            // 
            this.mnuAllBookmarks.Name = "mnuAllBookmarks";
            this.mnuAllBookmarks.Text = "&All Bookmarks";
            this.mnuAllBookmarks.Click += new System.EventHandler(this.mnuAllBookmarks_Click);
            // 
            // mnuMostUsed
            // 
            this.mnuMostUsed.Name = "mnuMostUsed";
            this.mnuMostUsed.Text = "&Most Used";
            this.mnuMostUsed.Click += new System.EventHandler(this.mnuMostUsed_Click);
            // 
            // mnuRecentlyUsed
            // 
            this.mnuRecentlyUsed.Name = "mnuRecentlyUsed";
            this.mnuRecentlyUsed.Text = "&Recently Used";
            this.mnuRecentlyUsed.Click += new System.EventHandler(this.mnuRecentlyUsed_Click);
            // 
            // mnuCategories
            // 
            this.mnuCategories.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAssignCategory,
            this.mnuRemoveCategory,
            this.mnuManageCategories});
            this.mnuCategories.Name = "mnuCategories";
            this.mnuCategories.Text = "&Categories";
            // 
            // mnuAssignCategory
            // 
            this.mnuAssignCategory.Name = "mnuAssignCategory";
            this.mnuAssignCategory.Text = "&Assign Category...";
            this.mnuAssignCategory.Click += new System.EventHandler(this.mnuAssignCategory_Click);
            // 
            // mnuRemoveCategory
            // 
            this.mnuRemoveCategory.Name = "mnuRemoveCategory";
            this.mnuRemoveCategory.Text = "&Remove Category...";
            this.mnuRemoveCategory.Click += new System.EventHandler(this.mnuRemoveCategory_Click);
            // 
            // mnuManageCategories
            // 
            this.mnuManageCategories.Name = "mnuManageCategories";
            this.mnuManageCategories.Text = "&Manage Categories...";
            this.mnuManageCategories.Click += new System.EventHandler(this.mnuManageCategories_Click);
            // 
            // pnlSearch
            // 
            this.pnlSearch.Controls.Add(this.txtSearch);
            this.pnlSearch.Controls.Add(this.lblSearch);
            this.pnlSearch.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlSearch.Location = new System.Drawing.Point(0, 24);
            this.pnlSearch.Name = "pnlSearch";
            this.pnlSearch.Size = new System.Drawing.Size(784, 32);
            this.pnlSearch.TabIndex = 1;
            // 
            // lblSearch
            // 
            this.lblSearch.AutoSize = true;
            this.lblSearch.Location = new System.Drawing.Point(12, 9);
            this.lblSearch.Name = "lblSearch";
            this.lblSearch.Size = new System.Drawing.Size(41, 13);
            this.lblSearch.TabIndex = 0;
            this.lblSearch.Text = "&Search";
            // 
            // txtSearch
            // 
            this.txtSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSearch.Location = new System.Drawing.Point(62, 6);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(710, 20);
            this.txtSearch.TabIndex = 1;
            this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
            // 
            // scMain
            // 
            this.scMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scMain.Location = new System.Drawing.Point(0, 56);
            this.scMain.Name = "scMain";
            // 
            // scMain.Panel1
            // 
            this.scMain.Panel1.Controls.Add(this.lvCategories);
            // 
            // scMain.Panel2
            // 
            this.scMain.Panel2.Controls.Add(this.lvBookmarks);
            this.scMain.Panel2.Controls.Add(this.lvSearchResults);
            this.scMain.Size = new System.Drawing.Size(784, 483);
            this.scMain.SplitterDistance = 180;
            this.scMain.TabIndex = 2;
            // 
            // lvCategories
            // 
            this.lvCategories.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chCategory});
            this.lvCategories.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvCategories.FullRowSelect = true;
            this.lvCategories.HideSelection = false;
            this.lvCategories.MultiSelect = false;
            this.lvCategories.Name = "lvCategories";
            this.lvCategories.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvCategories.TabIndex = 0;
            this.lvCategories.UseCompatibleStateImageBehavior = false;
            this.lvCategories.View = System.Windows.Forms.View.Details;
            this.lvCategories.SelectedIndexChanged += new System.EventHandler(this.lvCategories_SelectedIndexChanged);
            // 
            // chCategory
            // 
            this.chCategory.Text = "Categories";
            this.chCategory.Width = 160;
            // 
            // lvBookmarks
            // 
            this.lvBookmarks.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chTitle,
            this.chAddress,
            this.chCategories});
            this.lvBookmarks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvBookmarks.FullRowSelect = true;
            this.lvBookmarks.HideSelection = false;
            this.lvBookmarks.Name = "lvBookmarks";
            this.lvBookmarks.SmallImageList = this.ilIcons;
            this.lvBookmarks.TabIndex = 0;
            this.lvBookmarks.UseCompatibleStateImageBehavior = false;
            this.lvBookmarks.View = System.Windows.Forms.View.Details;
            this.lvBookmarks.SelectedIndexChanged += new System.EventHandler(this.lvBookmarks_SelectedIndexChanged);
            this.lvBookmarks.DoubleClick += new System.EventHandler(this.lvBookmarks_DoubleClick);
            // 
            // chTitle
            // 
            this.chTitle.Text = "Title";
            this.chTitle.Width = 200;
            // 
            // chAddress
            // 
            this.chAddress.Text = "Address";
            this.chAddress.Width = 250;
            // 
            // chCategories
            // 
            this.chCategories.Text = "Categories";
            this.chCategories.Width = 130;
            // 
            // lvSearchResults
            // 
            this.lvSearchResults.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chSearchTitle,
            this.chSearchAddress,
            this.chSearchCategories});
            this.lvSearchResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvSearchResults.FullRowSelect = true;
            this.lvSearchResults.HideSelection = false;
            this.lvSearchResults.Name = "lvSearchResults";
            this.lvSearchResults.SmallImageList = this.ilIcons;
            this.lvSearchResults.TabIndex = 1;
            this.lvSearchResults.UseCompatibleStateImageBehavior = false;
            this.lvSearchResults.View = System.Windows.Forms.View.Details;
            this.lvSearchResults.Visible = false;
            this.lvSearchResults.SelectedIndexChanged += new System.EventHandler(this.lvBookmarks_SelectedIndexChanged);
            this.lvSearchResults.DoubleClick += new System.EventHandler(this.lvBookmarks_DoubleClick);
            // 
            // chSearchTitle
            // 
            this.chSearchTitle.Text = "Title";
            this.chSearchTitle.Width = 200;
            // 
            // chSearchAddress
            // 
            this.chSearchAddress.Text = "Address";
            this.chSearchAddress.Width = 250;
            // 
            // chSearchCategories
            // 
            this.chSearchCategories.Text = "Categories";
            this.chSearchCategories.Width = 130;
            // 
            // ilIcons
            // 
            this.ilIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.ilIcons.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // ssMain
            // 
            this.ssMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslStatus});
            this.ssMain.Location = new System.Drawing.Point(0, 539);
            this.ssMain.Name = "ssMain";
            this.ssMain.Size = new System.Drawing.Size(784, 22);
            this.ssMain.TabIndex = 3;
            // 
            // tsslStatus
            // 
            this.tsslStatus.Name = "tsslStatus";
            // 
            // MainUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.scMain);
            this.Controls.Add(this.pnlSearch);
            this.Controls.Add(this.ssMain);
            this.Controls.Add(this.msMain);
            this.MainMenuStrip = this.msMain;
            this.Name = "MainUI";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Bookmark Manager";
            this.Load += new System.EventHandler(this.MainUI_Load);
            this.Shown += new System.EventHandler(this.MainUI_Shown);
            this.msMain.ResumeLayout(false);
            this.msMain.PerformLayout();
            this.pnlSearch.ResumeLayout(false);
            this.pnlSearch.PerformLayout();
            this.scMain.Panel1.ResumeLayout(false);
            this.scMain.Panel2.ResumeLayout(false);
            this.scMain.ResumeLayout(false);
            this.ssMain.ResumeLayout(false);
            this.ssMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip msMain;
        private System.Windows.Forms.ToolStripMenuItem mnuFile;
        private System.Windows.Forms.ToolStripMenuItem mnuImportHTML;
        private System.Windows.Forms.ToolStripMenuItem mnuImportExportFile;
        private System.Windows.Forms.ToolStripSeparator mnuFileSeparator;
        private System.Windows.Forms.ToolStripMenuItem mnuExit;
        private System.Windows.Forms.ToolStripMenuItem mnuBookmark;
        private System.Windows.Forms.ToolStripMenuItem mnuNewBookmark;
        private System.Windows.Forms.ToolStripMenuItem mnuEditBookmark;
        private System.Windows.Forms.ToolStripMenuItem mnuOpenBookmark;
        private System.Windows.Forms.ToolStripMenuItem mnuDeleteBookmark;
        private System.Windows.Forms.ToolStripMenuItem mnuDeleteAllBookmarks;
        private System.Windows.Forms.ToolStripMenuItem mnuView;
        private System.Windows.Forms.ToolStripMenuItem mnuAllBookmarks;
        private System.Windows.Forms.ToolStripMenuItem mnuMostUsed;
        private System.Windows.Forms.ToolStripMenuItem mnuRecentlyUsed;
        private System.Windows.Forms.ToolStripMenuItem mnuCategories;
        private System.Windows.Forms.ToolStripMenuItem mnuAssignCategory;
        private System.Windows.Forms.ToolStripMenuItem mnuRemoveCategory;
        private System.Windows.Forms.ToolStripMenuItem mnuManageCategories;
        private System.Windows.Forms.Panel pnlSearch;
        private System.Windows.Forms.Label lblSearch;
        private System.Windows.Forms.TextBox txtSearch;
        private System.Windows.Forms.SplitContainer scMain;
        private System.Windows.Forms.ListView lvCategories;
        private System.Windows.Forms.ColumnHeader chCategory;
        private SortableListView lvBookmarks;
        private System.Windows.Forms.ColumnHeader chTitle;
        private System.Windows.Forms.ColumnHeader chAddress;
        private System.Windows.Forms.ColumnHeader chCategories;
        private SortableListView lvSearchResults;
        private System.Windows.Forms.ColumnHeader chSearchTitle;
        private System.Windows.Forms.ColumnHeader chSearchAddress;
        private System.Windows.Forms.ColumnHeader chSearchCategories;
        private System.Windows.Forms.ImageList ilIcons;
        private System.Windows.Forms.StatusStrip ssMain;
        private System.Windows.Forms.ToolStripStatusLabel tsslStatus;
    }
}
