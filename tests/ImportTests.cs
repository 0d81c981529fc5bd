/*
 * Runs the import status command on sample models and checks which tracking and production values
 * it writes from the project database into element parameters. The shared helper answers the
 * command's task dialog with its first command link and the details dialog with the sample
 * connection, then raises Idling until the add-in has no more work before the parameters are read.
 */
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LorviVia.BIMReview.Revit2013Addin;
using Xunit;

namespace BIMReview.Tests
{
    public class ImportTests
    {
        private static void Import(UIApplication uiApplication, string database = "BIMProject", string password = null)
        {
            string message = null;
            // TaskDialog.Answer is static, so it is cleared in finally to keep it from answering
            // dialogs in later tests after a failed import.
            TaskDialog.Answer = dialog => TaskDialogResult.CommandLink1;
            try
            {
                using (Sample.AnswerDetails(database, password))
                {
                    // The import must report Succeeded even when the database is missing; that
                    // case is reported only through a message box.
                    Assert.Equal(Result.Succeeded, new ImportStatusCommand().Execute(new ExternalCommandData(uiApplication), ref message, new ElementSet()));
                }
                Sample.RunIdling(uiApplication);
            }
            finally
            {
                TaskDialog.Answer = null;
            }
        }

        private static string Status(Element element, string name)
        {
            return element.ParametersMap[name].AsString();
        }

        [Fact]
        public void ImportWritesTheStatusOfMatchingElementsAndKeepsEarlierValuesForEmptyOnes()
        {
            UIApplication uiApplication = Sample.Open();
            Document document = uiApplication.ActiveUIDocument.Document;
            Sample.StartAddin(uiApplication);

            Import(uiApplication);

            Element beam = Sample.ByMark(document, "B2");
            // B2 gets all five fields, and its purchase order text holds two orders.
            Assert.Equal("Partially Delivered", Status(beam, "Tracking Status"));
            Assert.Equal("Fabricated", Status(beam, "Production Status"));
            Assert.Equal("PO-1001, PO-1002", Status(beam, "Purchase Order"));
            Assert.Equal("6", Status(beam, "Order Quantity"));
            Assert.Equal("2024-03-15", Status(beam, "Delivery Date"));
            Element wall = Sample.ByMark(document, "W1");
            Assert.Equal("Ordered", Status(wall, "Tracking Status"));
            // W1 gets a tracking status but no supplier, and the W410x85 beam gets no tracking
            // status at all.
            Assert.True(string.IsNullOrEmpty(Status(wall, "Supplier")));
            Element otherBeam = new FilteredElementCollector(document).WhereElementIsNotElementType().ToElements().Single(e => e.Name == "W410x85");
            Assert.True(string.IsNullOrEmpty(Status(otherBeam, "Tracking Status")));

            // The second import, run with a supplier already set, shows that an empty database
            // value leaves the earlier parameter value in place instead of clearing it.
            wall.ParametersMap["Supplier"].Set("Earlier Supplier");
            Import(uiApplication);

            Assert.Equal("Earlier Supplier", Status(wall, "Supplier"));
            Assert.Equal("Ordered", Status(wall, "Tracking Status"));
        }

        [Fact]
        public void ImportWithASqlServerLoginKeepsThePasswordOutOfTheModel()
        {
            UIApplication uiApplication = Sample.Open();
            Document document = uiApplication.ActiveUIDocument.Document;
            Sample.StartAddin(uiApplication);

            // Passing a password switches the details answer to SQL Server authentication; the
            // import still writes statuses, yet the project's password parameter stays empty.
            Import(uiApplication, password: "bimproject");

            Assert.Equal("Partially Delivered", Status(Sample.ByMark(document, "B2"), "Tracking Status"));
            Assert.True(string.IsNullOrEmpty(document.ProjectInformation.ParametersMap["BIM Project Password"].AsString()));
        }

        [Fact]
        public void ImportFromAMissingDatabaseShowsTheErrorAndWritesNothing()
        {
            UIApplication uiApplication = Sample.Open();
            Document document = uiApplication.ActiveUIDocument.Document;
            Sample.StartAddin(uiApplication);
            string caption = null;

            // The failed connection shows a message box captioned BIM Project, and B2 is left
            // without a status.
            using (Modal.Answer<Form>(box => { caption = box.Text; box.Close(); }, Modal.IsMessageBox))
            {
                Import(uiApplication, "NoSuchDatabase");
            }

            Assert.Equal("BIM Project", caption);
            Assert.True(string.IsNullOrEmpty(Status(Sample.ByMark(document, "B2"), "Tracking Status")));
        }

        [Fact]
        public void ImportAppliesEveryRowWhenMoreThan250ElementsMatch()
        {
            // The 300 beam copies push the number of matches past 250, and every one of the 302
            // matching elements must receive the status.
            UIApplication uiApplication = Sample.Open(Sample.WithBeamCopies(300));
            Sample.StartAddin(uiApplication);

            Import(uiApplication);

            Assert.Equal(302, new FilteredElementCollector(uiApplication.ActiveUIDocument.Document).WhereElementIsNotElementType().ToElements()
                .Count(e => e.ParametersMap.Contains("Tracking Status") && Status(e, "Tracking Status") == "Partially Delivered"));
        }
    }
}
