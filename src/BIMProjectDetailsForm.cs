/*
 * Collects a contract name, server, database, authentication mode, user ID and password. Each
 * property reads or writes its editor control directly, so values set before the form is shown
 * become the initial field contents. The OK handler closes the form only once the required fields
 * are filled in.
 */
using System;
using System.Windows.Forms;

namespace LorviVia.BIMReview.Revit2013Addin
{
    public partial class BIMProjectDetailsForm : Form
    {
        public BIMProjectDetailsForm()
        {
            InitializeComponent();
        }

        public string ContractName
        {
            get { return mContractNameEditor.Text; }
            set { mContractNameEditor.Text = value; }
        }

        public string ServerName
        {
            get { return mServerNameEditor.Text; }
            set { mServerNameEditor.Text = value; }
        }

        public string DatabaseName
        {
            get { return mDatabaseNameEditor.Text; }
            set { mDatabaseNameEditor.Text = value; }
        }

        public string Authentication
        {
            get { return mAuthenticationEditor.Value.ToString(); }
            // A null or empty value falls back to "Windows Authentication", one of the two items
            // in the combo.
            set { mAuthenticationEditor.Value = string.IsNullOrEmpty(value) ? "Windows Authentication" : value; }
        }

        public string UserID
        {
            get { return mUserIdEditor.Text; }
            set { mUserIdEditor.Text = value; }
        }

        public string Password
        {
            get { return mPasswordEditor.Text; }
            set { mPasswordEditor.Text = value; }
        }

        private void OKButtom_Click(object sender, EventArgs e)
        {
            // The user ID and password are required only for "SQL Server Authentication". For
            // example, Windows Authentication with a blank password passes this check.
            if (string.IsNullOrEmpty(ServerName) || string.IsNullOrEmpty(DatabaseName) ||
                string.IsNullOrEmpty(ContractName) ||
                (Authentication == "SQL Server Authentication" && (string.IsNullOrEmpty(UserID) || string.IsNullOrEmpty(Password))))
            {
                MessageBox.Show(AddinStrings.BIMProjectFieldsMissingCaption);
                return;
            }

            // Setting DialogResult closes the form with OK. The early return above leaves the form
            // open for correction.
            DialogResult = DialogResult.OK;
        }
    }
}
