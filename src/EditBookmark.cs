/*
 * Holds a fixed-size dialog whose two text boxes share one TextChanged handler, which keeps OK
 * disabled until both boxes hold non-blank text. OK and Cancel carry their DialogResult and are
 * also the form's accept and cancel buttons, so either one closes the modal dialog with its
 * result.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AldaLix.BookmarkManager
{
    /// <summary>
    /// Asks for a bookmark's name and address, for New and Edit. The caller sets the title and,
    /// for Edit, the current values; on OK it reads them back.
    /// </summary>
    public class EditBookmark : System.Windows.Forms.Form
    {
        #region Form Designer generated variables
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblAddress;
        private System.Windows.Forms.TextBox txtAddress;
        private System.Windows.Forms.Button bttnOK;
        private System.Windows.Forms.Button bttnCancel;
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
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblAddress = new System.Windows.Forms.Label();
            this.txtAddress = new System.Windows.Forms.TextBox();
            this.bttnOK = new System.Windows.Forms.Button();
            this.bttnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // lblName
            //
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(12, 9);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(35, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "&Name";
            //
            // txtName
            //
            this.txtName.Location = new System.Drawing.Point(12, 25);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(360, 20);
            this.txtName.TabIndex = 1;
            this.txtName.TextChanged += new System.EventHandler(this.txtBookmark_TextChanged);
            //
            // lblAddress
            //
            this.lblAddress.AutoSize = true;
            this.lblAddress.Location = new System.Drawing.Point(12, 52);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new System.Drawing.Size(45, 13);
            this.lblAddress.TabIndex = 2;
            this.lblAddress.Text = "A&ddress";
            //
            // txtAddress
            //
            this.txtAddress.Location = new System.Drawing.Point(12, 68);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new System.Drawing.Size(360, 20);
            this.txtAddress.TabIndex = 3;
            this.txtAddress.TextChanged += new System.EventHandler(this.txtBookmark_TextChanged);
            //
            // bttnOK
            //
            this.bttnOK.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.bttnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bttnOK.Enabled = false;
            this.bttnOK.Location = new System.Drawing.Point(196, 101);
            this.bttnOK.Name = "bttnOK";
            this.bttnOK.Size = new System.Drawing.Size(85, 23);
            this.bttnOK.TabIndex = 4;
            this.bttnOK.Text = "&OK";
            this.bttnOK.UseVisualStyleBackColor = true;
            //
            // bttnCancel
            //
            this.bttnCancel.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.bttnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bttnCancel.Location = new System.Drawing.Point(287, 101);
            this.bttnCancel.Name = "bttnCancel";
            this.bttnCancel.Size = new System.Drawing.Size(85, 23);
            this.bttnCancel.TabIndex = 5;
            this.bttnCancel.Text = "&Cancel";
            this.bttnCancel.UseVisualStyleBackColor = true;
            //
            // EditBookmark
            //
            this.AcceptButton = this.bttnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bttnCancel;
            this.ClientSize = new System.Drawing.Size(386, 138);
            this.Controls.Add(this.bttnCancel);
            this.Controls.Add(this.bttnOK);
            this.Controls.Add(this.txtAddress);
            this.Controls.Add(this.lblAddress);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditBookmark";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Constructor and properties
        public EditBookmark()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gives the text as typed, untrimmed. Setting it raises TextChanged, so values set for
        /// Edit enable OK before the dialog shows.
        /// </summary>
        public string BookmarkName
        {
            get { return txtName.Text; }
            set { txtName.Text = value; }
        }

        /// <summary>
        /// Works as BookmarkName does, for the address box.
        /// </summary>
        public string BookmarkAddress
        {
            get { return txtAddress.Text; }
            set { txtAddress.Text = value; }
        }
        #endregion // Constructor and properties

        #region Methods
        /// <summary>
        /// Trimming makes text of only spaces count as empty, so "  " in either box leaves OK
        /// disabled.
        /// </summary>
        private void txtBookmark_TextChanged(object sender, System.EventArgs e)
        {
            // OK needs both a name and an address.
            bttnOK.Enabled = txtName.Text.Trim().Length > 0 && txtAddress.Text.Trim().Length > 0;
        }
        #endregion // Methods
    }
}
