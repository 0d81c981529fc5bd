/*
 * Runs as a Revit external command that creates the export settings window, fills its family list
 * from the active document's model, and shows it as a modal dialog before returning.
 */
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

namespace LorviVia.BIMReview.Revit2013Addin
{
    [Transaction(TransactionMode.Automatic)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.NoCommandData)]
    public class ExportSettingsCommand : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(Autodesk.Revit.UI.ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            // Open the window
            ExportSettings window = new ExportSettings();

            UIApplication revit = commandData.Application;
            UIDocument activeDocument = revit.ActiveUIDocument;

            // Populate the family list
            window.LoadList(activeDocument.Document);

            // Show the window
            window.ShowDialog();

            // The ShowDialog result is ignored, so the command reports success whether the user
            // confirmed or closed the dialog.
            return Autodesk.Revit.UI.Result.Succeeded;
        }
    }
}
