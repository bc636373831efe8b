/*
 * Shows a modal dialog that lists every tag found on any bookmark selected in the main window's
 * active list and removes the chosen ones from all those bookmarks. Load gathers the tags and uses
 * each list item's Name to hold the tag ID as a string. That Name both prevents duplicates and is
 * read back on Remove. The Remove button stays disabled until a category is selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AldaLix.BookmarkManager
{
    public class RemoveLabel : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private SortableListView lvLabels;
        /// <summary>
        /// Single "Category" column of the list, set up in InitializeComponent.
        /// </summary>
        private System.Windows.Forms.ColumnHeader Label;
        private System.Windows.Forms.Button bttnRemove;
        private System.Windows.Forms.Button bttnClose;

        /// <summary>
        /// Load reads this, so MainUIWindow must be set before the dialog is shown.
        /// </summary>
        private MainUI m_MainUIWindow;

        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.lvLabels = new SortableListView();
            this.Label = new System.Windows.Forms.ColumnHeader();
            this.bttnRemove = new System.Windows.Forms.Button();
            this.bttnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point( 12, 9 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 157, 13 );
            this.label1.TabIndex = 0;
            this.label1.Text = "Select the categories to remove";
            // 
            // lvLabels
            // 
            this.lvLabels.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] {
            this.Label} );
            this.lvLabels.FullRowSelect = true;
            this.lvLabels.Location = new System.Drawing.Point( 15, 25 );
            this.lvLabels.Name = "lvLabels";
            this.lvLabels.Size = new System.Drawing.Size( 182, 185 );
            this.lvLabels.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvLabels.TabIndex = 1;
            this.lvLabels.UseCompatibleStateImageBehavior = false;
            this.lvLabels.View = System.Windows.Forms.View.Details;
            this.lvLabels.SelectedIndexChanged += new System.EventHandler( this.lvLabels_SelectedIndexChanged );
            // 
            // Label
            // 
            this.Label.Text = "Category";
            this.Label.Width = 150;
            // 
            // bttnRemove
            // 
            this.bttnRemove.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.bttnRemove.Location = new System.Drawing.Point( 213, 25 );
            this.bttnRemove.Name = "bttnRemove";
            this.bttnRemove.Size = new System.Drawing.Size( 75, 23 );
            this.bttnRemove.TabIndex = 2;
            this.bttnRemove.Text = "&Remove";
            this.bttnRemove.UseVisualStyleBackColor = true;
            this.bttnRemove.Click += new System.EventHandler( this.bttnRemove_Click );
            // 
            // bttnClose
            // 
            this.bttnClose.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.bttnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bttnClose.Location = new System.Drawing.Point( 213, 54 );
            this.bttnClose.Name = "bttnClose";
            this.bttnClose.Size = new System.Drawing.Size( 75, 23 );
            this.bttnClose.TabIndex = 3;
            this.bttnClose.Text = "&Close";
            this.bttnClose.UseVisualStyleBackColor = true;
            // 
            // RemoveLabel
            // 
            this.AcceptButton = this.bttnRemove;
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bttnClose;
            this.ClientSize = new System.Drawing.Size( 301, 224 );
            this.Controls.Add( this.bttnClose );
            this.Controls.Add( this.bttnRemove );
            this.Controls.Add( this.lvLabels );
            this.Controls.Add( this.label1 );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RemoveLabel";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Remove Category";
            this.Load += new System.EventHandler( this.RemoveLabel_Load );
            this.ResumeLayout( false );
            this.PerformLayout();
        }

        public MainUI MainUIWindow
        {
            set
            {
                this.m_MainUIWindow = value;
            }
        }

        public RemoveLabel()
        {
            this.InitializeComponent();
        }

        private void RemoveLabel_Load( object sender, EventArgs e )
        {
            // Populate the labels in the remove list using the Bookmark items labels
            ListView lvBookmarks = this.m_MainUIWindow.GetActiveListView();
            string sLabel;
            ListViewItem lviLabel;
            // Builds the union of tags over all selected bookmarks. With none selected the list
            // stays empty.
            foreach( ListViewItem lviBookmark in lvBookmarks.SelectedItems )
            {
                foreach( int iTag in this.m_MainUIWindow.AppModel.BookmarksObj.BookmarksDic[Convert.ToInt32(lviBookmark.Tag)].Tags )
                {
                    sLabel = this.m_MainUIWindow.AppModel.TagsObj.TagsDic[iTag].Text;
                    // Items.ContainsKey matches on Name, so bookmarks tagged {1,2} and {2,3} list
                    // tags 1, 2 and 3 once each.
                    if( !this.lvLabels.Items.ContainsKey( iTag.ToString() ) )
                    {
                        lviLabel = this.lvLabels.Items.Add( sLabel );
                        lviLabel.Name = iTag.ToString();
                    }
                }
            }
            this.ControlButtons();
        }

        private void bttnRemove_Click( object sender, EventArgs e )
        {
            ListView lvBookmarks = this.m_MainUIWindow.GetActiveListView();
            foreach( ListViewItem lviBookmark in lvBookmarks.SelectedItems )
            {
                foreach( ListViewItem lviLabel in this.lvLabels.SelectedItems )
                {
                    // The tag ID is read from the item's Name, where Load put it.
                    this.m_MainUIWindow.AppModel.BookmarksObj.BookmarksDic[Convert.ToInt32(lviBookmark.Tag)].RemoveTag( Convert.ToInt32(lviLabel.Name) );
                }
            }
            // OK tells the caller that tags were removed.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void lvLabels_SelectedIndexChanged( object sender, EventArgs e )
        {
            this.ControlButtons();
        }

        /// <summary>
        /// Runs on Load and on every selection change, so Remove is enabled only while a category
        /// is selected.
        /// </summary>
        private void ControlButtons()
        {
            if( this.lvLabels.SelectedItems.Count > 0 )
            {
                this.bttnRemove.Enabled = true;
            }
            else
            {
                this.bttnRemove.Enabled = false;
            }
        }
    }
}
