/*
 * Runs the add-in's export on sample models and reads back the binary review file to check which
 * elements are written, their attributes and marks, groups written as assemblies, selection
 * handling, cancellation, error reporting, mesh vertex joining and the category-to-IFC mapping.
 * PerformExport only starts an export, and the work is finished during Idling events, so the
 * shared helper raises Idling until no handler asks for more before it reads the file.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LorviVia.BIMReview.Revit2013Addin;
using Xunit;

namespace BIMReview.Tests
{
    public class ExportTests
    {
        /// <summary>
        /// Also used by ExportSettingsTests: writes model.bimr into the current directory, which
        /// Sample.Open and Sample.NewFolder set to a fresh temporary folder, so each test reads its
        /// own file.
        /// </summary>
        internal static ReviewFile Export(UIApplication uiApplication)
        {
            string fileName = Path.Combine(Directory.GetCurrentDirectory(), "model.bimr");
            Sample.StartAddin(uiApplication).PerformExport(uiApplication, uiApplication.ActiveUIDocument, fileName);
            // The file is finished during these Idling passes, so Read must come after them.
            Sample.RunIdling(uiApplication);
            return ReviewFile.Read(fileName);
        }

        private static string Id(Document document, string mark)
        {
            return Sample.ByMark(document, mark).UniqueId;
        }

        [Fact]
        public void ExportWritesEachElementOnceWithMarksAndTheGroupAsAnAssembly()
        {
            UIApplication uiApplication = Sample.Open();
            Document document = uiApplication.ActiveUIDocument.Document;
            ReviewFile review = Export(uiApplication);

            // Ten entities: ducts, mullions and panels are left out, while the curtain wall itself
            // is written under Walls.
            Assert.Equal(10, review.Entities.Count);
            Assert.DoesNotContain(review.Entities, e => (string)e["Category"] == "Ducts" || (string)e["Category"] == "Curtain Wall Mullions" || (string)e["Category"] == "Curtain Panels");
            Assert.Equal("Walls", review.Entity(Id(document, "CW1"))["Category"]);

            var beam1 = review.Entity(Id(document, "B1"));
            Assert.Equal("W Shapes", beam1["Family"]);
            Assert.Equal(6096.0, (double)beam1["length"], 6);
            Assert.Equal(beam1["Mark"], review.Entity(Id(document, "B2"))["Mark"]);
            // B1 and B2 share one mark, so there is one fewer distinct mark than there are
            // entities, and every other mark is unique.
            Assert.Equal(review.Entities.Count - 1, review.Entities.Select(e => e["Mark"]).Distinct().Count());

            // The group is written once as an assembly with its own mark, and its member indices
            // point into Entities at the chair and the desk.
            var group = Assert.Single(review.Assemblies);
            Assert.Equal("Group 1", group["Family"]);
            Assert.Equal("A1", group["Mark"]);
            Assert.Equal(new[] { "Chair", "Desk" }, review.AssemblyMembers[0].Select(i => (string)review.Entities[i]["Family"]).OrderBy(f => f));
        }

        [Fact]
        public void ExportWithSelectionWritesOnlyTheSelectedElements()
        {
            UIApplication uiApplication = Sample.Open();
            Document document = uiApplication.ActiveUIDocument.Document;
            // With B1 and W1 selected, the file must hold exactly these two UniqueElementIDs.
            uiApplication.ActiveUIDocument.Selection.Elements.Insert(Sample.ByMark(document, "B1"));
            uiApplication.ActiveUIDocument.Selection.Elements.Insert(Sample.ByMark(document, "W1"));

            ReviewFile review = Export(uiApplication);

            Assert.Equal(new[] { Id(document, "B1"), Id(document, "W1") }.OrderBy(i => i), review.Entities.Select(e => (string)e["UniqueElementID"]).OrderBy(i => i));
        }

        [Fact]
        public void DocumentChangeDuringExportStopsItAndClosesTheProgressForm()
        {
            UIApplication uiApplication = Sample.Open();
            Document document = uiApplication.ActiveUIDocument.Document;
            // Idling is never raised, so the export is still running with its progress form open
            // when the document changes.
            Sample.StartAddin(uiApplication).PerformExport(uiApplication, uiApplication.ActiveUIDocument, Path.Combine(Directory.GetCurrentDirectory(), "model.bimr"));
            Assert.Single(Application.OpenForms.OfType<ProgressForm>());

            using (Transaction transaction = new Transaction(document))
            {
                transaction.Start("Edit");
                Sample.ByMark(document, "W1").ParametersMap["Comments"].Set("changed");
                transaction.Commit();
            }

            // The committed edit ended the export: the progress form is gone and no Idling handler
            // asks for more work.
            Assert.Empty(Application.OpenForms.OfType<ProgressForm>());
            Assert.False(uiApplication.RaiseIdling());
        }

        [Fact]
        public void ClosingTheProgressFormStopsALongExportBeforeTheFileIsWritten()
        {
            // 3000 extra beams make the export long, and because Idling is not raised before the
            // form is closed, closing it ends the export before the file exists.
            UIApplication uiApplication = Sample.Open(Sample.WithBeamCopies(3000));
            string fileName = Path.Combine(Directory.GetCurrentDirectory(), "model.bimr");
            Sample.StartAddin(uiApplication).PerformExport(uiApplication, uiApplication.ActiveUIDocument, fileName);

            Application.OpenForms.OfType<ProgressForm>().Single().Close();

            Assert.False(File.Exists(fileName));
        }

        [Fact]
        public void ExportThatCannotWriteItsFileShowsTheError()
        {
            UIApplication uiApplication = Sample.Open();
            BIMReviewApplication application = Sample.StartAddin(uiApplication);
            // The folder does not exist, so writing the file fails, and the timer records the
            // caption of the message box that reports the error.
            string fileName = Path.Combine(Directory.GetCurrentDirectory(), "missing folder", "model.bimr");
            string caption = null;

            using (Modal.Answer<Form>(box => { caption = box.Text; box.Close(); }, Modal.IsMessageBox))
            {
                application.PerformExport(uiApplication, uiApplication.ActiveUIDocument, fileName);
                Sample.RunIdling(uiApplication);
                // WaitFor keeps pumping messages, for up to a minute, until the timer has seen the
                // box.
                Sample.WaitFor(() => caption != null);
            }

            Assert.Equal("LorviVia BIM Review", caption);
        }

        [Fact]
        public void ExportJoinsMeshVerticesThatDifferByLessThanTheTolerance()
        {
            XDocument model = XDocument.Load(Sample.SamplePath("SampleModel.xml"));
            XElement desk = model.Root.Elements("FamilyInstance").Single(e => (string)e.Attribute("id") == "38");
            // Vertex 3 differs from vertex 1 only by 1e-13 in x, so after joining, the two
            // triangles share three vertices instead of four.
            desk.Element("Box").ReplaceWith(new XElement("Mesh", new XAttribute("vertices", "5,5,0; 10,5,0; 10,7.5,0; 10.0000000000001,5,0"), new XAttribute("triangles", "0,1,2; 0,3,2")));
            string path = Path.Combine(Sample.NewFolder(), "MeshDesk.xml");
            model.Save(path);

            ReviewFile review = Export(Sample.Open(path));

            // VertexCounts runs parallel to Entities, so the desk's entity index picks out its
            // mesh's vertex count.
            Assert.Equal(3, review.VertexCounts[review.Entities.FindIndex(e => (string)e["Family"] == "Desk")]);
        }

        [Fact]
        public void RevitToIFCMapsListedCategoriesAndFallsBackToProxy()
        {
            // Unlisted categories such as Topography fall back to IfcBuildingElementProxy, and
            // Pipe Insulations maps to a covering rather than to a pipe type.
            RevitToIFC mapping = new RevitToIFC();
            Assert.Equal("IfcWall", mapping.GetIFCName("Walls"));
            Assert.Equal("IfcPipeFitting", mapping.GetIFCName("Pipe Fittings"));
            Assert.Equal("IfcCovering", mapping.GetIFCName("Pipe Insulations"));
            Assert.Equal("IfcBuildingElementProxy", mapping.GetIFCName("Topography"));
        }
    }
}
