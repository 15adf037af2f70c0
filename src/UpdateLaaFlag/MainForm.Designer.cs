namespace UpdateLaaFlag
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button mOkButton;
        private System.Windows.Forms.Button mCancelButton;
        private System.Windows.Forms.Button mHelpButton;
        private System.Windows.Forms.Button mRemoveButton;
        private System.Windows.Forms.Button mAddButton;
        private System.Windows.Forms.ListView mFilePathListView;
        private System.Windows.Forms.ColumnHeader mFilePathColumnHeader;
        private System.Windows.Forms.ComboBox mOperationComboBox;
        private System.Windows.Forms.Label mSelectOperationlabel;
        private System.Windows.Forms.ColumnHeader mStatusColumnHeader;
        private System.Windows.Forms.Button mRemoveAllButton;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.mOkButton = new System.Windows.Forms.Button();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.mHelpButton = new System.Windows.Forms.Button();
            this.mRemoveButton = new System.Windows.Forms.Button();
            this.mAddButton = new System.Windows.Forms.Button();
            this.mFilePathListView = new System.Windows.Forms.ListView();
            this.mFilePathColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.mStatusColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.mOperationComboBox = new System.Windows.Forms.ComboBox();
            this.mSelectOperationlabel = new System.Windows.Forms.Label();
            this.mRemoveAllButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // mOkButton
            //
            this.mOkButton.Location = new System.Drawing.Point(310, 240);
            this.mOkButton.Name = "mOkButton";
            this.mOkButton.Size = new System.Drawing.Size(76, 24);
            this.mOkButton.TabIndex = 6;
            this.mOkButton.Text = "OK_BUTTON";
            this.mOkButton.UseVisualStyleBackColor = true;
            this.mOkButton.Click += new System.EventHandler(this.mOkButton_Click);

            //
            // mCancelButton
            //
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Location = new System.Drawing.Point(394, 240);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(76, 24);
            this.mCancelButton.TabIndex = 7;
            this.mCancelButton.Text = "CANCEL_BUTTON";
            this.mCancelButton.UseVisualStyleBackColor = true;
            this.mCancelButton.Click += new System.EventHandler(this.mCancelButton_Click);

            //
            // mHelpButton
            //
            this.mHelpButton.Location = new System.Drawing.Point(12, 240);
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Size = new System.Drawing.Size(76, 24);
            this.mHelpButton.TabIndex = 5;
            this.mHelpButton.Text = "HELP_BUTTON";
            this.mHelpButton.UseVisualStyleBackColor = true;
            this.mHelpButton.Click += new System.EventHandler(this.mHelpButton_Click);

            //
            // mRemoveButton
            //
            this.mRemoveButton.Location = new System.Drawing.Point(394, 74);
            this.mRemoveButton.Name = "mRemoveButton";
            this.mRemoveButton.Size = new System.Drawing.Size(76, 24);
            this.mRemoveButton.TabIndex = 2;
            this.mRemoveButton.Text = "REMOVE_BUTTON";
            this.mRemoveButton.UseVisualStyleBackColor = true;
            this.mRemoveButton.Click += new System.EventHandler(this.mRemoveButton_Click);

            //
            // mAddButton
            //
            this.mAddButton.Location = new System.Drawing.Point(394, 44);
            this.mAddButton.Name = "mAddButton";
            this.mAddButton.Size = new System.Drawing.Size(76, 24);
            this.mAddButton.TabIndex = 1;
            this.mAddButton.Text = "ADD_BUTTON";
            this.mAddButton.UseVisualStyleBackColor = true;
            this.mAddButton.Click += new System.EventHandler(this.mAddButton_Click);

            //
            // mFilePathListView
            //
            this.mFilePathListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                    this.mFilePathColumnHeader,
                    this.mStatusColumnHeader});
            this.mFilePathListView.FullRowSelect = true;
            this.mFilePathListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.mFilePathListView.Location = new System.Drawing.Point(12, 12);
            this.mFilePathListView.Name = "mFilePathListView";
            this.mFilePathListView.Size = new System.Drawing.Size(376, 168);
            this.mFilePathListView.TabIndex = 0;
            this.mFilePathListView.UseCompatibleStateImageBehavior = false;
            this.mFilePathListView.View = System.Windows.Forms.View.Details;
            this.mFilePathListView.SelectedIndexChanged += new System.EventHandler(this.mFilePathListView_SelectedIndexChanged);
            this.mFilePathListView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.mFilePathListView_KeyUp);

            //
            // mFilePathColumnHeader
            //
            this.mFilePathColumnHeader.Text = "FILE_PATH_COL_NAME";
            this.mFilePathColumnHeader.Width = 286;

            //
            // mStatusColumnHeader
            //
            this.mStatusColumnHeader.Text = "STATUS_COL_NAME";
            this.mStatusColumnHeader.Width = 121;

            //
            // mOperationComboBox
            //
            this.mOperationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mOperationComboBox.FormattingEnabled = true;
            this.mOperationComboBox.Items.AddRange(new object[] {
                    "ENABLE_LAA_FLAG",
                    "DISABLE_LAA_FLAG"});
            this.mOperationComboBox.Location = new System.Drawing.Point(12, 209);
            this.mOperationComboBox.Name = "mOperationComboBox";
            this.mOperationComboBox.Size = new System.Drawing.Size(376, 21);
            this.mOperationComboBox.TabIndex = 4;

            //
            // mSelectOperationlabel
            //
            this.mSelectOperationlabel.AutoSize = true;
            this.mSelectOperationlabel.Location = new System.Drawing.Point(9, 193);
            this.mSelectOperationlabel.Name = "mSelectOperationlabel";
            this.mSelectOperationlabel.Size = new System.Drawing.Size(117, 13);
            this.mSelectOperationlabel.TabIndex = 8;
            this.mSelectOperationlabel.Text = "SELECT_OPERATION";

            //
            // mRemoveAllButton
            //
            this.mRemoveAllButton.Location = new System.Drawing.Point(392, 104);
            this.mRemoveAllButton.Name = "mRemoveAllButton";
            this.mRemoveAllButton.Size = new System.Drawing.Size(78, 24);
            this.mRemoveAllButton.TabIndex = 3;
            this.mRemoveAllButton.Text = "REMOVE_ALL_BUTTON";
            this.mRemoveAllButton.UseVisualStyleBackColor = true;
            this.mRemoveAllButton.Click += new System.EventHandler(this.mRemoveAllButton_Click);

            //
            // MainForm
            //
            this.AcceptButton = this.mOkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(484, 272);
            this.Controls.Add(this.mRemoveAllButton);
            this.Controls.Add(this.mSelectOperationlabel);
            this.Controls.Add(this.mOperationComboBox);
            this.Controls.Add(this.mOkButton);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mHelpButton);
            this.Controls.Add(this.mRemoveButton);
            this.Controls.Add(this.mAddButton);
            this.Controls.Add(this.mFilePathListView);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(500, 310);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(500, 310);
            this.Name = "MainForm";
            this.Text = "TITLE";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.MainForm_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
