/*
 * Runs the BIM project data import as a Revit external command. After the user picks the start
 * link, it points Revit at a shared parameter file next to the add-in and ensures a group of text
 * parameters exists there, bound to Project Information, for contract, server, database,
 * authentication, user and password. It reads connection settings from those parameters and opens
 * a dialog if they are incomplete. It then sets the static connection context, writes the settings
 * back without the password, records the project's unit formats and calls PerformDataImport. With
 * automatic transaction mode, Revit wraps each Execute call in one transaction.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Mechanical;
using AC.Shared.DatabaseAccess;
#endregion

namespace LorviVia.BIMReview.Revit2013Addin
{
    #region Status

    /// <summary>
    /// Implements the Revit add-in interface IExternalCommand
    /// </summary>
    [Transaction(TransactionMode.Automatic)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.NoCommandData)]
    public class ImportStatusCommand : IExternalCommand
    {
        /// <summary>
        /// Maps each shared parameter name to its GUID. GetOrCreateProjectParameters fills it and
        /// then reads it by caption constant. If an existing group lacks one of the six captions, a
        /// later lookup throws KeyNotFoundException, which Execute turns into Failed.
        /// </summary>
        private Dictionary<String, System.Guid> mProjectParametersGuidMap = new Dictionary<String, System.Guid>();
        /// <summary>
        /// Computed once from the add-in's folder, so every document uses the same parameter file.
        /// </summary>
        private static readonly string ParameterFilePath =
   System.IO.Path.Combine(Path.GetDirectoryName(BIMReviewApplication.AddInPath), "BIMProjectSharedParameters.txt");
        /// <summary>
        /// Returns false only when the user cancels the details dialog. In every other case it
        /// either returns true, with BIMProjectDatabaseAccess.mConnectionContext set, or throws.
        /// </summary>
        private bool GetOrCreateProjectParameters(UIDocument uiDocument)
        {
            // Creates an empty file on first use so OpenSharedParameterFile has a file to open;
            // the stream is closed at once so Revit can write to the file.
            if (!System.IO.File.Exists(ParameterFilePath))
            {
                FileStream fs = System.IO.File.Create(ParameterFilePath);
                fs.Close();
            }

            // This changes the shared parameter file setting for the whole Revit session, not just
            // this document.
            uiDocument.Application.Application.SharedParametersFilename = ParameterFilePath;
            DefinitionFile myDefinitionFile = uiDocument.Application.Application.OpenSharedParameterFile();

            DefinitionGroup myDefinitionGroup = myDefinitionFile.Groups[AddinStrings.BIMProjectCaption];

            // A new group gets six text definitions, and each GUID is recorded as it is created.
            // If the group already exists, it is used as it stands and its definitions' GUIDs are
            // read back instead.
            if (myDefinitionGroup == null)
            {
                myDefinitionGroup = myDefinitionFile.Groups.Create(AddinStrings.BIMProjectCaption);
                ExternalDefinition contractNameDefinition = myDefinitionGroup.Definitions.Create(AddinStrings.BIMProjectContractNameCaption, ParameterType.Text, true) as ExternalDefinition;
                mProjectParametersGuidMap[contractNameDefinition.Name] = contractNameDefinition.GUID;
                ExternalDefinition serverNameDefinition = myDefinitionGroup.Definitions.Create(AddinStrings.BIMProjectServerNameCaption, ParameterType.Text, true) as ExternalDefinition;
                mProjectParametersGuidMap[serverNameDefinition.Name] = serverNameDefinition.GUID;
                ExternalDefinition databaseNameDefinition = myDefinitionGroup.Definitions.Create(AddinStrings.BIMProjectDatabaseNameCaption, ParameterType.Text, true) as ExternalDefinition;
                mProjectParametersGuidMap[databaseNameDefinition.Name] = databaseNameDefinition.GUID;
                ExternalDefinition authenticationDefinition = myDefinitionGroup.Definitions.Create(AddinStrings.BIMProjectAuthenticationCaption, ParameterType.Text, true) as ExternalDefinition;
                mProjectParametersGuidMap[authenticationDefinition.Name] = authenticationDefinition.GUID;
                ExternalDefinition userIdDefinition = myDefinitionGroup.Definitions.Create(AddinStrings.BIMProjectUserIdCaption, ParameterType.Text, true) as ExternalDefinition;
                mProjectParametersGuidMap[userIdDefinition.Name] = userIdDefinition.GUID;
                ExternalDefinition passwordDefinition = myDefinitionGroup.Definitions.Create(AddinStrings.BIMProjectPasswordCaption, ParameterType.Text, true) as ExternalDefinition;
                mProjectParametersGuidMap[passwordDefinition.Name] = passwordDefinition.GUID;
            }
            else
            {
                foreach (Definition d in myDefinitionGroup.Definitions)
                {
                    ExternalDefinition myExDef = d as ExternalDefinition;
                    mProjectParametersGuidMap[myExDef.Name] = myExDef.GUID;
                }
            }

            // Bindings target only the Project Information category, so each document has one set
            // of these values, on its ProjectInfo element.
            CategorySet myCategories = uiDocument.Application.Application.Create.NewCategorySet();
            Category myCategory = uiDocument.Document.Settings.Categories[BuiltInCategory.OST_ProjectInformation];
            if (myCategory != null)
            {
                myCategories.Insert(myCategory);
            }

            if (myCategories.Size > 0)
            {
                InstanceBinding myBinding = uiDocument.Application.Application.Create.NewInstanceBinding(myCategories);
                foreach (Definition d in myDefinitionGroup.Definitions)
                {
                    // A parameter already bound in this document is rebound with ReInsert rather
                    // than inserted a second time.
                    if (uiDocument.Document.ParameterBindings.Contains(d))
                    {
                        uiDocument.Document.ParameterBindings.ReInsert(d, myBinding);
                    }
                    else
                    {
                        uiDocument.Document.ParameterBindings.Insert(d, myBinding);
                    }
                }

            }
            ProjectInfo projInfo = uiDocument.Document.ProjectInformation;
            // Parameters are looked up by GUID rather than by name, so only the definitions from
            // this shared group are matched.
            Parameter projectServerNameParameter = projInfo.get_Parameter(mProjectParametersGuidMap[AddinStrings.BIMProjectServerNameCaption]);
            Parameter projectDatabaseNameParameter = projInfo.get_Parameter(mProjectParametersGuidMap[AddinStrings.BIMProjectDatabaseNameCaption]);
            Parameter projectContractNameParameter = projInfo.get_Parameter(mProjectParametersGuidMap[AddinStrings.BIMProjectContractNameCaption]);
            Parameter projectAuthenticationParameter = projInfo.get_Parameter(mProjectParametersGuidMap[AddinStrings.BIMProjectAuthenticationCaption]);
            Parameter projectUserIdParameter = projInfo.get_Parameter(mProjectParametersGuidMap[AddinStrings.BIMProjectUserIdCaption]);
            Parameter projectPasswordParameter = projInfo.get_Parameter(mProjectParametersGuidMap[AddinStrings.BIMProjectPasswordCaption]);

            // A parameter with no value can give null here; string.IsNullOrEmpty below covers both
            // null and empty strings.
            String serverName = projectServerNameParameter.AsString();
            String databaseName = projectDatabaseNameParameter.AsString();
            String contractName = projectContractNameParameter.AsString();
            String authentication = projectAuthenticationParameter.AsString();
            String userId = projectUserIdParameter.AsString();
            String password = projectPasswordParameter.AsString();

            // A SQL Server password is not kept in the model, so it is asked for each time
            if (string.IsNullOrEmpty(serverName) || string.IsNullOrEmpty(databaseName) || string.IsNullOrEmpty(contractName) || string.IsNullOrEmpty(authentication) || (authentication != "Windows Authentication" && string.IsNullOrEmpty(password)))
            {
                // Take a project with server, database and contract set and authentication
                // "Windows Authentication": this dialog is skipped even if user ID and password
                // are empty. With any other authentication value and no stored password, the
                // dialog opens.
                using (BIMProjectDetailsForm dialog = new BIMProjectDetailsForm())
                {
                    dialog.ContractName = contractName;
                    dialog.ServerName = serverName;
                    dialog.DatabaseName = databaseName;
                    dialog.Authentication = authentication;
                    dialog.UserID = userId;
                    dialog.Password = password;

                    // The dialog's owner is the Revit main window when that handle maps to a
                    // WinForms Form; otherwise the cast gives null and ShowDialog gets no explicit
                    // owner.
                    Process thisProcess = Process.GetCurrentProcess();
                    IntPtr handle = thisProcess.MainWindowHandle;
                    System.Windows.Forms.Form thisForm = System.Windows.Forms.Control.FromHandle(handle) as System.Windows.Forms.Form;

                    DialogResult result = dialog.ShowDialog(thisForm);
                    if (result == DialogResult.OK)
                    {
                        // On OK, all six values are replaced by what the dialog returns, including
                        // the user ID, which was not checked before opening it.
                        contractName = dialog.ContractName;
                        serverName = dialog.ServerName;
                        databaseName = dialog.DatabaseName;
                        authentication = dialog.Authentication;
                        userId = dialog.UserID;
                        password = dialog.Password;
                        if (authentication == "Windows Authentication")
                        {
                            // The Windows form of the connection string is formatted with server
                            // and database only; the SQL Server form below also takes the user ID
                            // and password.
                            String connectionString = string.Format(BIMProjectDatabaseAccess.WindowsConnectionString, serverName, databaseName);
                             BIMProjectDatabaseAccess.mConnectionContext =
                                    new ConnectionContext(ConnectionContext.ConnectType.Windows, connectionString);
                        }
                        else
                        {
                            String connectionString = string.Format(BIMProjectDatabaseAccess.SQLConnectionString, serverName, databaseName, userId, password);
                             BIMProjectDatabaseAccess.mConnectionContext =
                                    new ConnectionContext(ConnectionContext.ConnectType.SQLServer, connectionString);
                        }
                    }
                    else
                    {
                        // Cancelling leaves the connection context as it was, and Execute then
                        // returns Cancelled, which rolls back the automatic transaction, including
                        // any bindings added above.
                        return false;
                    }
                }
            }
            else
            {
                // Same connection choice as the dialog path, using the stored values. Only the
                // exact text "Windows Authentication" selects Windows mode; any other value uses
                // SQL Server sign-in.
                if (authentication == "Windows Authentication")
                {
                    String connectionString = string.Format(BIMProjectDatabaseAccess.WindowsConnectionString, serverName, databaseName);
                    BIMProjectDatabaseAccess.mConnectionContext =
                           new ConnectionContext(ConnectionContext.ConnectType.Windows, connectionString);
                }
                else
                {
                    String connectionString = string.Format(BIMProjectDatabaseAccess.SQLConnectionString, serverName, databaseName, userId, password);
                    BIMProjectDatabaseAccess.mConnectionContext =
                           new ConnectionContext(ConnectionContext.ConnectType.SQLServer, connectionString);
                }
            }

            // Stored values are written back so the next run can skip the dialog; these writes
            // happen inside the command's automatic transaction.
            projectServerNameParameter.Set(serverName);
            projectDatabaseNameParameter.Set(databaseName);
            projectContractNameParameter.Set(contractName);
            projectAuthenticationParameter.Set(authentication);
            projectUserIdParameter.Set(userId);
            // The password stays out of the model, where anyone with the file could read it
            projectPasswordParameter.Set(string.Empty);

            return true;
        }

        /// <summary>
        /// Any dialog result other than the start link, including the cancel link or closing the
        /// dialog, ends with Succeeded and makes no changes.
        /// </summary>
        public Autodesk.Revit.UI.Result Execute(
          ExternalCommandData commandData,
          ref string message,
          ElementSet elements)
        {
            TaskDialog mainDialog = new TaskDialog(AddinStrings.BIMProjectCaption);
            mainDialog.MainIcon = TaskDialogIcon.TaskDialogIconNone;
            mainDialog.MainInstruction = AddinStrings.ImportBIMProjectDataCaption;

            mainDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, AddinStrings.StartImportCaption);
            mainDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, AddinStrings.CancelCaption);
            TaskDialogResult mainDialogResult = mainDialog.Show();

            try
            {
                if (mainDialogResult == TaskDialogResult.CommandLink1)
                {
                    UIApplication uiApplication = commandData.Application;


                    UIDocument uiDocument = uiApplication.ActiveUIDocument;
                    // With no active document there is nothing to import into, so the command
                    // stops as cancelled.
                    if (uiDocument == null) { return Result.Cancelled; }
                    uiDocument.Selection.Elements.Clear();

                    Document currentProjectDocument = uiDocument.Document;

                    // Must run before the import: it fills mProjectParametersGuidMap, whose
                    // contract-name GUID is passed below, and sets
                    // BIMProjectDatabaseAccess.mConnectionContext.
                    if (!GetOrCreateProjectParameters(uiDocument))
                    {
                        return Result.Cancelled;
                    }

                    Autodesk.Revit.DB.ProjectUnit projectUnits = currentProjectDocument.ProjectUnit;
                    // Format options for length, area and volume go into static properties on
                    // BIMReviewApplication, refreshed from the active document on each run.
                    BIMReviewApplication.ProjectLengthUnitType = projectUnits.get_FormatOptions(UnitType.UT_Length);
                    BIMReviewApplication.ProjectAreaUnitType = projectUnits.get_FormatOptions(UnitType.UT_Area);
                    BIMReviewApplication.ProjectVolumeUnitType = projectUnits.get_FormatOptions(UnitType.UT_Volume);

                    BIMReviewApplication.BIMReviewApp.PerformDataImport(uiApplication, uiDocument, ParameterFilePath,
                        mProjectParametersGuidMap[AddinStrings.BIMProjectContractNameCaption]);

                }
                return Result.Succeeded;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Result.Cancelled;
            }
            catch (System.Exception ex)
            {
                message = ex.Message;
                return Result.Failed;
            }
        }
    }

    #endregion
}
