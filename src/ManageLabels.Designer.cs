namespace AldaLix.BookmarkManager
{
    partial class ManageLabels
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
            this.bttnNewLabel = new System.Windows.Forms.Button();
            this.bttnRenameLabel = new System.Windows.Forms.Button();
            this.bttnDeleteLabel = new System.Windows.Forms.Button();
            this.bttnClose = new System.Windows.Forms.Button();
            this.lvLabels = new AldaLix.BookmarkManager.SortableListView();
            this.Label = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // bttnNewLabel
            // 
            this.bttnNewLabel.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.bttnNewLabel.Location = new System.Drawing.Point(206, 17);
            this.bttnNewLabel.Name = "bttnNewLabel";
            this.bttnNewLabel.Size = new System.Drawing.Size(103, 23);
            this.bttnNewLabel.TabIndex = 2;
            this.bttnNewLabel.Text = "&New Category";
            this.bttnNewLabel.UseVisualStyleBackColor = true;
            this.bttnNewLabel.Click += new System.EventHandler(this.bttnNewLabel_Click);
            // 
            // bttnRenameLabel
            // 
            this.bttnRenameLabel.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.bttnRenameLabel.Location = new System.Drawing.Point(206, 46);
            this.bttnRenameLabel.Name = "bttnRenameLabel";
            this.bttnRenameLabel.Size = new System.Drawing.Size(103, 23);
            this.bttnRenameLabel.TabIndex = 3;
            this.bttnRenameLabel.Text = "&Rename Category";
            this.bttnRenameLabel.UseVisualStyleBackColor = true;
            this.bttnRenameLabel.Click += new System.EventHandler(this.bttnRenameLabel_Click);
            // 
            // bttnDeleteLabel
            // 
            this.bttnDeleteLabel.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.bttnDeleteLabel.Location = new System.Drawing.Point(206, 93);
            this.bttnDeleteLabel.Name = "bttnDeleteLabel";
            this.bttnDeleteLabel.Size = new System.Drawing.Size(103, 23);
            this.bttnDeleteLabel.TabIndex = 4;
            this.bttnDeleteLabel.Text = "&Delete Category";
            this.bttnDeleteLabel.UseVisualStyleBackColor = true;
            this.bttnDeleteLabel.Click += new System.EventHandler(this.bttnDeleteLabel_Click);
            // 
            // bttnClose
            // 
            this.bttnClose.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.bttnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bttnClose.Location = new System.Drawing.Point(206, 167);
            this.bttnClose.Name = "bttnClose";
            this.bttnClose.Size = new System.Drawing.Size(103, 23);
            this.bttnClose.TabIndex = 5;
            this.bttnClose.Text = "&Close";
            this.bttnClose.UseVisualStyleBackColor = true;
            // 
            // lvLabels
            // 
            this.lvLabels.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Label});
            this.lvLabels.HideSelection = false;
            this.lvLabels.Location = new System.Drawing.Point(17, 17);
            this.lvLabels.MultiSelect = false;
            this.lvLabels.Name = "lvLabels";
            this.lvLabels.Size = new System.Drawing.Size(173, 173);
            this.lvLabels.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvLabels.TabIndex = 6;
            this.lvLabels.UseCompatibleStateImageBehavior = false;
            this.lvLabels.View = System.Windows.Forms.View.Details;
            this.lvLabels.SelectedIndexChanged += new System.EventHandler(this.lvLabels_SelectedIndexChanged);
            // 
            // Label
            // 
            this.Label.Text = "Categories";
            this.Label.Width = 150;
            // 
            // ManageLabels
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bttnClose;
            this.ClientSize = new System.Drawing.Size(336, 206);
            this.Controls.Add(this.lvLabels);
            this.Controls.Add(this.bttnClose);
            this.Controls.Add(this.bttnDeleteLabel);
            this.Controls.Add(this.bttnRenameLabel);
            this.Controls.Add(this.bttnNewLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ManageLabels";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Manage Categories";
            this.Load += new System.EventHandler(this.ManageLabels_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button bttnNewLabel;
        private System.Windows.Forms.Button bttnRenameLabel;
        private System.Windows.Forms.Button bttnDeleteLabel;
        private System.Windows.Forms.Button bttnClose;
        private SortableListView lvLabels;
        private System.Windows.Forms.ColumnHeader Label;
    }
}
