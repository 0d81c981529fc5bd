using System;
using System.Drawing;
using System.IO;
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
        // In the add-in's folder, whatever the current directory; ExporterThreadAgent reads it there
        internal static readonly string ConversionsFileName = Path.Combine(Path.GetDirectoryName(BIMReviewApplication.AddInPath), "BIMReviewPluginConversions.xml");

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
            mConversionsGrid.ReadOnly = true;
            mConversionsGrid.MultiSelect = false;
            mConversionsGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            mConversionsGrid.Columns.Add("RevitName", "Revit Name");
            mConversionsGrid.Columns.Add("Category", AddinStrings.CategoryPropertyCaption);
            mConversionsGrid.Columns.Add("BIMReviewType", "BIM Review Type");

            // The selected row's review object type is chosen here
            ComboBox bimReviewTypeComboBox = new ComboBox { Dock = DockStyle.Bottom, DropDownStyle = ComboBoxStyle.DropDownList };
            // The choices are fixed when the form is built; LoadList adds rows but no new types.
            bimReviewTypeComboBox.Items.AddRange(mConversions.LorviViaTypesList.ToArray());
            mConversionsGrid.SelectionChanged += (sender, e) =>
            {
                if (mConversionsGrid.CurrentRow != null)
                {
                    // When the index changes, setting SelectedItem raises SelectedIndexChanged
                    // below, which writes the same item back into the cell.
                    bimReviewTypeComboBox.SelectedItem = mConversionsGrid.CurrentRow.Cells[2].Value;
                }
            };
            bimReviewTypeComboBox.SelectedIndexChanged += (sender, e) =>
            {
                if (mConversionsGrid.CurrentRow != null)
                {
                    // Column 2 is BIMReviewType; the grid is read-only, so this combo box is the
                    // only way a row's type changes.
                    mConversionsGrid.CurrentRow.Cells[2].Value = bimReviewTypeComboBox.SelectedItem;
                }
            };

            // OK has no DialogResult of its own, so the form stays open until the click handler
            // has saved and then sets it.
            Button okButton = new Button { Text = "OK" };
            Button cancelButton = new Button { Text = AddinStrings.CancelCaption, DialogResult = DialogResult.Cancel };
            okButton.Click += OKButton_Click;
            FlowLayoutPanel buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttonPanel.Controls.AddRange(new Control[] { cancelButton, okButton });
            // Docking is laid out from the last added control back: the button panel takes the
            // bottom edge, the combo box sits above it, and the grid fills the rest.
            Controls.Add(mConversionsGrid);
            Controls.Add(bimReviewTypeComboBox);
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

            // Types are keyed by name alone, so same-named types of different families or
            // categories share one row and keep the category of the entry added first.
            foreach (Element elementType in new FilteredElementCollector(document).WhereElementIsElementType().ToElements())
            {
                if (!mConversions.ContainsRevitFamilyName(elementType.Name))
                {
                    mConversions.AddItem(elementType.Name, "General Item", (elementType.Category != null) ? elementType.Category.Name : null);
                }
            }

            foreach (FamilyItem item in mConversions.GetFamilies())
            {
                // The cell order (name, category, type) is what the combo box and the OK handler
                // index by.
                mConversionsGrid.Rows.Add(item.RevitFamilyName, item.ParentCategory, item.BimReviewName);
            }
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in mConversionsGrid.Rows)
            {
                // Every row is written back, changed or not, matched by the Revit name in column
                // 0.
                mConversions.EditBIMReviewItemName((string)row.Cells[0].Value, (string)row.Cells[2].Value);
            }

            mConversions.SaveToFile(ConversionsFileName);
            DialogResult = DialogResult.OK;
        }
    }
}
