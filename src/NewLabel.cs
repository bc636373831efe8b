/*
 * Asks for one category name and creates it in the main window's model. Add, also reached with
 * Enter through AcceptButton, hands the text to the tags object. A null result shows a message and
 * leaves the form open for another try, while a new tag closes it with OK. Cancel, also reached
 * with Escape, closes with DialogResult.Cancel through the button's own DialogResult and does not
 * touch the model.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AldaLix.BookmarkManager
{
    /// <summary>
    /// The caller sets MainUIWindow before showing this dialog. It closes with OK only once the
    /// category is made, and the caller then reads NewTag.
    /// </summary>
    public class NewLabel : System.Windows.Forms.Form
    {
        #region Form Designer generated variables
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblLabel;
        private System.Windows.Forms.TextBox txtLabel;
        private System.Windows.Forms.Button bttnAdd;
        private System.Windows.Forms.Button bttnCancel;
        #endregion

        #region Variables
        // Pointer to the main UI object.
        MainUI m_MainUIWindow;

        // The category made by this dialog.
        Tag m_NewTag = null;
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
            this.bttnAdd = new System.Windows.Forms.Button();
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
            //
            // bttnAdd
            //
            this.bttnAdd.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.bttnAdd.Location = new System.Drawing.Point(12, 58);
            this.bttnAdd.Name = "bttnAdd";
            this.bttnAdd.Size = new System.Drawing.Size(85, 23);
            this.bttnAdd.TabIndex = 2;
            this.bttnAdd.Text = "&Add";
            this.bttnAdd.UseVisualStyleBackColor = true;
            this.bttnAdd.Click += new System.EventHandler(this.bttnAdd_Click);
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
            //
            // NewLabel
            //
            this.AcceptButton = this.bttnAdd;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bttnCancel;
            this.ClientSize = new System.Drawing.Size(203, 96);
            this.Controls.Add(this.bttnCancel);
            this.Controls.Add(this.bttnAdd);
            this.Controls.Add(this.txtLabel);
            this.Controls.Add(this.lblLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewLabel";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New Category";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Constructor and properties
        public MainUI MainUIWindow
        {
            // Must be set before Add is clicked, because bttnAdd_Click reaches AppModel through it.
            set { m_MainUIWindow = value; }
        }

        public Tag NewTag
        {
            get { return m_NewTag; }
        }

        public NewLabel()
        {
            InitializeComponent();
        }
        #endregion // Constructor and properties

        #region Methods
        /// <summary>
        /// AddTag gives null for a blank or duplicate name; the dialog then stays open.
        /// </summary>
        private void bttnAdd_Click(object sender, System.EventArgs e)
        {
            // The text goes in untrimmed, because the category tests show AddTag trims it itself
            // (" news " is stored as news). A failed try sets NewTag back to null.
            m_NewTag = m_MainUIWindow.AppModel.TagsObj.AddTag(txtLabel.Text);

            if (m_NewTag == null)
            {
                Helper.DisplayMessageBox("The category name is blank or already exists.", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The Add button has no DialogResult of its own, so only this line makes ShowDialog
            // return OK, and it runs only after a tag was made.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        #endregion // Methods
    }
}
