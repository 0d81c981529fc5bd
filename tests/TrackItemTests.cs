/*
 * Runs the track item command on a picked beam and inspects the status form it opens: its banner,
 * the element data in the property grid, the rows in each band of the mark status grid and one
 * column caption. Selection.Pick is set to return beam B1 and then set back to null, and timers
 * answer the details dialog and close the status form from inside their modal loops. The other
 * tests check that a SQL Server password is not kept in the model and that a wrong database name
 * fails the command with the server's message.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Infragistics.Win.UltraWinGrid;
using LorviVia.BIMReview.Revit2013Addin;
using Xunit;

namespace BIMReview.Tests
{
    public class TrackItemTests
    {
        /// <summary>
        /// Walks the grid's row tree depth first, adding one under each row's band key, so each
        /// nested band is tallied on its own.
        /// </summary>
        private static void CountRows(IEnumerable<UltraGridRow> rows, Dictionary<string, int> counts)
        {
            foreach (UltraGridRow row in rows)
            {
                counts[row.Band.Key] = (counts.ContainsKey(row.Band.Key) ? counts[row.Band.Key] : 0) + 1;
                CountRows(row.ChildRows, counts);
            }
        }

        [Fact]
        public void TrackItemShowsThePickedBeamsMarkBandByBandAndKeepsTheDetails()
        {
            UIApplication uiApplication = Sample.Open();
            Document document = uiApplication.ActiveUIDocument.Document;
            Sample.StartAddin(uiApplication);
            // Every pick returns B1 whatever the candidates are; Pick is static, so it is reset
            // after the command for later tests.
            Selection.Pick = candidates => Sample.ByMark(document, "B1");
            string banner = null;
            ElementData data = null;
            Dictionary<string, int> counts = new Dictionary<string, int>();
            string caption = null;
            string message = null;

            Result result;
            // Two timers run during Execute: the first fills in the details dialog, and the second
            // reads the status form once it is visible, then closes it so the command can return.
            using (Sample.AnswerDetails())
            using (Modal.Answer<BIMProjectTrackItemForm>(form =>
            {
                banner = Modal.Find<Control>(form, "mBannerLabel").Text;
                data = (ElementData)Modal.Find<PropertyGrid>(form, "mRequiredPropertyGrid").SelectedObject;
                UltraGrid grid = Modal.Find<UltraGrid>(form, "mMarkStatusGrid");
                CountRows(grid.Rows.Cast<UltraGridRow>(), counts);
                caption = grid.DisplayLayout.Bands[0].Columns.Cast<UltraGridColumn>().Single(c => c.Key == "QuantityAssembled").Header.Caption;
                form.Close();
            }))
            {
                result = new TrackItemCommand().Execute(new ExternalCommandData(uiApplication), ref message, new ElementSet());
            }
            Selection.Pick = null;

            Assert.Equal(Result.Succeeded, result);
            // The banner joins the category and the type name of the picked beam.
            Assert.Equal("BIM Project Item Status - Structural Framing - W310x60", banner);
            Assert.Equal("W Shapes", data.Family);
            Assert.Equal(6096.0, data.Length);
            Assert.Equal(0.071, data.Volume);
            // Exactly one top-level mark row, with at least one row in each nested band below it.
            Assert.Equal(1, counts["Mark"]);
            Assert.True(counts["MarkPhase"] > 0 && counts["MarkPhaseLot"] > 0 && counts["MarkPhaseLotItem"] > 0 && counts["MarkPhaseLotItemPurchaseOrder"] > 0);
            Assert.Equal("Quantity Assembled", caption);

            // The contract name given in the details dialog is stored in the project information.
            Parameter contract = document.ProjectInformation.ParametersMap["BIM Project Contract Name"];
            Assert.Equal("C100", contract.AsString());
        }

        [Fact]
        public void SqlServerPasswordIsNotKeptInTheModelAndIsAskedForAgain()
        {
            UIApplication uiApplication = Sample.Open();
            Document document = uiApplication.ActiveUIDocument.Document;
            Sample.StartAddin(uiApplication);
            Selection.Pick = candidates => Sample.ByMark(document, "B1");

            // Both runs answer the details dialog with a password, and after each run the
            // project's password parameter is still empty.
            for (int run = 0; run < 2; run++)
            {
                string message = null;
                using (Sample.AnswerDetails(password: "bimproject"))
                using (Modal.Answer<BIMProjectTrackItemForm>(form => form.Close()))
                {
                    Assert.Equal(Result.Succeeded, new TrackItemCommand().Execute(new ExternalCommandData(uiApplication), ref message, new ElementSet()));
                }
                Assert.True(string.IsNullOrEmpty(document.ProjectInformation.ParametersMap["BIM Project Password"].AsString()));
            }
            Selection.Pick = null;
        }

        [Fact]
        public void WrongDatabaseEndsTheCommandWithTheServersMessage()
        {
            UIApplication uiApplication = Sample.Open();
            Sample.StartAddin(uiApplication);
            Selection.Pick = candidates => Sample.ByMark(uiApplication.ActiveUIDocument.Document, "B1");
            string message = null;

            Result result;
            // With a wrong database the status form never opens; the command returns Failed, and
            // its message names the database, compared without regard to case.
            using (Sample.AnswerDetails("NoSuchDatabase"))
            {
                result = new TrackItemCommand().Execute(new ExternalCommandData(uiApplication), ref message, new ElementSet());
            }
            Selection.Pick = null;

            Assert.Equal(Result.Failed, result);
            Assert.Contains("NoSuchDatabase", message, System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
