/*
 * Adds a Revit ribbon panel with four command buttons and runs long export and import operations
 * without blocking Revit. PerformExport or PerformDataImport starts a worker-backed object,
 * attaches Idling and DocumentChanged handlers through the Subscribe methods, and shows a modeless
 * progress form. On each idle tick IdlingHandler forwards to the export or import handler, which
 * polls Processing inside a short transaction, updates the form and, once work ends or progress
 * reaches 99, detaches the handlers and closes the form. mExporter and mDataImporter also act as
 * the state that routes every handler, so setting them to null is what ends an operation.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace LorviVia.BIMReview.Revit2013Addin
{
    /// <summary>
    /// Revit creates one instance of this class, calls OnStartup when the add-in loads and
    /// OnShutdown when it exits; OnStartup stores the instance in BIMReviewApp so other code can
    /// reach PerformExport and PerformDataImport.
    /// </summary>
    [Transaction(TransactionMode.Automatic)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.NoCommandData)]

    // This is the main external application object.  Define your application's startup,
    // shutdown and ribbon tab creation here.
    public sealed class BIMReviewApplication : IExternalApplication
    {
        // Singleton
        internal static BIMReviewApplication BIMReviewApp = null;

        // Show BIMReview Exporter Progress Form
        private ProgressForm mProgressForm = null;

        // Manage Idling event
        private EventHandler<IdlingEventArgs> mIdlingEvent = null;

        // Manage DocumentChanged event
        private EventHandler<Autodesk.Revit.DB.Events.DocumentChangedEventArgs> mDocumentChangedEvent = null;

        // LorviVia BIMReview Revit Exporter object
        private BIMReviewExporter mExporter = null;

        // LorviVia BIMProject Revit Importer Object
        private BIMProjectDataImporter mDataImporter = null;

        // LorviVia BIMReview Revit AddinAssembly location
        public static readonly string AddInPath = typeof(BIMReviewApplication).Assembly.Location;

        // The BIMReviewAddin IMages folder
        private static readonly string ImagePath = Path.Combine(Path.GetDirectoryName(AddInPath), "Images");

        public static FormatOptions ProjectLengthUnitType;
        public static FormatOptions ProjectAreaUnitType;
        public static FormatOptions ProjectVolumeUnitType;

        /// <summary>
        /// Add Ribbon Panel with controls to run Export and Import of BIM Data
        /// </summary>
        /// <param name="application"></param>
        private void CreateRibbonPanel(UIControlledApplication application)
        {
            // Each of the four icons is built the same way: the BeginInit/EndInit pair wraps the
            // property settings, and DecodePixelHeight/Width make the image decode at 32 or 16
            // pixels.
            BitmapImage largeImageExport = new BitmapImage();
            largeImageExport.BeginInit();
            largeImageExport.DecodePixelHeight = 32;
            largeImageExport.DecodePixelWidth = 32;
            // The icon files are read from the Images folder next to the add-in assembly; a
            // failure while loading one is caught by OnStartup, which shows it and returns Failed.
            largeImageExport.UriSource = new Uri(Path.Combine(ImagePath, "REVITSTRUWALKEREXPORT32.ico"));
            largeImageExport.EndInit();

            BitmapImage smallImageExport = new BitmapImage();
            smallImageExport.BeginInit();
            smallImageExport.DecodePixelHeight = 16;
            smallImageExport.DecodePixelWidth = 16;
            smallImageExport.UriSource = new Uri(Path.Combine(ImagePath, "REVITSTRUWALKEREXPORT16.ico"));
            smallImageExport.EndInit();

            BitmapImage largeImageImport = new BitmapImage();
            largeImageImport.BeginInit();
            largeImageImport.DecodePixelHeight = 32;
            largeImageImport.DecodePixelWidth = 32;
            largeImageImport.UriSource = new Uri(Path.Combine(ImagePath, "STRUMISITEMSTATUS32.ico"));
            largeImageImport.EndInit();

            BitmapImage largeImageExportSettings = new BitmapImage();
            largeImageExportSettings.BeginInit();
            largeImageExportSettings.DecodePixelHeight = 32;
            largeImageExportSettings.DecodePixelWidth = 32;
            largeImageExportSettings.UriSource = new Uri(Path.Combine(ImagePath, "REVITEXPORTSETTINGS.ico"));
            largeImageExportSettings.EndInit();

            // No tab name is passed, so Revit places this panel on its Add-Ins tab.
            RibbonPanel ribbonPanel = application.CreateRibbonPanel("BIMProject");

            // The first argument is the button's internal name and must be unique in the panel;
            // the last is the full class name that Revit loads from AddInPath when the button is
            // clicked.
            PushButtonData pushButtonData1 = new PushButtonData("BIMReviewExport", AddinStrings.ExportBIMReviewButtonCaption, AddInPath, "LorviVia.BIMReview.Revit2013Addin.ExportCommand");
            // Revit calls LorviViaCommandAvailability.IsCommandAvailable to enable the button, so
            // it is greyed out unless a project document, not a family document, is active.
            pushButtonData1.AvailabilityClassName = typeof(LorviViaCommandAvailability).FullName;
            // AddItem returns the generic ribbon item, so it is cast to PushButton to set the
            // tooltip and images.
            PushButton pushButtonExport = ribbonPanel.AddItem(pushButtonData1) as PushButton;
            pushButtonExport.ToolTip = AddinStrings.ExportBIMReviewTooltipCaption;
            pushButtonExport.LargeImage = largeImageExport;
            pushButtonExport.Image = smallImageExport;

            // The settings button gets only a large image, so it has no small icon.
            PushButtonData pushButtonData2 = new PushButtonData("BIMReviewExportSettings", AddinStrings.ExportBIMReviewSettingsButtonCaption, AddInPath, "LorviVia.BIMReview.Revit2013Addin.ExportSettingsCommand");
            pushButtonData2.AvailabilityClassName = typeof(LorviViaCommandAvailability).FullName;
            PushButton pushButtonExportSettings = ribbonPanel.AddItem(pushButtonData2) as PushButton;
            pushButtonExportSettings.ToolTip = AddinStrings.ExportBIMReviewSettingsTooltipCaption;
            pushButtonExportSettings.LargeImage = largeImageExportSettings;

            // The status-tracking button and the data-import button below both use
            // largeImageImport.
            PushButtonData pushButtonData3 = new PushButtonData("BIMProjectTrackItem", AddinStrings.BIMProjectStatusButtonCaption, AddInPath, "LorviVia.BIMReview.Revit2013Addin.TrackItemCommand");
            pushButtonData3.AvailabilityClassName = typeof(LorviViaCommandAvailability).FullName;
            PushButton pushButtonTrackItem = ribbonPanel.AddItem(pushButtonData3) as PushButton;
            pushButtonTrackItem.ToolTip = AddinStrings.BIMProjectStatusTooltipCaption;
            pushButtonTrackItem.LargeImage = largeImageImport;

            PushButtonData pushButtonData4 = new PushButtonData("BIMProjectGetItemData", AddinStrings.ImportBIMProjectDataButtonCaption, AddInPath, "LorviVia.BIMReview.Revit2013Addin.ImportStatusCommand");
            pushButtonData4.AvailabilityClassName = typeof(LorviViaCommandAvailability).FullName;
            PushButton pushButtonGetItemData = ribbonPanel.AddItem(pushButtonData4) as PushButton;
            pushButtonGetItemData.ToolTip = AddinStrings.ImportBIMProjectDataTooltipCaption;
            pushButtonGetItemData.LargeImage = largeImageImport;
        }

        /// <summary>
        /// Implements the OnStartup event
        /// </summary>
        /// <param name="application"></param>
        /// <returns></returns>
        public Result OnStartup(UIControlledApplication application)
        {
            // Assigned before the try block, so the static instance is available even if building
            // the ribbon fails.
            BIMReviewApp = this;

            try
            {
                CreateRibbonPanel(application);
                // This handler is attached directly rather than through mIdlingEvent, so it stays
                // attached independently of the Subscribe/Unsubscribe pair and polls whichever
                // operation is active on every idle tick.
                application.Idling += Application_Idling;
                return Result.Succeeded;
            }
            catch(Exception ex)
            {
                // Any exception while building the ribbon is shown with its full stack trace, and
                // Failed tells Revit the add-in did not start.
                System.Windows.Forms.MessageBox.Show(ex.ToString(), AddinStrings.LorviViaAddinCaption);
                return Result.Failed;
            }
        }

        /// <summary>
        /// Implements the OnShutdown event
        /// </summary>
        /// <param name="application"></param>
        /// <returns></returns>
        public Result OnShutdown(UIControlledApplication application)
        {
            // Detaches the operation handlers if Revit exits while an export or import is still
            // running; both fields are null when no operation is active.
            if (mIdlingEvent != null)
            {
                application.Idling -= mIdlingEvent;
            }

            if(mDocumentChangedEvent != null)
            {
                application.ControlledApplication.DocumentChanged -= mDocumentChangedEvent;
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Start Exporting BIM Review model data to LorviVia BIMProject database
        /// </summary>
        /// <param name="uiApplication"></param>
        /// <param name="document"></param>
        /// <param name="fileName"></param>
        public void PerformExport(UIApplication uiApplication, UIDocument document, string fileName)
        {
            // Nothing happens without an active document; if StartExport returns false, no handler
            // is attached and no form is shown.
            if (uiApplication.ActiveUIDocument != null)
            {
                // Replaces any earlier exporter; the routing in IdlingHandler and
                // DocumentChangedHandler depends on this field being set.
                mExporter = new BIMReviewExporter(document);

                if (mExporter.StartExport(fileName))
                {
                    // Both Subscribe methods check their field first, so starting another
                    // operation while one is attached does not attach a handler twice.
                    SubscribeToIdling(uiApplication);
                    SubscribeToChanges(uiApplication);

                    // Show rather than ShowDialog keeps the form modeless, so Revit's message loop
                    // keeps running and keeps raising the Idling events that drive the export.
                    mProgressForm = new ProgressForm(AddinImages.BIMREVIEW, AddinStrings.BIMReviewProgressFormCaption);
                    mProgressForm.FormClosing += ProgressForm_FormClosing;
                    mProgressForm.Show();
                }
            }
        }

        /// <summary>
        /// Idling event handler when exporting BIM Review model data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void ExportIdlingHandler(object sender, IdlingEventArgs args)
        {
            // Stays false when there is no exporter or no active document, in which case this tick
            // does nothing.
            bool moreProcessing = false;

            if (mExporter != null)
            {
                UIApplication uiApplication = sender as UIApplication;

                if (uiApplication.ActiveUIDocument != null)
                {
                    // Each idle tick runs inside its own transaction on the active document, which
                    // is started and committed within this call.
                    using (Transaction transactionBIMReview = new Transaction(uiApplication.ActiveUIDocument.Document))
                    {
                        transactionBIMReview.Start("Temp BIMReview Export Transaction");

                        int progress = 0;
                        // Processing returns true while the export thread is alive, passing back
                        // its Progress; once the thread has ended it returns false and sets
                        // progress to -1.
                        moreProcessing = mExporter.Processing(ref progress);

                        mProgressForm.UpdateProgress(progress);

                        // The operation ends either when the worker has stopped or when the form
                        // reports 99 or more, whichever happens first.
                        if (!moreProcessing || mProgressForm.Progress >= 99)
                        {
                            // We're done, unsubscribe and close the form...
                            UnsubscribeFromIdling(uiApplication);
                            UnsubscribeFromChanges(uiApplication);

                            // Setting the field to null before closing the form means
                            // ProgressForm_FormClosing finds no exporter and skips StopExport.
                            mExporter = null;

                            mProgressForm.Close();
                        }

                        // The transaction is committed on every tick, including the last one.
                        transactionBIMReview.Commit();
                    }

                    // Asks Revit to raise Idling again promptly even without user input, so
                    // polling continues while the export is running.
                    args.SetRaiseWithoutDelay();
                }
            }
        }

        /// <summary>
        /// Document changed event handler when exporting BIM Review model data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void ExportDocumentChangedHandler(object sender, Autodesk.Revit.DB.Events.DocumentChangedEventArgs args)
        {
            // If a document has changes, cancel the export and close the form...
            if ((args.GetAddedElementIds().Count > 0) || (args.GetDeletedElementIds().Count > 0) || (args.GetModifiedElementIds().Count > 0))
            {
                // StopExport stops the worker thread and waits for it to end.
                mExporter.StopExport();
                // Setting the field to null stops IdlingHandler from routing further ticks to the
                // export.
                mExporter = null;

                mProgressForm.Close();

                UnsubscribeFromIdling(sender as UIApplication);
                UnsubscribeFromChanges(sender as UIApplication);
            }
        }

        /// <summary>
        /// Start Importing Markup WIP Data from BIMProject Database
        /// </summary>
        /// <param name="uiApplication"></param>
        /// <param name="document"></param>
        /// <param name="parameterFilePath"></param>
        /// <param name="contractParameterGuid"></param>
        public void PerformDataImport(UIApplication uiApplication, UIDocument document, string parameterFilePath, Guid contractParameterGuid)
        {
            // Same structure as PerformExport: nothing happens without an active document or when
            // StartImport returns false.
            if (uiApplication.ActiveUIDocument != null)
            {
                mDataImporter = new BIMProjectDataImporter(document);

                if (mDataImporter.StartImport(parameterFilePath, contractParameterGuid))
                {
                    SubscribeToIdling(uiApplication);
                    SubscribeToChanges(uiApplication);

                    // The import uses its own image and caption but the same form field and
                    // closing handler as the export.
                    mProgressForm = new ProgressForm(AddinImages.BIMPROJECT, AddinStrings.BIMProjectProgressFormCaption);
                    mProgressForm.FormClosing += ProgressForm_FormClosing;
                    mProgressForm.Show();
                }
            }
        }

        /// <summary>
        /// Idle event handler when Importing Markup WIP Data from BIMProject Database
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void DataImportIdlingHandler(object sender, IdlingEventArgs args)
        {
            bool moreProcessing = false;

            if (mDataImporter != null)
            {
                UIApplication uiApplication = sender as UIApplication;

                if (uiApplication.ActiveUIDocument != null)
                {
                    using (Transaction transactionBIMReview = new Transaction(uiApplication.ActiveUIDocument.Document))
                    {
                        transactionBIMReview.Start("Temp BIMProject Data Import Transaction");

                        int progress = 0;
                        // Processing reports whether more import work remains and passes back the
                        // progress value that is forwarded to the form.
                        moreProcessing = mDataImporter.Processing(ref progress);

                        mProgressForm.UpdateProgress(progress);

                        // As in the export, the import ends when processing stops or when the form
                        // reaches 99.
                        if (!moreProcessing || mProgressForm.Progress >= 99)
                        {
                            // We're done, unsubscribe and close the form...
                            UnsubscribeFromIdling(uiApplication);
                            UnsubscribeFromChanges(uiApplication);

                            // Setting this to null sends later idle ticks to the fallback branch
                            // of IdlingHandler, which detaches everything.
                            mDataImporter = null;

                            mProgressForm.Close();
                        }

                        transactionBIMReview.Commit();
                    }

                    // Keeps the Idling event firing without delay while the import is running.
                    args.SetRaiseWithoutDelay();
                }
            }
        }

        public void DataImportDocumentChangedHandler(object sender, Autodesk.Revit.DB.Events.DocumentChangedEventArgs args)
        {
            if ((args.GetAddedElementIds().Count > 0) || (args.GetDeletedElementIds().Count > 0))
            {
            }
        }

        /// <summary>
        /// PrgressForm closed event handler to clean up.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProgressForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel the exporter if it's still running...
            if(mExporter != null)
            {
                // StopExport stops the export thread and waits for it to end.
                mExporter.StopExport();
                mExporter = null;
            }

            // Unsubscribe from all events...
            if (sender != null)
            {
                UnsubscribeFromIdling(sender as UIApplication);
                UnsubscribeFromChanges(sender as UIApplication);
            }
        }

        private void SubscribeToIdling(UIApplication uiApplication)
        {
            if (mIdlingEvent == null)
            {
                // The delegate is stored so the same instance can later be detached; a new
                // delegate built from the same method is not needed for removal, but this field
                // doubles as the subscribed flag.
                mIdlingEvent = new EventHandler<IdlingEventArgs>(IdlingHandler);
                uiApplication.Idling += mIdlingEvent;
            }
        }

        private void UnsubscribeFromIdling(UIApplication uiApplication)
        {
            // A null application leaves the handler attached and the field set, so a later call
            // with a real UIApplication can still detach it.
            if ((mIdlingEvent != null) && (uiApplication != null))
            {
                uiApplication.Idling -= mIdlingEvent;
                mIdlingEvent = null;
            }
        }

        private void SubscribeToChanges(UIApplication uiApplication)
        {
            if(mDocumentChangedEvent == null)
            {
                // The handler goes on the application-wide DocumentChanged event, so changes to
                // any open document reach it, not just the exported one.
                mDocumentChangedEvent = new EventHandler<Autodesk.Revit.DB.Events.DocumentChangedEventArgs>(DocumentChangedHandler);
                uiApplication.Application.DocumentChanged += mDocumentChangedEvent;
            }
        }

        private void UnsubscribeFromChanges(UIApplication uiApplication)
        {
            // Clearing the field after detaching allows SubscribeToChanges to attach again for the
            // next operation.
            if ((mDocumentChangedEvent != null) && (uiApplication != null))
            {
                uiApplication.Application.DocumentChanged -= mDocumentChangedEvent;
                mDocumentChangedEvent = null;
            }
        }

        /// <summary>
        /// Idle event handler - calls specific process idle event handlers
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void IdlingHandler(object sender, IdlingEventArgs args)
        {
            // Beging exporting complete model items
            if (mExporter != null)
            {
                // The exporter is checked first, so if both fields were set only the export would
                // advance.
                ExportIdlingHandler(sender, args);
                return;
            }

            // Beginning importing status tracking items
            if (mDataImporter != null)
            {
                DataImportIdlingHandler(sender, args);
                return;
            }

            // Reached only when neither operation is active: the handlers detach themselves and
            // the form is closed.
            UnsubscribeFromIdling(sender as UIApplication);
            UnsubscribeFromChanges(sender as UIApplication);

            // No processing, close down operations...
            mProgressForm.Close();
        }

        /// <summary>
        /// Document changed event handler - call specific operation document changed event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void DocumentChangedHandler(object sender, Autodesk.Revit.DB.Events.DocumentChangedEventArgs args)
        {
            // Exporting markup model items
            if(mExporter != null)
            {
                // Document changes during an export go to the cancel logic; during an import they
                // go to the import handler.
                ExportDocumentChangedHandler(sender, args);
                return;
            }

            // Importing tracking status items for markup model
            if (mDataImporter != null)
            {
                DataImportDocumentChangedHandler(sender, args);
                return;
            }

            // With no active operation, a stray event simply detaches both handlers.
            UnsubscribeFromIdling(sender as UIApplication);
            UnsubscribeFromChanges(sender as UIApplication);
        }

        /// <summary>
        /// Application idle event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Application_Idling(object sender, IdlingEventArgs e)
        {
            // progress stays 0 and moreProcessing stays false when neither operation is active,
            // which makes the close condition below true.
            int progress = 0;

            bool moreProcessing = false;

            // This polling order checks the importer before the exporter, the reverse of
            // IdlingHandler's routing.
            if (mDataImporter != null)
            {
                moreProcessing = mDataImporter.Processing(ref progress);
            }
            else if (mExporter != null)
            {
                moreProcessing = mExporter.Processing(ref progress);
            }

            if (mProgressForm != null)
            {
                // Closes the form when the worker is done, when the form has reached 99, or when
                // no operation is set; for example, once the export handler has set mExporter to
                // null, the third test is true.
                if ((!moreProcessing) || (mProgressForm.Progress >= 99) || ((mExporter == null) && (mDataImporter == null)))
                {
                    mProgressForm.Close();
                }
            }
        }
    }
}
