namespace LorviVia.BIMReview.Revit2013Addin
{
    partial class BIMProjectDetailsForm
    {
        private System.ComponentModel.IContainer components = null;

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
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BIMProjectDetailsForm));
            this.mContractNameLabel = new Infragistics.Win.Misc.UltraLabel();
            this.mServerNameLabel = new Infragistics.Win.Misc.UltraLabel();
            this.mDatabaseNameLabel = new Infragistics.Win.Misc.UltraLabel();
            this.mAuthenticationLabel = new Infragistics.Win.Misc.UltraLabel();
            this.mUserIdLabel = new Infragistics.Win.Misc.UltraLabel();
            this.mPasswordLabel = new Infragistics.Win.Misc.UltraLabel();
            this.mCancelButton = new Infragistics.Win.Misc.UltraButton();
            this.mOKButtom = new Infragistics.Win.Misc.UltraButton();
            this.mContractNameEditor = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.mServerNameEditor = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.mDatabaseNameEditor = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.mUserIdEditor = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.mPasswordEditor = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.mAuthenticationEditor = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.mBannerLabel = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.mContractNameEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mServerNameEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mDatabaseNameEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mUserIdEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mPasswordEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mAuthenticationEditor)).BeginInit();
            this.SuspendLayout();
            // 
            // mContractNameLabel
            // 
            this.mContractNameLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mContractNameLabel.Location = new System.Drawing.Point(11, 74);
            this.mContractNameLabel.Name = "mContractNameLabel";
            this.mContractNameLabel.Size = new System.Drawing.Size(124, 21);
            this.mContractNameLabel.TabIndex = 1;
            this.mContractNameLabel.Text = "Contract Name";
            // 
            // mServerNameLabel
            // 
            this.mServerNameLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mServerNameLabel.Location = new System.Drawing.Point(11, 104);
            this.mServerNameLabel.Name = "mServerNameLabel";
            this.mServerNameLabel.Size = new System.Drawing.Size(124, 21);
            this.mServerNameLabel.TabIndex = 1;
            this.mServerNameLabel.Text = "Server Name";
            // 
            // mDatabaseNameLabel
            // 
            this.mDatabaseNameLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mDatabaseNameLabel.Location = new System.Drawing.Point(11, 134);
            this.mDatabaseNameLabel.Name = "mDatabaseNameLabel";
            this.mDatabaseNameLabel.Size = new System.Drawing.Size(124, 21);
            this.mDatabaseNameLabel.TabIndex = 1;
            this.mDatabaseNameLabel.Text = "Database Name";
            // 
            // mAuthenticationLabel
            // 
            this.mAuthenticationLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mAuthenticationLabel.Location = new System.Drawing.Point(11, 164);
            this.mAuthenticationLabel.Name = "mAuthenticationLabel";
            this.mAuthenticationLabel.Size = new System.Drawing.Size(124, 21);
            this.mAuthenticationLabel.TabIndex = 1;
            this.mAuthenticationLabel.Text = "Authentication";
            // 
            // mUserIdLabel
            // 
            this.mUserIdLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mUserIdLabel.Location = new System.Drawing.Point(11, 194);
            this.mUserIdLabel.Name = "mUserIdLabel";
            this.mUserIdLabel.Size = new System.Drawing.Size(124, 21);
            this.mUserIdLabel.TabIndex = 1;
            this.mUserIdLabel.Text = "User ID";
            // 
            // mPasswordLabel
            // 
            this.mPasswordLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mPasswordLabel.Location = new System.Drawing.Point(11, 224);
            this.mPasswordLabel.Name = "mPasswordLabel";
            this.mPasswordLabel.Size = new System.Drawing.Size(124, 21);
            this.mPasswordLabel.TabIndex = 1;
            this.mPasswordLabel.Text = "Password";
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mCancelButton.Location = new System.Drawing.Point(222, 254);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 8;
            this.mCancelButton.Text = "Cancel";
            // 
            // mOKButtom
            // 
            this.mOKButtom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mOKButtom.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mOKButtom.Location = new System.Drawing.Point(141, 254);
            this.mOKButtom.Name = "mOKButtom";
            this.mOKButtom.Size = new System.Drawing.Size(75, 23);
            this.mOKButtom.TabIndex = 7;
            this.mOKButtom.Text = "OK";
            this.mOKButtom.Click += new System.EventHandler(this.OKButtom_Click);
            // 
            // mContractNameEditor
            // 
            this.mContractNameEditor.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mContractNameEditor.Location = new System.Drawing.Point(141, 74);
            this.mContractNameEditor.Name = "mContractNameEditor";
            this.mContractNameEditor.Size = new System.Drawing.Size(155, 24);
            this.mContractNameEditor.TabIndex = 1;
            // 
            // mServerNameEditor
            // 
            this.mServerNameEditor.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mServerNameEditor.Location = new System.Drawing.Point(141, 104);
            this.mServerNameEditor.Name = "mServerNameEditor";
            this.mServerNameEditor.Size = new System.Drawing.Size(155, 24);
            this.mServerNameEditor.TabIndex = 2;
            // 
            // mDatabaseNameEditor
            // 
            this.mDatabaseNameEditor.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mDatabaseNameEditor.Location = new System.Drawing.Point(141, 134);
            this.mDatabaseNameEditor.Name = "mDatabaseNameEditor";
            this.mDatabaseNameEditor.Size = new System.Drawing.Size(154, 24);
            this.mDatabaseNameEditor.TabIndex = 3;
            // 
            // mUserIdEditor
            // 
            this.mUserIdEditor.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mUserIdEditor.Location = new System.Drawing.Point(141, 194);
            this.mUserIdEditor.Name = "mUserIdEditor";
            this.mUserIdEditor.Size = new System.Drawing.Size(155, 24);
            this.mUserIdEditor.TabIndex = 5;
            // 
            // mPasswordEditor
            // 
            this.mPasswordEditor.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mPasswordEditor.Location = new System.Drawing.Point(141, 224);
            this.mPasswordEditor.Name = "mPasswordEditor";
            this.mPasswordEditor.PasswordChar = '*';
            this.mPasswordEditor.Size = new System.Drawing.Size(155, 24);
            this.mPasswordEditor.TabIndex = 6;
            // 
            // mAuthenticationEditor
            // 
            this.mAuthenticationEditor.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.mAuthenticationEditor.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            valueListItem1.DataValue = "Windows Authentication";
            valueListItem1.DisplayText = "Windows Authentication";
            valueListItem2.DataValue = "SQL Server Authentication";
            valueListItem2.DisplayText = "SQL Server Authentication";
            this.mAuthenticationEditor.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2});
            this.mAuthenticationEditor.Location = new System.Drawing.Point(141, 164);
            this.mAuthenticationEditor.Name = "mAuthenticationEditor";
            this.mAuthenticationEditor.Size = new System.Drawing.Size(155, 24);
            this.mAuthenticationEditor.TabIndex = 4;
            // 
            // mBannerLabel
            // 
            appearance1.FontData.Name = "Segoe UI";
            appearance1.FontData.SizeInPoints = 16F;
            appearance1.Image = resources.GetObject("appearance1.Image");
            appearance1.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance1.ImageBackground")));
            appearance1.TextHAlignAsString = "Left";
            appearance1.TextVAlignAsString = "Middle";
            this.mBannerLabel.Appearance = appearance1;
            this.mBannerLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.mBannerLabel.ImageSize = new System.Drawing.Size(64, 64);
            this.mBannerLabel.Location = new System.Drawing.Point(0, 0);
            this.mBannerLabel.Name = "mBannerLabel";
            this.mBannerLabel.Size = new System.Drawing.Size(309, 68);
            this.mBannerLabel.TabIndex = 9;
            this.mBannerLabel.Text = "BIMProject Setup";
            // 
            // BIMProjectDetailsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(309, 289);
            this.Controls.Add(this.mBannerLabel);
            this.Controls.Add(this.mAuthenticationEditor);
            this.Controls.Add(this.mPasswordEditor);
            this.Controls.Add(this.mUserIdEditor);
            this.Controls.Add(this.mDatabaseNameEditor);
            this.Controls.Add(this.mServerNameEditor);
            this.Controls.Add(this.mContractNameEditor);
            this.Controls.Add(this.mOKButtom);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mPasswordLabel);
            this.Controls.Add(this.mUserIdLabel);
            this.Controls.Add(this.mAuthenticationLabel);
            this.Controls.Add(this.mDatabaseNameLabel);
            this.Controls.Add(this.mServerNameLabel);
            this.Controls.Add(this.mContractNameLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "BIMProjectDetailsForm";
            this.Text = "BIMProject";
            ((System.ComponentModel.ISupportInitialize)(this.mContractNameEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mServerNameEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mDatabaseNameEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mUserIdEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mPasswordEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mAuthenticationEditor)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Infragistics.Win.Misc.UltraLabel mContractNameLabel;
        private Infragistics.Win.Misc.UltraLabel mServerNameLabel;
        private Infragistics.Win.Misc.UltraLabel mDatabaseNameLabel;
        private Infragistics.Win.Misc.UltraLabel mAuthenticationLabel;
        private Infragistics.Win.Misc.UltraLabel mUserIdLabel;
        private Infragistics.Win.Misc.UltraLabel mPasswordLabel;
        private Infragistics.Win.Misc.UltraButton mCancelButton;
        private Infragistics.Win.Misc.UltraButton mOKButtom;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor mContractNameEditor;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor mServerNameEditor;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor mDatabaseNameEditor;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor mUserIdEditor;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor mPasswordEditor;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor mAuthenticationEditor;
        private Infragistics.Win.Misc.UltraLabel mBannerLabel;
    }
}
