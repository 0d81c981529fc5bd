using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LorviVia.BIMReview.Revit2013Addin;
using Xunit;

namespace BIMReview.Tests
{
    public class ExportTests
    {
        private static ReviewFile Export(UIApplication uiApplication)
        {
            string fileName = Path.Combine(Directory.GetCurrentDirectory(), "model.bimr");
            Sample.StartAddin(uiApplication).PerformExport(uiApplication, uiApplication.ActiveUIDocument, fileName);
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

            Assert.Equal(10, review.Entities.Count);
            Assert.DoesNotContain(review.Entities, e => (string)e["Category"] == "Ducts" || (string)e["Category"] == "Curtain Wall Mullions" || (string)e["Category"] == "Curtain Panels");
            Assert.Equal("Walls", review.Entity(Id(document, "CW1"))["Category"]);

            var beam1 = review.Entity(Id(document, "B1"));
            Assert.Equal("W Shapes", beam1["Family"]);
            Assert.Equal(6096.0, (double)beam1["length"], 6);
            Assert.Equal(beam1["Mark"], review.Entity(Id(document, "B2"))["Mark"]);
            Assert.Equal(review.Entities.Count - 1, review.Entities.Select(e => e["Mark"]).Distinct().Count());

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
            Sample.StartAddin(uiApplication).PerformExport(uiApplication, uiApplication.ActiveUIDocument, Path.Combine(Directory.GetCurrentDirectory(), "model.bimr"));
            Assert.Single(Application.OpenForms.OfType<ProgressForm>());

            using (Transaction transaction = new Transaction(document))
            {
                transaction.Start("Edit");
                Sample.ByMark(document, "W1").ParametersMap["Comments"].Set("changed");
                transaction.Commit();
            }

            Assert.Empty(Application.OpenForms.OfType<ProgressForm>());
            Assert.False(uiApplication.RaiseIdling());
        }

        [Fact]
        public void RevitToIFCMapsListedCategoriesAndFallsBackToProxy()
        {
            RevitToIFC mapping = new RevitToIFC();
            Assert.Equal("IfcWall", mapping.GetIFCName("Walls"));
            Assert.Equal("IfcBuildingElementProxy", mapping.GetIFCName("Topography"));
        }
    }
}
