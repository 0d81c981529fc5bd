/*
 * Reads database connection settings stored as shared project parameters on the Revit project
 * information element, builds a static SQL Server connection context from them, then lets the user
 * pick a model element and opens a modal form for it. TrackItemCommand.Execute first calls
 * GetOrCreateProjectParameters. That method makes sure a shared parameter file holds a group of
 * six text definitions, binds them to the project information category, reads their values, and
 * prompts with a dialog when a required value is missing. It then assigns
 * BIMProjectDatabaseAccess.mConnectionContext. The static query methods in
 * BIMProjectDatabaseAccess throw while that shared field is null, so a connection must be set up,
 * as the command does, before they are called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Diagnostics;
using System.IO;
using AC.Shared.DatabaseAccess;
using System.Data;
using System.Data.SqlClient;

namespace LorviVia.BIMReview.Revit2013Addin
{
	/// <summary>
	/// Wraps two stored procedure calls over the shared static connection context and holds the
	/// connection string templates that TrackItemCommand fills in.
	/// </summary>
	public class BIMProjectDatabaseAccess
	{
		/// <summary>
		/// Names of the stored procedures the two query methods call; each method throws before
		/// touching the connection if its name is null or empty.
		/// </summary>
		private static readonly string StoredProcGetItemMarkStatus = "p_revit_getMark";
		private static readonly string StoredProcGetItemMarkBatchStatus = "p_revit_getMarkBatch";

		/// <summary>
		/// Composite format templates with {0} as server and {1} as database, plus {2} user ID and
		/// {3} password for the SQL login form; they are filled with string.Format in
		/// TrackItemCommand.
		/// </summary>
		public static readonly string WindowsConnectionString = "Server={0};Database={1};Trusted_Connection=True;";
		public static readonly string SQLConnectionString = "Server={0};Database={1};User ID={2};Password={3};Trusted_Connection=False;";

		/// <summary>
		/// Shared by all calls and null until TrackItemCommand.GetOrCreateProjectParameters sets
		/// it; each run of that method that gets past the dialog replaces it with a new context.
		/// </summary>
		public static ConnectionContext mConnectionContext = null;

		/// <summary>
		/// Runs the single-mark procedure with the contract name and eleven element values read
		/// from the map, and returns a DataSet with named, related tables. The map must hold every
		/// key read below, from Category through OverallWidth; a missing key makes the dictionary
		/// indexer throw KeyNotFoundException before the procedure runs.
		/// </summary>
		public static DataSet GetSingleMarkStatusDataSet(Dictionary<string, object> elementParameterMap, string contractName)
		{
			if (String.IsNullOrEmpty(StoredProcGetItemMarkStatus))
			{
				throw new Exception(AddinStrings.GetMarkStatusSPNotFoundError);
			}
			if (mConnectionContext != null)
			{
				DataSet result = null;

				using (var sql = new SQL(mConnectionContext, CommandType.StoredProcedure, StoredProcGetItemMarkStatus))
				{
					// Declared as NVarChar(50), while the element values below use 255; SqlClient
					// sends at most the declared size of a longer string.
					var contractNameParameter = new SqlParameter("@ContractName", SqlDbType.NVarChar, 50);
					contractNameParameter.Direction = ParameterDirection.Input;
					contractNameParameter.Value = contractName;

					sql.Add(contractNameParameter);

					var categoryParameter = new SqlParameter("@Category", SqlDbType.NVarChar, 255);
					categoryParameter.Direction = ParameterDirection.Input;
					categoryParameter.Value = elementParameterMap["Category"];

					sql.Add(categoryParameter);

					var familyParameter = new SqlParameter("@Family", SqlDbType.NVarChar, 255);
					familyParameter.Direction = ParameterDirection.Input;
					familyParameter.Value = elementParameterMap["Family"];

					sql.Add(familyParameter);

					var lengthParameter = new SqlParameter("@Length", SqlDbType.NVarChar, 255);
					lengthParameter.Direction = ParameterDirection.Input;
					lengthParameter.Value = elementParameterMap["Length"];

					sql.Add(lengthParameter);

					var widthParameter = new SqlParameter("@Width", SqlDbType.NVarChar, 255);
					widthParameter.Direction = ParameterDirection.Input;
					widthParameter.Value = elementParameterMap["Width"];

					sql.Add(widthParameter);

					var heightParameter = new SqlParameter("@Height", SqlDbType.NVarChar, 255);
					heightParameter.Direction = ParameterDirection.Input;
					heightParameter.Value = elementParameterMap["Height"];

					sql.Add(heightParameter);

					var areaParameter = new SqlParameter("@Area", SqlDbType.NVarChar, 255);
					areaParameter.Direction = ParameterDirection.Input;
					areaParameter.Value = elementParameterMap["Area"];

					sql.Add(areaParameter);

					var volumeParameter = new SqlParameter("@Volume", SqlDbType.NVarChar, 255);
					volumeParameter.Direction = ParameterDirection.Input;
					volumeParameter.Value = elementParameterMap["Volume"];

					sql.Add(volumeParameter);

					var perimeterParameter = new SqlParameter("@Perimeter", SqlDbType.NVarChar, 255);
					perimeterParameter.Direction = ParameterDirection.Input;
					perimeterParameter.Value = elementParameterMap["Perimeter"];

					sql.Add(perimeterParameter);

					var sizeParameter = new SqlParameter("@Size", SqlDbType.NVarChar, 255);
					sizeParameter.Direction = ParameterDirection.Input;
					sizeParameter.Value = elementParameterMap["Size"];

					sql.Add(sizeParameter);

					var overallHeightParameter = new SqlParameter("@OverallHeight", SqlDbType.NVarChar, 255);
					overallHeightParameter.Direction = ParameterDirection.Input;
					overallHeightParameter.Value = elementParameterMap["OverallHeight"];

					sql.Add(overallHeightParameter);
					
					var overallWidthParameter = new SqlParameter("@OverallWidth", SqlDbType.NVarChar, 255);
					overallWidthParameter.Direction = ParameterDirection.Input;
					overallWidthParameter.Value = elementParameterMap["OverallWidth"];

					sql.Add(overallWidthParameter);

					// The as cast yields null if Execute returns anything other than a DataSet,
					// and the table naming below is then skipped.
					result = sql.Execute(SQL.ResultType.Dataset) as DataSet;
				}

				// Expects at least five result sets in a fixed order: mark, phase, lot, item,
				// purchase order; with fewer, the table index throws.
				if (result != null)
				{
					result.Tables[0].TableName = "Mark";
					result.Tables[1].TableName = "MarkPhase";
					result.Tables[2].TableName = "MarkPhaseLot";
					result.Tables[3].TableName = "MarkPhaseLotItem";
					result.Tables[4].TableName = "MarkPhaseLotItemPurchaseOrder";

					// Each relation links a parent key to the child column of the same name,
					// forming the chain Mark, MarkPhase, MarkPhaseLot, MarkPhaseLotItem,
					// MarkPhaseLotItemPurchaseOrder, so callers can walk child rows by relation
					// name. The false argument creates no constraints, so child rows without a
					// matching parent do not throw.
					result.Relations.Add("MarkPhase", result.Tables[0].Columns["MarkID"], result.Tables[1].Columns["MarkID"], false);
					result.Relations.Add("MarkPhaseLot", result.Tables[1].Columns["ContractMarkPhaseID"], result.Tables[2].Columns["ContractMarkPhaseID"], false);
					result.Relations.Add("MarkPhaseLotItem", result.Tables[2].Columns["ContractMarkPhaseLotID"], result.Tables[3].Columns["ContractMarkPhaseLotID"], false);
					result.Relations.Add("MarkPhaseLotItemPurchaseOrder", result.Tables[3].Columns["ContractMarkPhaseLotItemID"], result.Tables[4].Columns["ContractMarkPhaseLotItemID"], false);
				}

				return result;
			}
			else
			{
				throw new Exception(AddinStrings.NoConnectionContextError);
			}
		}
		/// <summary>
		/// Runs the batch procedure with the contract name and a caller-built XML string passed
		/// through unchanged, and returns the first result as a DataTable, or null if Execute's
		/// result is not one.
		/// </summary>
		public static DataTable GetBatchMarkStatusDataSet(string contractName, string xmlParameters)
		{
			if (String.IsNullOrEmpty(StoredProcGetItemMarkBatchStatus))
			{
				throw new Exception(AddinStrings.GetMarkStatusSPNotFoundError);
			}
			if (mConnectionContext != null)
			{
				DataTable result = null;

				using (var sql = new SQL(mConnectionContext, CommandType.StoredProcedure, StoredProcGetItemMarkBatchStatus))
				{
					var contractNameParameter = new SqlParameter("@ContractName", SqlDbType.NVarChar, 50);
					contractNameParameter.Direction = ParameterDirection.Input;
					contractNameParameter.Value = contractName;

					sql.Add(contractNameParameter);

					// No size is given, so SqlClient takes the size from the string value, and the
					// XML text can be any length.
					var xmlParameter = new SqlParameter("@XML", SqlDbType.NVarChar);
					xmlParameter.Direction = ParameterDirection.Input;
					xmlParameter.Value = xmlParameters;

					sql.Add(xmlParameter);

					result = sql.Execute(SQL.ResultType.Table) as DataTable;
				}

				return result;
			}
			else
			{
				throw new Exception(AddinStrings.NoConnectionContextError);
			}
		}
	}

	/// <summary>
	/// A Revit external command that connects to the project database and opens a form for one
	/// picked element. With TransactionMode.Automatic, Revit wraps Execute in a transaction, which
	/// is what allows the binding and parameter Set calls below; Revit commits it on Succeeded and
	/// rolls it back on Cancelled or Failed.
	/// </summary>
	[Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Automatic)]
	[Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
	[Autodesk.Revit.Attributes.Journaling(Autodesk.Revit.Attributes.JournalingMode.NoCommandData)]
	public class TrackItemCommand : Autodesk.Revit.UI.IExternalCommand
	{
		/// <summary>
		/// Assigned at the start of each Execute; GetOrCreateProjectParameters reads it, so that
		/// method must not run before the assignment.
		/// </summary>
		private Autodesk.Revit.UI.UIDocument mRevitDocument;
		/// <summary>
		/// Maps each definition name in the BIM Project group to its shared parameter GUID; the
		/// later lookups by caption throw KeyNotFoundException if the group has no definition with
		/// that name.
		/// </summary>
		private Dictionary<string, Guid> mProjectParametersGuidMap = new Dictionary<string, Guid>();
		/// <summary>
		/// Shared parameter file next to the add-in assembly; an empty one is created there on
		/// first use.
		/// </summary>
		private static readonly string ParameterFilePath = Path.Combine(Path.GetDirectoryName(BIMReviewApplication.AddInPath), "BIMProjectSharedParameters.txt");

		/// <summary>
		/// Returns false only when the user cancels the details dialog, and true once a connection
		/// context is built and the values are written back to the model.
		/// </summary>
		private bool GetOrCreateProjectParameters()
		{
			if (!File.Exists(ParameterFilePath))
			{
				// Created empty so that OpenSharedParameterFile has a file to open; the group and
				// its definitions are added further down.
				var fileStream = File.Create(ParameterFilePath);
				fileStream.Close();
			}

			// This setting applies to the whole Revit session, so it replaces any shared parameter
			// file the user had set.
			mRevitDocument.Application.Application.SharedParametersFilename = ParameterFilePath;
			var definitionFile = mRevitDocument.Application.Application.OpenSharedParameterFile();
			
			//check if definition file contains group named BIM Project
			var definitionGroup = definitionFile.Groups[AddinStrings.BIMProjectCaption];
			if (definitionGroup == null)
			{
				//create and add group together with its definition
				definitionGroup = definitionFile.Groups.Create(AddinStrings.BIMProjectCaption);
				// Creates six visible text definitions named by the captions, which is why the
				// GUID map can be read by caption later.
				var contractNameDefinition = definitionGroup.Definitions.Create(AddinStrings.BIMProjectContractNameCaption, ParameterType.Text, true) as ExternalDefinition;
				mProjectParametersGuidMap[contractNameDefinition.Name] = contractNameDefinition.GUID;
				var serverNameDefinition = definitionGroup.Definitions.Create(AddinStrings.BIMProjectServerNameCaption, ParameterType.Text, true) as ExternalDefinition;
				mProjectParametersGuidMap[serverNameDefinition.Name] = serverNameDefinition.GUID;
				var databaseNameDefinition = definitionGroup.Definitions.Create(AddinStrings.BIMProjectDatabaseNameCaption, ParameterType.Text, true) as ExternalDefinition;
				mProjectParametersGuidMap[databaseNameDefinition.Name] = databaseNameDefinition.GUID;
				var authenticationDefinition = definitionGroup.Definitions.Create(AddinStrings.BIMProjectAuthenticationCaption, ParameterType.Text, true) as ExternalDefinition;
				mProjectParametersGuidMap[authenticationDefinition.Name] = authenticationDefinition.GUID;
				var userIDDefinition = definitionGroup.Definitions.Create(AddinStrings.BIMProjectUserIdCaption, ParameterType.Text, true) as ExternalDefinition;
				mProjectParametersGuidMap[userIDDefinition.Name] = userIDDefinition.GUID;
				var passwordDefinition = definitionGroup.Definitions.Create(AddinStrings.BIMProjectPasswordCaption, ParameterType.Text, true) as ExternalDefinition;
				mProjectParametersGuidMap[passwordDefinition.Name] = passwordDefinition.GUID;
			}
			else
			{
				// For an existing group this only reads the GUIDs and adds no missing definitions,
				// so a caption absent from the group fails at the lookups below.
				foreach (var d in definitionGroup.Definitions)
				{
					var def = d as ExternalDefinition;
					mProjectParametersGuidMap[def.Name] = def.GUID;
				}
			}

			var categorySet = mRevitDocument.Application.Application.Create.NewCategorySet();

			//insert project info category to the category set that needs to be bound
			var projectInformationCategory = mRevitDocument.Document.Settings.Categories[BuiltInCategory.OST_ProjectInformation];
			// Only the project information category is bound, so the parameters appear on the
			// single project information element.
			if (projectInformationCategory != null)
			{
				categorySet.Insert(projectInformationCategory);
			}

			//if category set contains some target categories, insert all the parameters from BIM Project group into the document
			if (categorySet.Size > 0)
			{
				//create project instance binding
				var projectInstanceBinding = mRevitDocument.Application.Application.Create.NewInstanceBinding(categorySet);

				//iterate through all the definition in BIM project group and insert it into document if it is not yet there
				foreach (Definition d in definitionGroup.Definitions)
				{
					// Insert does not update an existing binding, so a definition that is already
					// bound is rebound with ReInsert.
					if (mRevitDocument.Document.ParameterBindings.Contains(d))
					{
						mRevitDocument.Document.ParameterBindings.ReInsert(d, projectInstanceBinding);
					}
					else
					{
						mRevitDocument.Document.ParameterBindings.Insert(d, projectInstanceBinding);
					}
				}
			}

			//get single instance of project info element
			var projectInformation = mRevitDocument.Document.ProjectInformation;

			//get instances of project info element parameters
			var serverNameParameter = projectInformation.get_Parameter(mProjectParametersGuidMap[AddinStrings.BIMProjectServerNameCaption]);
			// These lookups depend on the bindings made above, which give the project information
			// element these parameters.
			var databaseNameParameter = projectInformation.get_Parameter(mProjectParametersGuidMap[AddinStrings.BIMProjectDatabaseNameCaption]);
			var contractNameParameter = projectInformation.get_Parameter(mProjectParametersGuidMap[AddinStrings.BIMProjectContractNameCaption]);
			var authenticationParameter = projectInformation.get_Parameter(mProjectParametersGuidMap[AddinStrings.BIMProjectAuthenticationCaption]);
			var userIDParameter = projectInformation.get_Parameter(mProjectParametersGuidMap[AddinStrings.BIMProjectUserIdCaption]);
			var passwordParameter = projectInformation.get_Parameter(mProjectParametersGuidMap[AddinStrings.BIMProjectPasswordCaption]);

			//get the database parameter values
			var serverName = serverNameParameter.AsString();
			var databaseName = databaseNameParameter.AsString();
			var contractName = contractNameParameter.AsString();
			var authentication = authenticationParameter.AsString();
			var userID = userIDParameter.AsString();
			var password = passwordParameter.AsString();

			//if any is missing, prompt the dialog to user to fill in the values; a SQL Server password is not kept in the model, so it is asked for each time
			if (string.IsNullOrEmpty(serverName) || string.IsNullOrEmpty(databaseName) || string.IsNullOrEmpty(contractName) || string.IsNullOrEmpty(authentication) || (authentication != "Windows Authentication" && string.IsNullOrEmpty(password)))
			{
				// Example: server, database and contract are stored, authentication is any value
				// other than "Windows Authentication", and the password is blank because it is
				// always stored blank below. The dialog then opens on every run, prefilled with
				// the saved values. With Windows Authentication and the other four values stored,
				// it is skipped.
				using (var form = new BIMProjectDetailsForm())
				{
					//initialize form control with value
					form.ContractName = contractName;
					form.ServerName = serverName;
					form.DatabaseName = databaseName;
					form.Authentication = authentication;
					form.UserID = userID;
					form.Password = password;

					//show as modal form
					var process = System.Diagnostics.Process.GetCurrentProcess();
					// Uses Revit's main window as the dialog owner; the as cast yields null when
					// that handle is not a WinForms control, and ShowDialog then runs without an
					// explicit owner.
					var handle = process.MainWindowHandle;
					var owner = Control.FromHandle(handle) as Form;
					if (form.ShowDialog(owner) == DialogResult.OK)
					{
						//if ok, get form result
						contractName = form.ContractName;
						serverName = form.ServerName;
						databaseName = form.DatabaseName;
						authentication = form.Authentication;
						userID = form.UserID;
						password = form.Password;

						//and create database connection based on authentication and assign to static connection context
						if (authentication == "Windows Authentication")
						{
							// Example: server "srv" and database "db" give
							// "Server=srv;Database=db;Trusted_Connection=True;"; the user ID and
							// password are not used here.
							string windowsConnectionString = string.Format(BIMProjectDatabaseAccess.WindowsConnectionString, serverName, databaseName);
							BIMProjectDatabaseAccess.mConnectionContext = new ConnectionContext(ConnectionContext.ConnectType.Windows, windowsConnectionString);
						}
						else
						{
							// Any authentication text other than the exact "Windows
							// Authentication" takes this SQL login path.
							string sqlConnectionString = string.Format(BIMProjectDatabaseAccess.SQLConnectionString, serverName, databaseName, userID, password);
							BIMProjectDatabaseAccess.mConnectionContext = new ConnectionContext(ConnectionContext.ConnectType.SQLServer, sqlConnectionString);
						}
					}
					else
					{
						//if result is Cancel, roll back all changes made and exit
						return false;
					}
				}
			}
			else
			{
				//if all values are available, create database connection based on authentication and assign to static connection context
				if (authentication == "Windows Authentication")
				{
					// Same connection building as the dialog branch, using the stored values
					// directly.
					string windowsConnectionString = string.Format(BIMProjectDatabaseAccess.WindowsConnectionString, serverName, databaseName);
					BIMProjectDatabaseAccess.mConnectionContext = new ConnectionContext(ConnectionContext.ConnectType.Windows, windowsConnectionString);
				}
				else
				{
					string sqlConnectionString = string.Format(BIMProjectDatabaseAccess.SQLConnectionString, serverName, databaseName, userID, password);
					BIMProjectDatabaseAccess.mConnectionContext = new ConnectionContext(ConnectionContext.ConnectType.SQLServer, sqlConnectionString);
				}
			}

			//store the confirmed parameter values into parameter instances, except the password, which would be readable in the shared model
			serverNameParameter.Set(serverName);
			// Runs on both paths, so values typed into the dialog persist in the model for later
			// runs; a cancelled dialog returns before reaching here.
			databaseNameParameter.Set(databaseName);
			contractNameParameter.Set(contractName);
			authenticationParameter.Set(authentication);
			userIDParameter.Set(userID);
			passwordParameter.Set(string.Empty);

			return true;
		}

		/// <summary>
		/// The order matters: parameters and connection come first, then the unit formats, then the
		/// pick. A cancelled dialog or pick returns Cancelled, and any other exception becomes
		/// Failed with its message passed back to Revit.
		/// </summary>
		public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
		{
			try
			{
				//assigned context document
				mRevitDocument = commandData.Application.ActiveUIDocument;

				//create or try to get project parameters used by BIM Review
				if (!GetOrCreateProjectParameters())
				{
					return Result.Cancelled;
				}

				//get project length unit
				var projectUnit = mRevitDocument.Document.ProjectUnit;

				// Written to static members of BIMReviewApplication, so they keep the units of the
				// document from the most recent run.
				BIMReviewApplication.ProjectLengthUnitType = projectUnit.get_FormatOptions(UnitType.UT_Length);
				BIMReviewApplication.ProjectAreaUnitType = projectUnit.get_FormatOptions(UnitType.UT_Area);
				BIMReviewApplication.ProjectVolumeUnitType = projectUnit.get_FormatOptions(UnitType.UT_Volume);

				//clear selection
				mRevitDocument.Selection.Elements.Clear();

				//get selection from user
				var reference = mRevitDocument.Selection.PickObject(global::Autodesk.Revit.UI.Selection.ObjectType.Element);

				//since the selection may be from another module or linked modal, get the element document using GetElement of Document class
				var element = mRevitDocument.Document.GetElement(reference.ElementId);

				//get the contract name parameter GUID to filter out parameters to display
				Guid guid = mProjectParametersGuidMap[AddinStrings.BIMProjectContractNameCaption];
				
				using (BIMProjectTrackItemForm trackItemForm = new BIMProjectTrackItemForm(mRevitDocument.Document, element, guid))
				{
					var process = System.Diagnostics.Process.GetCurrentProcess();
					var handle = process.MainWindowHandle;
					var owner = Control.FromHandle(handle) as Form;
					// The dialog result is ignored; Succeeded is returned however the form closes,
					// so Revit commits the parameter changes made earlier.
					trackItemForm.ShowDialog(owner);
				}

				return Result.Succeeded;
			}
			catch (Autodesk.Revit.Exceptions.OperationCanceledException)
			{
				// PickObject raises this when the user cancels the pick; returning Cancelled rolls
				// back the bindings and values set earlier in this run.
				return Result.Cancelled;
			}
			catch (Exception ex)
			{
				// Revit shows this message to the user when Failed is returned, and the
				// transaction is rolled back.
				message = ex.Message;
				return Result.Failed;
			}
		}
	}
}
