/*
 * Shows a modal dialog that lists categories from the model and adds the chosen ones to every
 * bookmark selected in the main window's active list. Load fills the list with each tag not
 * already on all selected bookmarks. The tag ID is kept as a string in each list item's Tag. The
 * Assign button stays disabled until a category is selected. A new category can be created from
 * here and is added to the list at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AldaLix.BookmarkManager
{
    public class AssignLabel : System.Windows.Forms.Form
    {
        /// <summary>
        /// Source of the active bookmark list and the model; Load reads it, so MainUIWindow must be
        /// set before the dialog is shown.
        /// </summary>
        private MainUI m_MainUIWindow;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private SortableListView lvLabels;
        private System.Windows.Forms.Button bttnAssign;
        private System.Windows.Forms.Button bttnClose;
        private System.Windows.Forms.Button bttnNewLabel;



        public MainUI MainUIWindow
        {
            set
            {
                this.m_MainUIWindow = value;
            }
        }

        public AssignLabel()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The "Category" column is added here because InitializeComponent creates no column for
        /// this list.
        /// </summary>
        private void AssignLabel_Load( object sender, EventArgs e )
        {
            // Populate lvLabels using the tags of the model
            this.lvLabels.Columns.Add( "Category", 150 );
            ListViewItem lviLabel;
            foreach( KeyValuePair<int, Tag> eKeyVal in m_MainUIWindow.AppModel.TagsObj.TagsDic )
            {
                // Example: if the selected bookmarks carry tags {1,2} and {2}, tag 2 is hidden
                // because all of them have it, while tag 1 is listed.
                if( !this.IsLabelUsedInAllBookmarksSelected( eKeyVal.Key ) )
                {
                    lviLabel = this.lvLabels.Items.Add( eKeyVal.Value.Text );
                    // Stored as a string; bttnAssign_Click turns it back into the key with
                    // Convert.ToInt32.
                    lviLabel.Tag = eKeyVal.Key.ToString();
                }
            }

            this.ControlButtons();
        }
        
        /// <summary>
        /// Stops at the first selected bookmark that lacks the tag. With no bookmarks selected the
        /// loop never runs and true is returned, so Load lists no tags.
        /// </summary>
        private bool IsLabelUsedInAllBookmarksSelected( int LabelID )
        {
            ListView lvBookmarks = this.m_MainUIWindow.GetActiveListView();
            foreach( ListViewItem lviBookmark in lvBookmarks.SelectedItems )
            {
                // Each bookmark item's Tag holds its key in BookmarksDic.
                if( !m_MainUIWindow.AppModel.BookmarksObj.BookmarksDic[Convert.ToInt32(lviBookmark.Tag)].isTaggedWith( LabelID ) )
                {
                    return false;
                }
            }
            return true;
        }

        private void bttnAssign_Click( object sender, EventArgs e )
        {
            ListView lvBookmarks = this.m_MainUIWindow.GetActiveListView();
            // Every selected category is applied to every selected bookmark, so two bookmarks and
            // three categories make six AssignTag calls.
            foreach( ListViewItem lviBookmark in lvBookmarks.SelectedItems )
            {
                foreach( ListViewItem lviLabel in this.lvLabels.SelectedItems )
                {
                    this.m_MainUIWindow.AppModel.BookmarksObj.BookmarksDic[Convert.ToInt32(lviBookmark.Tag)].AssignTag( Convert.ToInt32(lviLabel.Tag) );
                }
            }

            // An OK result tells the caller that tags were changed; the Close button returns
            // Cancel instead.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void lvLabels_SelectedIndexChanged( object sender, EventArgs e )
        {
            this.ControlButtons();
        }

        /// <summary>
        /// Runs on Load and on every selection change, so Assign is enabled only while at least one
        /// category is selected.
        /// </summary>
        private void ControlButtons()
        {
            if( this.lvLabels.SelectedItems.Count > 0 )
            {
                this.bttnAssign.Enabled = true;
            }
            else
            {
                this.bttnAssign.Enabled = false;
            }
        }

        private void bttnNewLabel_Click( object sender, EventArgs e )
        {
            NewLabel frmNewLabel = new NewLabel();
            frmNewLabel.MainUIWindow = this.m_MainUIWindow;
            if( frmNewLabel.ShowDialog() == DialogResult.OK )
            {
                // The new tag is added without the used-by-all check; sorting and scrolling keep
                // it in alphabetical place and in view.
                ListViewItem lviTag = this.lvLabels.Items.Add( frmNewLabel.NewTag.Text );
                lviTag.Tag = frmNewLabel.NewTag.ID.ToString();
                this.lvLabels.Sort();
                this.lvLabels.EnsureVisible( lviTag.Index );
            }
            // A form shown with ShowDialog is not disposed when it closes, so it is released here.
            frmNewLabel.Dispose();
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // components is never assigned in this class, so the null check skips it.
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.lvLabels = new SortableListView();
            this.bttnAssign = new System.Windows.Forms.Button();
            this.bttnClose = new System.Windows.Forms.Button();
            this.bttnNewLabel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point( 12, 13 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 152, 13 );
            this.label1.TabIndex = 1;
            this.label1.Text = "Select the categories to assign";
            // 
            // lvLabels
            // 
            this.lvLabels.FullRowSelect = true;
            this.lvLabels.Location = new System.Drawing.Point( 15, 29 );
            this.lvLabels.Name = "lvLabels";
            this.lvLabels.Size = new System.Drawing.Size( 182, 185 );
            this.lvLabels.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvLabels.TabIndex = 0;
            this.lvLabels.UseCompatibleStateImageBehavior = false;
            this.lvLabels.View = System.Windows.Forms.View.Details;
            this.lvLabels.SelectedIndexChanged += new System.EventHandler( this.lvLabels_SelectedIndexChanged );
            // 
            // bttnAssign
            // 
            this.bttnAssign.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.bttnAssign.Location = new System.Drawing.Point( 213, 162 );
            this.bttnAssign.Name = "bttnAssign";
            this.bttnAssign.Size = new System.Drawing.Size( 103, 23 );
            this.bttnAssign.TabIndex = 2;
            this.bttnAssign.Text = "&Assign";
            this.bttnAssign.UseVisualStyleBackColor = true;
            this.bttnAssign.Click += new System.EventHandler( this.bttnAssign_Click );
            // 
            // bttnClose
            // 
            this.bttnClose.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.bttnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bttnClose.Location = new System.Drawing.Point( 213, 191 );
            this.bttnClose.Name = "bttnClose";
            this.bttnClose.Size = new System.Drawing.Size( 103, 23 );
            this.bttnClose.TabIndex = 3;
            this.bttnClose.Text = "&Close";
            this.bttnClose.UseVisualStyleBackColor = true;
            // 
            // bttnNewLabel
            // 
            this.bttnNewLabel.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.bttnNewLabel.Location = new System.Drawing.Point( 213, 29 );
            this.bttnNewLabel.Name = "bttnNewLabel";
            this.bttnNewLabel.Size = new System.Drawing.Size( 103, 23 );
            this.bttnNewLabel.TabIndex = 4;
            this.bttnNewLabel.Text = "&New Category";
            this.bttnNewLabel.UseVisualStyleBackColor = true;
            this.bttnNewLabel.Click += new System.EventHandler( this.bttnNewLabel_Click );
            // 
            // AssignLabel
            // 
            this.AcceptButton = this.bttnAssign;
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bttnClose;
            this.ClientSize = new System.Drawing.Size( 331, 228 );
            this.Controls.Add( this.bttnNewLabel );
            this.Controls.Add( this.bttnClose );
            this.Controls.Add( this.bttnAssign );
            this.Controls.Add( this.lvLabels );
            this.Controls.Add( this.label1 );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AssignLabel";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Assign Category";
            this.Load += new System.EventHandler( this.AssignLabel_Load );
            this.ResumeLayout( false );
            this.PerformLayout();
        }
        #endregion
    }
}
