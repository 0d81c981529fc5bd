using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LorviVia.BIMReview.Revit2013Addin;
using Xunit;

namespace BIMReview.Tests
{
    public class ImportTests
    {
        private static void Import(UIApplication uiApplication)
        {
            string message = null;
            TaskDialog.Answer = dialog => TaskDialogResult.CommandLink1;
            try
            {
                using (Sample.AnswerDetails())
                {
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
            Assert.Equal("Partially Delivered", Status(beam, "Tracking Status"));
            Assert.Equal("Fabricated", Status(beam, "Production Status"));
            Assert.Equal("PO-1001, PO-1002", Status(beam, "Purchase Order"));
            Assert.Equal("6", Status(beam, "Order Quantity"));
            Assert.Equal("2024-03-15", Status(beam, "Delivery Date"));
            Element wall = Sample.ByMark(document, "W1");
            Assert.Equal("Ordered", Status(wall, "Tracking Status"));
            Assert.True(string.IsNullOrEmpty(Status(wall, "Supplier")));
            Element otherBeam = new FilteredElementCollector(document).WhereElementIsNotElementType().ToElements().Single(e => e.Name == "W410x85");
            Assert.True(string.IsNullOrEmpty(Status(otherBeam, "Tracking Status")));

            wall.ParametersMap["Supplier"].Set("Earlier Supplier");
            Import(uiApplication);

            Assert.Equal("Earlier Supplier", Status(wall, "Supplier"));
            Assert.Equal("Ordered", Status(wall, "Tracking Status"));
        }

        [Fact]
        public void ImportAppliesEveryRowWhenMoreThan250ElementsMatch()
        {
            XDocument model = XDocument.Load(Sample.SamplePath("SampleModel.xml"));
            XElement beam = model.Root.Elements().Single(e => e.Elements("Parameter").Any(p => (string)p.Attribute("name") == "Mark" && (string)p.Attribute("value") == "B1"));
            for (int i = 0; i < 300; i++)
            {
                XElement copy = new XElement(beam);
                copy.SetAttributeValue("id", 1000 + i);
                copy.SetAttributeValue("uniqueId", null);
                copy.Elements("Parameter").Single(p => (string)p.Attribute("name") == "Mark").SetAttributeValue("value", "B" + (1000 + i));
                model.Root.Add(copy);
            }
            string path = Path.Combine(Sample.NewFolder(), "ManyBeams.xml");
            model.Save(path);
            UIApplication uiApplication = Sample.Open(path);
            Sample.StartAddin(uiApplication);

            Import(uiApplication);

            Assert.Equal(302, new FilteredElementCollector(uiApplication.ActiveUIDocument.Document).WhereElementIsNotElementType().ToElements()
                .Count(e => e.ParametersMap.Contains("Tracking Status") && Status(e, "Tracking Status") == "Partially Delivered"));
        }
    }
}
