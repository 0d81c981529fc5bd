using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Revit.DB;

namespace LorviVia.BIMReview.Revit2013Addin
{
    /// <summary>
    /// Maps the model's family and type names to BIM Review object types; OK saves the list to the
    /// conversions file that the next export reads.
    /// </summary>
    public class ExportSettings : System.Windows.Forms.Form
    {
        // Relative, so it is the file ExporterThreadAgent reads from the current directory
        private const string ConversionsFileName = "BIMReviewPluginConversions.xml";

        private FamilyToBIMReview mConversions = new FamilyToBIMReview();
        private DataGridView mConversionsGrid = new DataGridView();

        public ExportSettings()
        {
            Text = AddinStrings.ExportBIMReviewSettingsButtonCaption;
            ClientSize = new Size(640, 420);
            StartPosition = FormStartPosition.CenterScreen;

            mConversionsGrid.Dock = DockStyle.Fill;
            mConversionsGrid.AllowUserToAddRows = false;
            mConversionsGrid.AllowUserToDeleteRows = false;
            mConversionsGrid.RowHeadersVisible = false;
            mConversionsGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            mConversionsGrid.Columns.Add("RevitName", "Revit Name");
            mConversionsGrid.Columns.Add("Category", AddinStrings.CategoryPropertyCaption);
            mConversionsGrid.Columns[0].ReadOnly = true;
            mConversionsGrid.Columns[1].ReadOnly = true;
            DataGridViewComboBoxColumn bimReviewTypeColumn = new DataGridViewComboBoxColumn();
            bimReviewTypeColumn.HeaderText = "BIM Review Type";
            bimReviewTypeColumn.Items.AddRange(mConversions.LorviViaTypesList.ToArray());
            mConversionsGrid.Columns.Add(bimReviewTypeColumn);

            Button okButton = new Button { Text = "OK", Anchor = AnchorStyles.Right, Location = new Point(472, 8) };
            Button cancelButton = new Button { Text = AddinStrings.CancelCaption, Anchor = AnchorStyles.Right, Location = new Point(556, 8), DialogResult = DialogResult.Cancel };
            okButton.Click += OKButton_Click;
            System.Windows.Forms.Panel buttonPanel = new System.Windows.Forms.Panel { Dock = DockStyle.Bottom, Height = 40 };
            buttonPanel.Controls.AddRange(new Control[] { okButton, cancelButton });
            Controls.Add(mConversionsGrid);
            Controls.Add(buttonPanel);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        /// <summary>
        /// Reads the saved conversions and adds every element type of the document that the file
        /// does not list yet as a "General Item"
        /// </summary>
        public void LoadList(Document document)
        {
            mConversions.ReadFromFile(ConversionsFileName);

            foreach (Element elementType in new FilteredElementCollector(document).WhereElementIsElementType().ToElements())
            {
                if (!mConversions.ContainsRevitFamilyName(elementType.Name))
                {
                    mConversions.AddItem(elementType.Name, "General Item", (elementType.Category != null) ? elementType.Category.Name : null);
                }
            }

            foreach (FamilyItem item in mConversions.GetFamilies())
            {
                mConversionsGrid.Rows.Add(item.RevitFamilyName, item.ParentCategory, item.BimReviewName);
            }
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in mConversionsGrid.Rows)
            {
                mConversions.EditBIMReviewItemName((string)row.Cells[0].Value, (string)row.Cells[2].Value);
            }

            mConversions.SaveToFile(ConversionsFileName);
            DialogResult = DialogResult.OK;
        }
    }
}
