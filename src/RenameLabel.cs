using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AldaLix.BookmarkManager
{
    /// <summary>
    /// The caller sets MainUIWindow and m_Tag before showing this dialog. On OK it reads m_Tag
    /// back.
    /// </summary>
    public class RenameLabel : System.Windows.Forms.Form
    {
        #region Form Designer generated variables
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblLabel;
        private System.Windows.Forms.TextBox txtLabel;
        private System.Windows.Forms.Button bttnRename;
        private System.Windows.Forms.Button bttnCancel;
        #endregion

        // Tag to rename.
        public Tag m_Tag = null;

        #region Variables
        // Pointer to the main UI object.
        MainUI m_MainUIWindow;

        #endregion

        #region Dispose method and Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.lblLabel = new System.Windows.Forms.Label();
            this.txtLabel = new System.Windows.Forms.TextBox();
            this.bttnRename = new System.Windows.Forms.Button();
            this.bttnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // lblLabel
            //
            this.lblLabel.AutoSize = true;
            this.lblLabel.Location = new System.Drawing.Point(12, 9);
            this.lblLabel.Name = "lblLabel";
            this.lblLabel.Size = new System.Drawing.Size(49, 13);
            this.lblLabel.TabIndex = 0;
            this.lblLabel.Text = "Ca&tegory";
            //
            // txtLabel
            //
            this.txtLabel.Location = new System.Drawing.Point(12, 25);
            this.txtLabel.Name = "txtLabel";
            this.txtLabel.Size = new System.Drawing.Size(177, 20);
            this.txtLabel.TabIndex = 1;
            this.txtLabel.TextChanged += new System.EventHandler(this.txtLabel_TextChanged);
            //
            // bttnRename
            //
            this.bttnRename.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.bttnRename.Location = new System.Drawing.Point(12, 58);
            this.bttnRename.Name = "bttnRename";
            this.bttnRename.Size = new System.Drawing.Size(85, 23);
            this.bttnRename.TabIndex = 2;
            this.bttnRename.Text = "&Rename";
            this.bttnRename.UseVisualStyleBackColor = true;
            this.bttnRename.Click += new System.EventHandler(this.bttnRename_Click);
            //
            // bttnCancel
            //
            this.bttnCancel.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.bttnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bttnCancel.Location = new System.Drawing.Point(104, 58);
            this.bttnCancel.Name = "bttnCancel";
            this.bttnCancel.Size = new System.Drawing.Size(85, 23);
            this.bttnCancel.TabIndex = 3;
            this.bttnCancel.Text = "&Cancel";
            this.bttnCancel.UseVisualStyleBackColor = true;
            this.bttnCancel.Click += new System.EventHandler(this.bttnCancel_Click);
            //
            // RenameLabel
            //
            this.AcceptButton = this.bttnRename;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bttnCancel;
            this.ClientSize = new System.Drawing.Size(203, 96);
            this.Controls.Add(this.bttnCancel);
            this.Controls.Add(this.bttnRename);
            this.Controls.Add(this.txtLabel);
            this.Controls.Add(this.lblLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RenameLabel";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Rename Category";
            this.Load += new System.EventHandler(this.RenameLabel_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Constructor and destructor
        //-----------------------------------------------
        // Set and get the main window pointer - note its not included in the constructor
        // because otherwise we hit a chicken-and-egg situation!
        //-----------------------------------------------
        public MainUI MainUIWindow
        {
            // Must be set before Rename is clicked, because bttnRename_Click reaches AppModel
            // through it.
            set { m_MainUIWindow = value; }
        }

        public RenameLabel()
        {
            InitializeComponent();
        }
        #endregion // Constructor and destructor

        #region Methods
        private void txtLabel_TextChanged(object sender, System.EventArgs e)
        {
            // Keeps Rename disabled while the name is empty. A name of only spaces still enables
            // it.
            if (txtLabel.Text.Length > 0)
            {
                bttnRename.Enabled = true;
            }
            else
            {
                bttnRename.Enabled = false;
            }
        }

        /// <summary>
        /// The database is renamed before m_Tag is replaced. The new Tag keeps the same ID with the
        /// new text.
        /// </summary>
        private void bttnRename_Click(object sender, System.EventArgs e)
        {
            // Change the tag in the database.
            m_MainUIWindow.AppModel.TagsObj.RenameTag(m_Tag.ID, txtLabel.Text);

            // The UI will refresh the tag using the List() method as its interactive.
            // We don't want the UI in this case due to a possible competing thread operation.

            // Signal the edit wasn't canceled by changing the property of the tag object.
            m_Tag = new Tag(m_Tag.ID, txtLabel.Text);

            // Finally, close the form with the "all OK" parameter.
            this.DialogResult = DialogResult.OK;
            this.Close();

            // NOTE: We don't call the UI Refresh method here (as would be usually the
            // case) because it causes the thead to return too slowly and kind of
            // apears as if the dialog remains open a little later then expected.  Since
            // its based on the clicking of the Rename button open the RenameLabel
            // dialog box, it doesn't work in this way - we just return and let the
            // caller do the work.
        }

        private void bttnCancel_Click(object sender, System.EventArgs e)
        {
            // Cancel leaves m_Tag as the caller passed it.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void RenameLabel_Load(object sender, System.EventArgs e)
        {
            // Setting Text fires TextChanged, so Rename's enabled state matches the prefilled
            // name.
            if (m_Tag != null) txtLabel.Text = m_Tag.Text;
        }
        #endregion // Methods
    }
}
