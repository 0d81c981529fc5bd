/*
 * Imports tracking and procurement status from a background worker into the shared parameters of
 * elements in the active Revit document. StartImport points Revit at a shared parameter file,
 * makes sure a group of text shared parameters exists and is bound to a fixed set of model
 * categories, reads the contract name from project information, and snapshots the document's
 * elements. The caller then calls Processing repeatedly: the first call starts the worker, and
 * each call copies any rows the worker has buffered into the matching elements' parameters.
 * StopImport waits for the worker to end and drops it. StartImport must come first, because
 * Processing uses the agent and element list it sets up.
 */
namespace LorviVia.BIMReview.Revit2013Addin
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;

    internal sealed class BIMProjectDataImporter
    {
        private DataImporterThreadAgent mThreadAgent;
        private UIDocument mRevitDocument;
        private IList<Autodesk.Revit.DB.Element> mElementList;
        private string mParameterFilePath;
        private string mContractName;
        /// <summary>
        /// Maps each definition name to its GUID. GetOrCreateSharedParameters fills it, and
        /// AssignElementStatus reads it with literal English names, so the definition names in the
        /// file must match those keys exactly.
        /// </summary>
        private Dictionary<string, Guid> mSharedParametersGuidMap = new Dictionary<string, Guid>();
        /// <summary>
        /// Buffer shared between this class and the worker thread. It is passed to the agent in
        /// Start, and Processing drains its rows on the calling thread.
        /// </summary>
        private DataImportResults mImportedData = new DataImportResults();

        /// <summary>
        /// Hide default constructor of this class.
        /// </summary>
        private BIMProjectDataImporter()
        {
        }

        /// <summary>
        /// Constructor for passing the active Revit document to the data importer.
        /// </summary>
        /// <param name="document">The active Revit document.</param>
        public BIMProjectDataImporter (UIDocument document)
        {
            this.mRevitDocument = document;
        }

        /// <summary>
        /// To start data import.
        /// </summary>
        /// <returns>True if data import can be carry out. False if errors occur.</returns>
        public bool StartImport(string parameterFilePath, Guid contractParameterGuid)
        {
            // Only creates the agent here; its thread is not started until the first Processing
            // call. Because the agent was just created, the returned value is true unless an
            // earlier step throws.
            this.mThreadAgent = new DataImporterThreadAgent();

            // The contract name comes from a project information parameter found by GUID, and it
            // is handed to the worker when it starts.
            this.mContractName =
                this.mRevitDocument.Document.ProjectInformation.get_Parameter(
                contractParameterGuid).AsString();

            this.mParameterFilePath = parameterFilePath;

            // This binds parameters and so modifies the document, so under Revit's rules the
            // caller must have a transaction open. The same holds for the Parameter.Set calls made
            // later in Processing.
            this.GetOrCreateSharedParameters(parameterFilePath, this.mSharedParametersGuidMap);

            FilteredElementCollector collector =
                new FilteredElementCollector(this.mRevitDocument.Document);

            // The element list is a snapshot taken once, limited to instances that are not
            // view-specific. Rows for elements created after this point find no match in
            // Processing and are skipped.
            this.mElementList =
                collector.WhereElementIsNotElementType().WhereElementIsViewIndependent().ToElements();

            return (this.mThreadAgent != null);
        }

        /// <summary>
        /// A processing loop that repeatedly called by the user to proceed with data import.
        /// </summary>
        /// <param name="progress">To return the progress of the import.</param>
        /// <returns>True to continue with the next loop. False if processing is to be stopped.</returns>
        public bool Processing(ref int progress)
        {
            // The worker starts lazily on the first pass and receives the buffer, element list,
            // contract name and GUID map.
            if (!this.mThreadAgent.ThreadStarted)
            {
                this.mThreadAgent.Start(
                    this.mImportedData, this.mElementList, this.mContractName, this.mSharedParametersGuidMap);
            }

            // Completion and the thread's state are read before the buffered rows, so every row
            // added before either was seen is applied below before returning.
            bool completed = this.mImportedData.Completed;
            bool threadIsAlive = (this.mThreadAgent != null) && this.mThreadAgent.ThreadIsAlive;

            DataTable results = null;
            if (this.mImportedData.GetResults(out results))
            {
                foreach (DataRow row in results.Rows)
                {
                    // Column 0 of each row holds the element's UniqueId, and columns 1 to 7 hold
                    // the status values read by AssignElementStatus.
                    string uniqueID = row[0].ToString();
                    // This is a linear search for each row. For example, 1,000 rows against 50,000
                    // elements means up to 50 million comparisons in one pass.
                    Autodesk.Revit.DB.Element element =
                        this.mElementList.FirstOrDefault(candidate => candidate.UniqueId == uniqueID);
                    if (element != null)
                    {
                        this.AssignElementStatus(element, row, this.mRevitDocument, this.mSharedParametersGuidMap);
                    }
                }
            }

            // Once the worker reports completion, the loop ends and progress is left unchanged.
            if (completed)
            {
                return false;
            }

            if (threadIsAlive)
            {
                progress = this.mThreadAgent.Progress;
                return true;
            }

            // The thread stopped without setting the completed flag, so -1 tells the caller that
            // the import ended early.
            progress = -1;
            return false;
        }

        ///<summary>
        /// To stop an ongoing data import session.
        /// </summary>
        public void StopImport()
        {
            // StopImport waits for the thread to end rather than interrupting it. Afterwards the
            // agent is null, so StartImport must run again before more processing.
            if (this.mThreadAgent != null)
            {
                if (this.mThreadAgent.ThreadIsAlive)
                {
                    this.mThreadAgent.WaitForFinish();
                }
                this.mThreadAgent = null;
            }
        }

        private void GetOrCreateSharedParameters(string parameterFilePath, Dictionary<string, Guid> sharedParametersGuidMap)
        {
            // Revit can only open an existing file as a shared parameter file, so a missing path
            // is first created as an empty file.
            if (!File.Exists(parameterFilePath))
            {
                FileStream stream = File.Create(parameterFilePath);
                stream.Close();
            }
            // This setting belongs to the Revit application rather than the document, so it stays
            // in effect for the rest of the session.
            this.mRevitDocument.Application.Application.SharedParametersFilename = parameterFilePath;

            DefinitionFile definitionFile = this.mRevitDocument.Application.Application.OpenSharedParameterFile();
            // The group is looked up by its caption from the resource strings. That caption is
            // both the lookup key and the name used when the group is created.
            DefinitionGroup definitionGroup = definitionFile.Groups[AddinStrings.BIMProjectStatusCaption];

            // On first use, seven text definitions are created, each visible (the third argument).
            // Each definition's name and GUID are recorded as it is made.
            if (definitionGroup == null)
            {
                definitionGroup = definitionFile.Groups.Create(AddinStrings.BIMProjectStatusCaption);
                ExternalDefinition trackingStatusDef =
                    definitionGroup.Definitions.Create(AddinStrings.TrackingStatusCaption, ParameterType.Text, true) as ExternalDefinition;
                sharedParametersGuidMap[trackingStatusDef.Name] = trackingStatusDef.GUID;

                ExternalDefinition productionStatusDef =
                    definitionGroup.Definitions.Create(AddinStrings.ProductionStatusCaption, ParameterType.Text, true) as ExternalDefinition;
                sharedParametersGuidMap[productionStatusDef.Name] = productionStatusDef.GUID;

                ExternalDefinition supplierDef =
                    definitionGroup.Definitions.Create(AddinStrings.SupplierCaption, ParameterType.Text, true) as ExternalDefinition;
                sharedParametersGuidMap[supplierDef.Name] = supplierDef.GUID;

                ExternalDefinition purchaseOrderDef =
                    definitionGroup.Definitions.Create(AddinStrings.PurchaseOrderCaption, ParameterType.Text, true) as ExternalDefinition;
                sharedParametersGuidMap[purchaseOrderDef.Name] = purchaseOrderDef.GUID;

                ExternalDefinition orderQuantityDef =
                    definitionGroup.Definitions.Create(AddinStrings.OrderQuantityCaption, ParameterType.Text, true) as ExternalDefinition;
                sharedParametersGuidMap[orderQuantityDef.Name] = orderQuantityDef.GUID;

                ExternalDefinition receivedQuantityDef =
                    definitionGroup.Definitions.Create(AddinStrings.ReceivedQuantityCaption, ParameterType.Text, true) as ExternalDefinition;
                sharedParametersGuidMap[receivedQuantityDef.Name] = receivedQuantityDef.GUID;

                ExternalDefinition deliveryDateDef =
                    definitionGroup.Definitions.Create(AddinStrings.DeliveryDateCaption, ParameterType.Text, true) as ExternalDefinition;
                sharedParametersGuidMap[deliveryDateDef.Name] = deliveryDateDef.GUID;
            }
            else
            {
                // When the group already exists, every definition in it is added to the map,
                // including any beyond the seven that are normally created.
                foreach (ExternalDefinition def in definitionGroup.Definitions)
                {
                    sharedParametersGuidMap[def.Name] = def.GUID;
                }
            }

            BuiltInCategory[] categories = new BuiltInCategory[]
                {
                    BuiltInCategory.OST_CableTray,
                    BuiltInCategory.OST_CableTrayFitting,
                    BuiltInCategory.OST_Ceilings,
                    BuiltInCategory.OST_Columns,
                    BuiltInCategory.OST_Conduit,
                    BuiltInCategory.OST_ConduitFitting,
                    BuiltInCategory.OST_CurtainWallPanels,
                    BuiltInCategory.OST_CurtainWallMullions,
                    BuiltInCategory.OST_Doors,
                    BuiltInCategory.OST_DuctCurves,
                    BuiltInCategory.OST_DuctFitting,
                    BuiltInCategory.OST_DuctTerminal,
                    BuiltInCategory.OST_DuctSystem,
                    BuiltInCategory.OST_ElectricalEquipment,
                    BuiltInCategory.OST_ElectricalFixtures,
                    BuiltInCategory.OST_FlexDuctCurves,
                    BuiltInCategory.OST_Floors,
                    BuiltInCategory.OST_Furniture,
                    BuiltInCategory.OST_GenericModel,
                    BuiltInCategory.OST_LightingDevices,
                    BuiltInCategory.OST_LightingFixtures,
                    BuiltInCategory.OST_MechanicalEquipment,
                    BuiltInCategory.OST_PipeCurves,
                    BuiltInCategory.OST_PipeFitting,
                    BuiltInCategory.OST_PipingSystem,
                    BuiltInCategory.OST_PlumbingFixtures,
                    BuiltInCategory.OST_Gutter,
                    BuiltInCategory.OST_StairsRailing,
                    BuiltInCategory.OST_SpecialityEquipment,
                    BuiltInCategory.OST_Sprinklers,
                    BuiltInCategory.OST_Stairs,
                    BuiltInCategory.OST_StructuralColumns,
                    BuiltInCategory.OST_StructuralFoundation,
                    BuiltInCategory.OST_StructuralFraming,
                    BuiltInCategory.OST_StructuralFramingSystem,
                    BuiltInCategory.OST_StructuralStiffener,
                    BuiltInCategory.OST_StructuralTruss,
                    BuiltInCategory.OST_Walls
                };

            CategorySet categorySet = this.mRevitDocument.Application.Application.Create.NewCategorySet();
            foreach (var category in categories)
            {
                // Categories not present in this document's category table come back null and are
                // left out of the set.
                Category addCategory = this.mRevitDocument.Document.Settings.Categories[category];
                if (addCategory != null)
                {
                    categorySet.Insert(addCategory);
                }
            }

            // With an empty set no binding is made, and the definitions stay unbound in the
            // document.
            if (categorySet.Size > 0)
            {
                InstanceBinding instanceBinding = this.mRevitDocument.Application.Application.Create.NewInstanceBinding(categorySet);
                foreach (Definition def in definitionGroup.Definitions)
                {
                    // ReInsert replaces the binding for definitions that are already bound, so the
                    // category set is applied again on each run. Insert adds the definitions that
                    // are new to the document.
                    if (this.mRevitDocument.Document.ParameterBindings.Contains(def))
                    {
                        this.mRevitDocument.Document.ParameterBindings.ReInsert(def, instanceBinding);
                    }
                    else
                    {
                        this.mRevitDocument.Document.ParameterBindings.Insert(def, instanceBinding);
                    }
                }
            }
        }

        private void AssignElementStatus(
            Autodesk.Revit.DB.Element element, DataRow statusData, UIDocument revitDocument, Dictionary<string, Guid> sharedParametersGuidMap)
        {
            // Empty or null rows are ignored entirely.
            if ((statusData != null) && (statusData.ItemArray.Length > 0))
            {
                // The element is fetched again from the document by its id before its parameters
                // are read or set.
                Autodesk.Revit.DB.Element docElement = revitDocument.Document.get_Element(element.Id);
                if (docElement != null)
                {
                    // Columns map as follows: 1 is tracking status, 2 production status, 3
                    // purchase order, 4 supplier, 5 order quantity, 6 received quantity and 7
                    // delivery date. An empty value leaves the element's current value in place.
                    // The dictionary indexer throws KeyNotFoundException if a name is missing from
                    // the map.
                    Parameter parameter = docElement.get_Parameter(sharedParametersGuidMap["Tracking Status"]);
                    if ((parameter != null) && (!string.IsNullOrEmpty(statusData[1].ToString())))
                    {
                        parameter.Set(statusData[1].ToString());
                    }

                    parameter = docElement.get_Parameter(sharedParametersGuidMap["Production Status"]);
                    if ((parameter != null) && (!string.IsNullOrEmpty(statusData[2].ToString())))
                    {
                        parameter.Set(statusData[2].ToString());
                    }

                    parameter = docElement.get_Parameter(sharedParametersGuidMap["Purchase Order"]);
                    if ((parameter != null) && (!string.IsNullOrEmpty(statusData[3].ToString())))
                    {
                        parameter.Set(statusData[3].ToString());
                    }

                    parameter = docElement.get_Parameter(sharedParametersGuidMap["Supplier"]);
                    if ((parameter != null) && (!string.IsNullOrEmpty(statusData[4].ToString())))
                    {
                        parameter.Set(statusData[4].ToString());
                    }

                    parameter = docElement.get_Parameter(sharedParametersGuidMap["Order Quantity"]);
                    if ((parameter != null) && (!string.IsNullOrEmpty(statusData[5].ToString())))
                    {
                        parameter.Set(statusData[5].ToString());
                    }

                    parameter = docElement.get_Parameter(sharedParametersGuidMap["Received Quantity"]);
                    if ((parameter != null) && (!string.IsNullOrEmpty(statusData[6].ToString())))
                    {
                        parameter.Set(statusData[6].ToString());
                    }

                    parameter = docElement.get_Parameter(sharedParametersGuidMap["Delivery Date"]);
                    if ((parameter != null) && (!string.IsNullOrEmpty(statusData[7].ToString())))
                    {
                        parameter.Set(statusData[7].ToString());
                    }
                }
            }
        }
    }
}
