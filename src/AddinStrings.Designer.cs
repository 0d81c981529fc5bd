namespace LorviVia.BIMReview.Revit2013Addin
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class AddinStrings
    {
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AddinStrings()
        {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorviVia.BIMReview.Revit2013Addin.AddinStrings", typeof(AddinStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string LorviViaAddinCaption {
            get {
                return ResourceManager.GetString("LorviViaAddinCaption", resourceCulture);
            }
        }
        
        internal static string AreaPropertyCaption {
            get {
                return ResourceManager.GetString("AreaPropertyCaption", resourceCulture);
            }
        }
        
        internal static string BIMProjectAuthenticationCaption {
            get {
                return ResourceManager.GetString("BIMProjectAuthenticationCaption", resourceCulture);
            }
        }
        
        internal static string BIMProjectCaption {
            get {
                return ResourceManager.GetString("BIMProjectCaption", resourceCulture);
            }
        }
        
        internal static string BIMProjectContractNameCaption {
            get {
                return ResourceManager.GetString("BIMProjectContractNameCaption", resourceCulture);
            }
        }
        
        internal static string BIMProjectDatabaseNameCaption {
            get {
                return ResourceManager.GetString("BIMProjectDatabaseNameCaption", resourceCulture);
            }
        }
        
        internal static string BIMProjectFieldsMissingCaption {
            get {
                return ResourceManager.GetString("BIMProjectFieldsMissingCaption", resourceCulture);
            }
        }
        
        internal static string BIMProjectPasswordCaption {
            get {
                return ResourceManager.GetString("BIMProjectPasswordCaption", resourceCulture);
            }
        }
        
        internal static string BIMProjectProgressFormCaption {
            get {
                return ResourceManager.GetString("BIMProjectProgressFormCaption", resourceCulture);
            }
        }
        
        internal static string BIMProjectServerNameCaption {
            get {
                return ResourceManager.GetString("BIMProjectServerNameCaption", resourceCulture);
            }
        }
        
        internal static string BIMProjectStatusButtonCaption {
            get {
                return ResourceManager.GetString("BIMProjectStatusButtonCaption", resourceCulture);
            }
        }
        
        internal static string BIMProjectStatusCaption {
            get {
                return ResourceManager.GetString("BIMProjectStatusCaption", resourceCulture);
            }
        }
        
        internal static string BIMProjectStatusTitleCaption {
            get {
                return ResourceManager.GetString("BIMProjectStatusTitleCaption", resourceCulture);
            }
        }
        
        internal static string BIMProjectStatusTooltipCaption {
            get {
                return ResourceManager.GetString("BIMProjectStatusTooltipCaption", resourceCulture);
            }
        }
        
        internal static string BIMProjectUserIdCaption {
            get {
                return ResourceManager.GetString("BIMProjectUserIdCaption", resourceCulture);
            }
        }
        
        internal static string BIMReviewProgressFormCaption {
            get {
                return ResourceManager.GetString("BIMReviewProgressFormCaption", resourceCulture);
            }
        }
        
        internal static string CancelCaption {
            get {
                return ResourceManager.GetString("CancelCaption", resourceCulture);
            }
        }
        
        internal static string CategoryPropertyCaption {
            get {
                return ResourceManager.GetString("CategoryPropertyCaption", resourceCulture);
            }
        }
        
        internal static string ContractListingIDCaption {
            get {
                return ResourceManager.GetString("ContractListingIDCaption", resourceCulture);
            }
        }
        
        internal static string ContractMarkPhaseIDCaption {
            get {
                return ResourceManager.GetString("ContractMarkPhaseIDCaption", resourceCulture);
            }
        }
        
        internal static string ContractMarkPhaseLotIDCaption {
            get {
                return ResourceManager.GetString("ContractMarkPhaseLotIDCaption", resourceCulture);
            }
        }
        
        internal static string ContractMarkPhaseLotItemID {
            get {
                return ResourceManager.GetString("ContractMarkPhaseLotItemID", resourceCulture);
            }
        }
        
        internal static string CreateProductionWorkOrderCaption {
            get {
                return ResourceManager.GetString("CreateProductionWorkOrderCaption", resourceCulture);
            }
        }
        
        internal static string DeliveryDateCaption {
            get {
                return ResourceManager.GetString("DeliveryDateCaption", resourceCulture);
            }
        }
        
        internal static string DescriptionCaption {
            get {
                return ResourceManager.GetString("DescriptionCaption", resourceCulture);
            }
        }
        
        internal static string ExportBIMReviewButtonCaption {
            get {
                return ResourceManager.GetString("ExportBIMReviewButtonCaption", resourceCulture);
            }
        }
        
        internal static string ExportBIMReviewCaption {
            get {
                return ResourceManager.GetString("ExportBIMReviewCaption", resourceCulture);
            }
        }
        
        internal static string ExportBIMReviewSettingsButtonCaption {
            get {
                return ResourceManager.GetString("ExportBIMReviewSettingsButtonCaption", resourceCulture);
            }
        }
        
        internal static string ExportBIMReviewSettingsTooltipCaption {
            get {
                return ResourceManager.GetString("ExportBIMReviewSettingsTooltipCaption", resourceCulture);
            }
        }
        
        internal static string ExportBIMReviewTooltipCaption {
            get {
                return ResourceManager.GetString("ExportBIMReviewTooltipCaption", resourceCulture);
            }
        }
        
        internal static string FamilyPropertyCaption {
            get {
                return ResourceManager.GetString("FamilyPropertyCaption", resourceCulture);
            }
        }
        
        internal static string GetMarkStatusSPNotFoundError {
            get {
                return ResourceManager.GetString("GetMarkStatusSPNotFoundError", resourceCulture);
            }
        }
        
        internal static string HeightPropertyCaption {
            get {
                return ResourceManager.GetString("HeightPropertyCaption", resourceCulture);
            }
        }
        
        internal static string IgnoreForProcurementCaption {
            get {
                return ResourceManager.GetString("IgnoreForProcurementCaption", resourceCulture);
            }
        }
        
        internal static string ImportBIMProjectDataButtonCaption {
            get {
                return ResourceManager.GetString("ImportBIMProjectDataButtonCaption", resourceCulture);
            }
        }
        
        internal static string ImportBIMProjectDataCaption {
            get {
                return ResourceManager.GetString("ImportBIMProjectDataCaption", resourceCulture);
            }
        }
        
        internal static string ImportBIMProjectDataTooltipCaption {
            get {
                return ResourceManager.GetString("ImportBIMProjectDataTooltipCaption", resourceCulture);
            }
        }
        
        internal static string ItemCaption {
            get {
                return ResourceManager.GetString("ItemCaption", resourceCulture);
            }
        }
        
        internal static string LengthPropertyCaption {
            get {
                return ResourceManager.GetString("LengthPropertyCaption", resourceCulture);
            }
        }
        
        internal static string LotCaption {
            get {
                return ResourceManager.GetString("LotCaption", resourceCulture);
            }
        }
        
        internal static string LotIDCaption {
            get {
                return ResourceManager.GetString("LotIDCaption", resourceCulture);
            }
        }
        
        internal static string MarkCaption {
            get {
                return ResourceManager.GetString("MarkCaption", resourceCulture);
            }
        }
        
        internal static string MarkGroupCaption {
            get {
                return ResourceManager.GetString("MarkGroupCaption", resourceCulture);
            }
        }
        
        internal static string MarkIDCaption {
            get {
                return ResourceManager.GetString("MarkIDCaption", resourceCulture);
            }
        }
        
        internal static string MarkPhaseGroupCaption {
            get {
                return ResourceManager.GetString("MarkPhaseGroupCaption", resourceCulture);
            }
        }
        
        internal static string MarkPhaseLotGroupCaption {
            get {
                return ResourceManager.GetString("MarkPhaseLotGroupCaption", resourceCulture);
            }
        }
        
        internal static string MarkPhaseLotItemGroupCaption {
            get {
                return ResourceManager.GetString("MarkPhaseLotItemGroupCaption", resourceCulture);
            }
        }
        
        internal static string MarkPhaseLotItemPurchaseOrderGroupCaption {
            get {
                return ResourceManager.GetString("MarkPhaseLotItemPurchaseOrderGroupCaption", resourceCulture);
            }
        }
        
        internal static string NameCaption {
            get {
                return ResourceManager.GetString("NameCaption", resourceCulture);
            }
        }
        
        internal static string NoConnectionContextError {
            get {
                return ResourceManager.GetString("NoConnectionContextError", resourceCulture);
            }
        }
        
        internal static string OnHoldCaption {
            get {
                return ResourceManager.GetString("OnHoldCaption", resourceCulture);
            }
        }
        
        internal static string OnHoldNotesCaption {
            get {
                return ResourceManager.GetString("OnHoldNotesCaption", resourceCulture);
            }
        }
        
        internal static string OrderQuantityCaption {
            get {
                return ResourceManager.GetString("OrderQuantityCaption", resourceCulture);
            }
        }
        
        internal static string OverallHeightPropertyCaption {
            get {
                return ResourceManager.GetString("OverallHeightPropertyCaption", resourceCulture);
            }
        }
        
        internal static string OverallWidthPropertyCaption {
            get {
                return ResourceManager.GetString("OverallWidthPropertyCaption", resourceCulture);
            }
        }
        
        internal static string PaintFinishCaption {
            get {
                return ResourceManager.GetString("PaintFinishCaption", resourceCulture);
            }
        }
        
        internal static string ParentMarkIDCaption {
            get {
                return ResourceManager.GetString("ParentMarkIDCaption", resourceCulture);
            }
        }
        
        internal static string PerimeterPropertyCaption {
            get {
                return ResourceManager.GetString("PerimeterPropertyCaption", resourceCulture);
            }
        }
        
        internal static string PhaseCaption {
            get {
                return ResourceManager.GetString("PhaseCaption", resourceCulture);
            }
        }
        
        internal static string ProductionStatusCaption {
            get {
                return ResourceManager.GetString("ProductionStatusCaption", resourceCulture);
            }
        }
        
        internal static string PurchaseOrderCaption {
            get {
                return ResourceManager.GetString("PurchaseOrderCaption", resourceCulture);
            }
        }
        
        internal static string PurchaseOrderIDCaption {
            get {
                return ResourceManager.GetString("PurchaseOrderIDCaption", resourceCulture);
            }
        }
        
        internal static string PurchaseOrderItemIDCaption {
            get {
                return ResourceManager.GetString("PurchaseOrderItemIDCaption", resourceCulture);
            }
        }
        
        internal static string QuantityAllocatedCaption {
            get {
                return ResourceManager.GetString("QuantityAllocatedCaption", resourceCulture);
            }
        }
        
        internal static string QuantityAssembledCaption {
            get {
                return ResourceManager.GetString("QuantityAssembledCaption", resourceCulture);
            }
        }
        
        internal static string QuantityCaption {
            get {
                return ResourceManager.GetString("QuantityCaption", resourceCulture);
            }
        }
        
        internal static string QuantityCutCaption {
            get {
                return ResourceManager.GetString("QuantityCutCaption", resourceCulture);
            }
        }
        
        internal static string QuantityOfParentAssembledCaption {
            get {
                return ResourceManager.GetString("QuantityOfParentAssembledCaption", resourceCulture);
            }
        }
        
        internal static string QuantityOrderedCaption {
            get {
                return ResourceManager.GetString("QuantityOrderedCaption", resourceCulture);
            }
        }
        
        internal static string QuantityOutstandingCaption {
            get {
                return ResourceManager.GetString("QuantityOutstandingCaption", resourceCulture);
            }
        }
        
        internal static string ReceivedQuantityCaption {
            get {
                return ResourceManager.GetString("ReceivedQuantityCaption", resourceCulture);
            }
        }
        
        internal static string SizePropertyCaption {
            get {
                return ResourceManager.GetString("SizePropertyCaption", resourceCulture);
            }
        }
        
        internal static string StartExportCaption {
            get {
                return ResourceManager.GetString("StartExportCaption", resourceCulture);
            }
        }
        
        internal static string StartExportWithSelectionCaption {
            get {
                return ResourceManager.GetString("StartExportWithSelectionCaption", resourceCulture);
            }
        }
        
        internal static string StartImportCaption {
            get {
                return ResourceManager.GetString("StartImportCaption", resourceCulture);
            }
        }
        
        internal static string StatusCaption {
            get {
                return ResourceManager.GetString("StatusCaption", resourceCulture);
            }
        }
        
        internal static string SupplierCaption {
            get {
                return ResourceManager.GetString("SupplierCaption", resourceCulture);
            }
        }
        
        internal static string TrackingStatusCaption {
            get {
                return ResourceManager.GetString("TrackingStatusCaption", resourceCulture);
            }
        }
        
        internal static string VolumePropertyCaption {
            get {
                return ResourceManager.GetString("VolumePropertyCaption", resourceCulture);
            }
        }
        
        internal static string WidthPropertyCaption {
            get {
                return ResourceManager.GetString("WidthPropertyCaption", resourceCulture);
            }
        }
    }
}
