/*
 * Checks that element type choices made in the export settings grid are saved to a conversions
 * file next to the add-in, shown again by the next settings dialog and applied by a later export.
 * The file is deleted before and after, so the test starts from the defaults and leaves no saved
 * choices behind.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LorviVia.BIMReview.Revit2013Addin;
using Xunit;

namespace BIMReview.Tests
{
    public class ExportSettingsTests
    {
        /// <summary>
        /// Finds the form's only grid and the only row whose first cell holds the given Revit type
        /// name; column 2 holds the chosen element type.
        /// </summary>
        private static DataGridViewRow Row(ExportSettings settings, string revitName)
        {
            DataGridView grid = settings.Controls.OfType<DataGridView>().Single();
            return grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == revitName);
        }

        [Fact]
        public void SavedChoicesAreShownAgainAndCarriedByTheNextExport()
        {
            string conversions = Path.Combine(Path.GetDirectoryName(BIMReviewApplication.AddInPath), "BIMReviewPluginConversions.xml");
            File.Delete(conversions);
            UIApplication uiApplication = Sample.Open();
            Document document = uiApplication.ActiveUIDocument.Document;
            using (ExportSettings settings = new ExportSettings())
            {
                settings.LoadList(document);
                settings.Show();
                // With no saved file, the type starts at the default, General Item.
                Assert.Equal("General Item", Row(settings, "W310x60").Cells[2].Value);
                Row(settings, "W310x60").Cells[2].Value = "Beam";
                Row(settings, "Generic - 200mm").Cells[2].Value = "Wall";
                // Accepting the dialog writes the choices, and the second form reads Beam back
                // from them.
                settings.AcceptButton.PerformClick();
            }
            using (ExportSettings settings = new ExportSettings())
            {
                settings.LoadList(document);
                Assert.Equal("Beam", Row(settings, "W310x60").Cells[2].Value);
            }

            // The export finds the saved choices whatever the current directory is by then
            Sample.NewFolder();
            ReviewFile review = ExportTests.Export(uiApplication);

            Assert.Equal("Beam", review.Entity(Sample.ByMark(document, "B1").UniqueId)["ElementType"]);
            Assert.Equal("Wall", review.Entity(Sample.ByMark(document, "W1").UniqueId)["ElementType"]);
            // Topography was never changed, so it keeps the default; choices made for other types
            // do not spread to it.
            Assert.Equal("General Item", review.Entities.Single(e => (string)e["Category"] == "Topography")["ElementType"]);
            File.Delete(conversions);
        }
    }
}
