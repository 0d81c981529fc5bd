using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;

namespace LorviVia.BIMReview.Revit2013Addin
{
    /// <summary>
    /// Asks whether to export the whole model or the selection and where to write the review file,
    /// then hands the export to BIMReviewApplication, which runs it on a worker thread.
    /// </summary>
    [Transaction(TransactionMode.Automatic)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.NoCommandData)]
    public class ExportCommand : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(Autodesk.Revit.UI.ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            UIApplication uiApplication = commandData.Application;
            UIDocument uiDocument = uiApplication.ActiveUIDocument;

            TaskDialog mainDialog = new TaskDialog(AddinStrings.LorviViaAddinCaption);
            mainDialog.MainInstruction = AddinStrings.ExportBIMReviewCaption;
            mainDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, AddinStrings.StartExportCaption);
            mainDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, AddinStrings.StartExportWithSelectionCaption);
            mainDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink3, AddinStrings.CancelCaption);
            // Show blocks until the user picks a link or closes the dialog.
            TaskDialogResult mainDialogResult = mainDialog.Show();

            if (mainDialogResult == TaskDialogResult.CommandLink1)
            {
                // The exporter takes the whole model when nothing is selected
                uiDocument.Selection.Elements.Clear();
            }
            else if (mainDialogResult != TaskDialogResult.CommandLink2)
            {
                // The cancel link and closing the dialog both end here, before the selection is
                // touched.
                return Autodesk.Revit.UI.Result.Cancelled;
            }

            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.Title = AddinStrings.ExportBIMReviewCaption;
                saveFileDialog.FileName = uiDocument.Document.Title;
                // Cancelling here still ends the command after the selection was cleared for a
                // whole-model export.
                if (saveFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return Autodesk.Revit.UI.Result.Cancelled;
                }

                // PerformExport starts the export on a worker thread, so Succeeded only means it
                // was started, not that the file has been written.
                BIMReviewApplication.BIMReviewApp.PerformExport(uiApplication, uiDocument, saveFileDialog.FileName);
            }

            return Autodesk.Revit.UI.Result.Succeeded;
        }
    }
}
