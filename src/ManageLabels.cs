/*
 * Shows a dialog listing every category from the model's tag dictionary; each list item keeps its
 * tag ID in its Tag property. New and Rename open child dialogs and change the list only when
 * those dialogs return OK. Delete asks for confirmation, removes the tag through the model, then
 * removes the list item. bUpdateMainList becomes true after any change, so the caller can refresh
 * its own list. MainUIWindow must be set before the form is shown, because the Load handler reads
 * its model.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AldaLix.BookmarkManager
{
    public partial class ManageLabels : Form
    {
        private MainUI m_MainUIWindow;
        /// <summary>
        /// Set by any add, rename or delete, and never reset while the dialog is open.
        /// </summary>
        private bool m_bUpdateMainList;

        public MainUI MainUIWindow
        {
            set { m_MainUIWindow = value; }
        }

        public bool bUpdateMainList
        {
            get { return m_bUpdateMainList; }
        }

        public ManageLabels()
        {
            InitializeComponent();
            m_bUpdateMainList = false;
        }

        private void ManageLabels_Load(object sender, EventArgs e)
        {
            bttnRenameLabel.Enabled = false;
            bttnDeleteLabel.Enabled = false;
            // The rename and delete buttons start disabled; ControlButtons enables them once an
            // item is selected.
            LoadAllTags();
        }

        private void LoadAllTags()
        {
            lvLabels.Items.Clear();
            ListViewItem lvItem;

            foreach (KeyValuePair<int, Tag> P in m_MainUIWindow.AppModel.TagsObj.TagsDic)
            {
                lvItem = lvLabels.Items.Add(P.Value.Text);
                // The key is stored as an int here but as a string in bttnNewLabel_Click;
                // Convert.ToInt32 reads either form back.
                lvItem.Tag = P.Key;
            }

            ControlButtons();
        }

        private void bttnNewLabel_Click(object sender, EventArgs e)
        {
            NewLabel NLDialog = new NewLabel();
            NLDialog.MainUIWindow = m_MainUIWindow;

            if (NLDialog.ShowDialog() == DialogResult.OK)
            {
                ListViewItem lvItem = lvLabels.Items.Add(NLDialog.NewTag.Text);
                lvItem.Tag = NLDialog.NewTag.ID.ToString();
                // Sorting can move the new item, so its Index is read after the sort to scroll it
                // into view.
                lvLabels.Sort();
                lvLabels.EnsureVisible(lvItem.Index);
                m_bUpdateMainList = true;
            }
            NLDialog.Dispose();
        }

        private void lvLabels_SelectedIndexChanged(object sender, EventArgs e)
        {
            ControlButtons();
        }

        private void ControlButtons()
        {
            if(lvLabels.SelectedItems.Count > 0)
            {
                bttnRenameLabel.Enabled = true;
                bttnDeleteLabel.Enabled = true;
            }
            else
            {
                bttnRenameLabel.Enabled = false;
                bttnDeleteLabel.Enabled = false;
            }
        }

        private void bttnRenameLabel_Click(object sender, EventArgs e)
        {
            if (lvLabels.SelectedItems.Count > 0)
            {
                RenameLabel RLDialog = new RenameLabel();
                RLDialog.MainUIWindow = m_MainUIWindow;
                // Builds a Tag from the selected item's stored ID and shown text, and hands it to
                // the rename dialog. The text is read back from that dialog on OK.
                RLDialog.m_Tag = new Tag(Convert.ToInt32(lvLabels.SelectedItems[0].Tag), lvLabels.SelectedItems[0].Text);

                if (RLDialog.ShowDialog() == DialogResult.OK)
                {
                    lvLabels.SelectedItems[0].Text = RLDialog.m_Tag.Text;
                    lvLabels.Sort();
                    // After sorting, the renamed item may have moved, so its new index is read
                    // again before scrolling.
                    lvLabels.EnsureVisible(lvLabels.SelectedItems[0].Index);
                    m_bUpdateMainList = true;
                }
                RLDialog.Dispose();
            }
        }

        private void bttnDeleteLabel_Click(object sender, EventArgs e)
        {
            if (lvLabels.SelectedItems.Count > 0 &&
                Helper.DisplayMessageBox(String.Format("Are you sure you want to delete this category?\r\n\r\n{0}", 
                                         lvLabels.SelectedItems[0].Text), 
                                         MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // First update in-memory model
                m_MainUIWindow.AppModel.TagsObj.RemoveTag(Convert.ToInt32(lvLabels.SelectedItems[0].Tag));

                // Now delete from GUI
                lvLabels.SelectedItems[0].Remove();
                // Only the model and this list change here. The main window learns of the change
                // through bUpdateMainList.
                m_bUpdateMainList = true;
            }
        }
    }
}
