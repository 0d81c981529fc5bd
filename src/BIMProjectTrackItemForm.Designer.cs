namespace LorviVia.BIMReview.Revit2013Addin
{
    partial class BIMProjectTrackItemForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BIMProjectTrackItemForm));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Mark", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("MarkPhase");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("MarkID", 0, null, 348363540, 2, 0);
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Name", 1, null, 348363540, 3, 0, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Ascending, false);
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Quantity", 2, null, 348363540, 5, 0);
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("QuantityAssembled", 3, null, 348363540, 6, 0);
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn6 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("QuantityOfParentAssembled", 4, null, 348363540, 7, 0);
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Status", 5, null, 348363540, 8, 0);
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn8 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ContractListingID", 6, null, 348363540, 0, 0);
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn9 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Description", 7, null, 348363540, 4, 0);
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn10 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ParentMarkID", 8, null, 348363540, 1, 0);
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn11 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("OnHold", 9);
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn12 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("OnHoldNotes", 10);
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn13 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("CreateProductionWorkOrder", 11, null, 348363540, 9, 0);
            Infragistics.Win.UltraWinGrid.UltraGridGroup ultraGridGroup1 = new Infragistics.Win.UltraWinGrid.UltraGridGroup("Mark", 348363540);
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand2 = new Infragistics.Win.UltraWinGrid.UltraGridBand("MarkPhase", 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn14 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("MarkPhaseLot");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn15 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ContractMarkPhaseID", 0, null, 348363540, 1, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn16 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("MarkID", 1, null, 348363540, 0, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn17 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Phase", 2, null, 348363540, 2, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn18 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Quantity", 3, null, 348363540, 4, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn19 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Description", 4, null, 348363540, 3, 0);
            Infragistics.Win.UltraWinGrid.UltraGridGroup ultraGridGroup2 = new Infragistics.Win.UltraWinGrid.UltraGridGroup("Phase / Zone", 348363540);
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand3 = new Infragistics.Win.UltraWinGrid.UltraGridBand("MarkPhaseLot", 1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn20 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("MarkPhaseLotItem");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn21 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ContractMarkPhaseID", 0, null, 348363540, 0, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn22 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ContractMarkPhaseLotID", 1, null, 348363540, 1, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn23 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("LotID", 2, null, 348363540, 2, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn24 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Lot", 3, null, 348363540, 3, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn25 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Quantity", 4, null, 348363540, 5, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn26 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Status", 5, null, 348363540, 6, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn27 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Description", 6, null, 348363540, 4, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn28 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ProductionStatus", 7, null, 348363540, 7, 0);
            Infragistics.Win.UltraWinGrid.UltraGridGroup ultraGridGroup3 = new Infragistics.Win.UltraWinGrid.UltraGridGroup("Lotting", 348363540);
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand4 = new Infragistics.Win.UltraWinGrid.UltraGridBand("MarkPhaseLotItem", 2);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn29 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("MarkPhaseLotItemPurchaseOrder");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn30 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ContractMarkPhaseLotID", 0, null, 348363540, 0, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn31 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ContractMarkPhaseLotItemID", 1, null, 348363540, 1, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn32 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Name", 2, null, 348363540, 2, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn33 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("QuantityOrdered", 3, null, 348363540, 5, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn34 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("QuantityAllocated", 4, null, 348363540, 6, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn35 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("QuantityOutstanding", 5, null, 348363540, 7, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn36 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("QuantityCut", 6, null, 348363540, 8, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn37 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Status", 7, null, 348363540, 9, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn38 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Item", 8, null, 348363540, 3, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn39 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Quantity", 9, null, 348363540, 4, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn40 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("OnHold", 10);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn41 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("OnHoldNotes", 11);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn42 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ProductionStatus", 12, null, 348363540, 10, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn43 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("PaintFinish", 13, null, 348363540, 11, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn44 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("IgnoreForProcurement", 14, null, 348363540, 14, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn45 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("CreateProductionWorkOrder", 15, null, 348363540, 12, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn46 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Backflush", 16, null, 348363540, 13, 0);
            Infragistics.Win.UltraWinGrid.UltraGridGroup ultraGridGroup4 = new Infragistics.Win.UltraWinGrid.UltraGridGroup("Component Mark Items", 348363540);
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand5 = new Infragistics.Win.UltraWinGrid.UltraGridBand("MarkPhaseLotItemPurchaseOrder", 3);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn47 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("PurchaseOrderItemID", 0, null, 348363540, 0, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn48 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("PurchaseOrderID", 1, null, 348363540, 1, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn49 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Name", 2, null, 348363540, 2, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn50 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("OrderQuantity", 3, null, 348363540, 4, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn51 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ReceivedQuantity", 4, null, 348363540, 5, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn52 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Supplier", 5, null, 348363540, 3, 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn53 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DeliveryDate", 6, null, 348363540, 6, 0);
            Infragistics.Win.UltraWinGrid.UltraGridGroup ultraGridGroup5 = new Infragistics.Win.UltraWinGrid.UltraGridGroup("Purchase Orders", 348363540);
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            this.mBannerLabel = new Infragistics.Win.Misc.UltraLabel();
            this.mMarkStatusGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.mCancelButton = new Infragistics.Win.Misc.UltraButton();
            this.mPreviewPictureBox = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.mRequiredPropertyGrid = new System.Windows.Forms.PropertyGrid();
            ((System.ComponentModel.ISupportInitialize)(this.mMarkStatusGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // mBannerLabel
            // 
            appearance1.FontData.Name = "Segoe UI";
            appearance1.FontData.SizeInPoints = 16F;
            appearance1.Image = resources.GetObject("appearance1.Image");
            appearance1.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance1.ImageBackground")));
            appearance1.TextHAlignAsString = "Left";
            appearance1.TextVAlignAsString = "Middle";
            this.mBannerLabel.Appearance = appearance1;
            this.mBannerLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.mBannerLabel.ImageSize = new System.Drawing.Size(64, 64);
            this.mBannerLabel.Location = new System.Drawing.Point(0, 0);
            this.mBannerLabel.Name = "mBannerLabel";
            this.mBannerLabel.Size = new System.Drawing.Size(1008, 68);
            this.mBannerLabel.TabIndex = 0;
            this.mBannerLabel.Text = "BIMProject Status";
            // 
            // mMarkStatusGrid
            // 
            appearance2.BackColor = System.Drawing.Color.White;
            this.mMarkStatusGrid.DisplayLayout.Appearance = appearance2;
            ultraGridColumn1.Header.VisiblePosition = 12;
            ultraGridColumn2.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            appearance3.BackColor = System.Drawing.Color.WhiteSmoke;
            ultraGridColumn2.CellAppearance = appearance3;
            ultraGridColumn2.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            ultraGridColumn2.Hidden = true;
            ultraGridColumn3.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            appearance4.BackColor = System.Drawing.Color.WhiteSmoke;
            appearance4.FontData.UnderlineAsString = "True";
            appearance4.ForeColor = System.Drawing.Color.Blue;
            ultraGridColumn3.CellAppearance = appearance4;
            ultraGridColumn3.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            ultraGridColumn4.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            appearance5.BackColor = System.Drawing.Color.WhiteSmoke;
            appearance5.TextHAlignAsString = "Right";
            ultraGridColumn4.CellAppearance = appearance5;
            ultraGridColumn4.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            ultraGridColumn5.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            appearance6.BackColor = System.Drawing.Color.WhiteSmoke;
            appearance6.TextHAlignAsString = "Right";
            ultraGridColumn5.CellAppearance = appearance6;
            ultraGridColumn5.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            ultraGridColumn5.Header.Caption = "Quantity Assembled";
            ultraGridColumn6.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            appearance7.BackColor = System.Drawing.Color.WhiteSmoke;
            appearance7.TextHAlignAsString = "Right";
            ultraGridColumn6.CellAppearance = appearance7;
            ultraGridColumn6.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            ultraGridColumn6.Header.Caption = "Quantity Of Parent";
            ultraGridColumn6.Hidden = true;
            ultraGridColumn7.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            appearance8.BackColor = System.Drawing.Color.WhiteSmoke;
            ultraGridColumn7.CellAppearance = appearance8;
            ultraGridColumn7.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            ultraGridColumn7.Header.Caption = "Inventory Status";
            ultraGridColumn7.Width = 137;
            ultraGridColumn8.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            appearance9.BackColor = System.Drawing.Color.WhiteSmoke;
            ultraGridColumn8.CellAppearance = appearance9;
            ultraGridColumn8.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            ultraGridColumn8.Hidden = true;
            ultraGridColumn9.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            appearance10.BackColor = System.Drawing.Color.WhiteSmoke;
            ultraGridColumn9.CellAppearance = appearance10;
            ultraGridColumn9.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            ultraGridColumn10.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            appearance11.BackColor = System.Drawing.Color.WhiteSmoke;
            ultraGridColumn10.CellAppearance = appearance11;
            ultraGridColumn10.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            ultraGridColumn10.Hidden = true;
            ultraGridColumn11.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            appearance12.BackColor = System.Drawing.Color.WhiteSmoke;
            ultraGridColumn11.CellAppearance = appearance12;
            ultraGridColumn11.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            ultraGridColumn11.Header.VisiblePosition = 4;
            ultraGridColumn11.Hidden = true;
            ultraGridColumn12.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            appearance13.BackColor = System.Drawing.Color.WhiteSmoke;
            ultraGridColumn12.CellAppearance = appearance13;
            ultraGridColumn12.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            ultraGridColumn12.Header.VisiblePosition = 10;
            ultraGridColumn12.Hidden = true;
            ultraGridColumn13.Header.Caption = "Create Production Work Order";
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4,
            ultraGridColumn5,
            ultraGridColumn6,
            ultraGridColumn7,
            ultraGridColumn8,
            ultraGridColumn9,
            ultraGridColumn10,
            ultraGridColumn11,
            ultraGridColumn12,
            ultraGridColumn13});
            appearance14.FontData.BoldAsString = "True";
            appearance14.Image = resources.GetObject("appearance14.Image");
            appearance14.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance14.TextHAlignAsString = "Left";
            ultraGridGroup1.Header.Appearance = appearance14;
            ultraGridGroup1.Key = "Mark";
            ultraGridGroup1.RowLayoutGroupInfo.LabelSpan = 1;
            ultraGridBand1.Groups.AddRange(new Infragistics.Win.UltraWinGrid.UltraGridGroup[] {
            ultraGridGroup1});
            ultraGridBand1.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            ultraGridBand1.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            ultraGridColumn14.Header.VisiblePosition = 5;
            ultraGridColumn15.Hidden = true;
            ultraGridColumn16.Hidden = true;
            ultraGridBand2.Columns.AddRange(new object[] {
            ultraGridColumn14,
            ultraGridColumn15,
            ultraGridColumn16,
            ultraGridColumn17,
            ultraGridColumn18,
            ultraGridColumn19});
            ultraGridGroup2.Key = "Phase / Zone";
            ultraGridGroup2.RowLayoutGroupInfo.LabelSpan = 1;
            ultraGridBand2.Groups.AddRange(new Infragistics.Win.UltraWinGrid.UltraGridGroup[] {
            ultraGridGroup2});
            ultraGridColumn20.Header.VisiblePosition = 8;
            ultraGridColumn21.Hidden = true;
            ultraGridColumn22.Hidden = true;
            ultraGridColumn23.Hidden = true;
            ultraGridColumn26.Header.Caption = "Inventory Status";
            ultraGridColumn28.Header.Caption = "Production Status";
            ultraGridBand3.Columns.AddRange(new object[] {
            ultraGridColumn20,
            ultraGridColumn21,
            ultraGridColumn22,
            ultraGridColumn23,
            ultraGridColumn24,
            ultraGridColumn25,
            ultraGridColumn26,
            ultraGridColumn27,
            ultraGridColumn28});
            ultraGridGroup3.Key = "Lotting";
            ultraGridGroup3.RowLayoutGroupInfo.LabelSpan = 1;
            ultraGridBand3.Groups.AddRange(new Infragistics.Win.UltraWinGrid.UltraGridGroup[] {
            ultraGridGroup3});
            ultraGridColumn29.Header.VisiblePosition = 17;
            ultraGridColumn30.Hidden = true;
            ultraGridColumn31.Hidden = true;
            ultraGridColumn33.Header.Caption = "Quantity Ordered";
            ultraGridColumn34.Header.Caption = "Quantity Allocated";
            ultraGridColumn35.Header.Caption = "Quantity Outstanding";
            ultraGridColumn36.Header.Caption = "Quantity Cut";
            ultraGridColumn37.Header.Caption = "Inventory Status";
            ultraGridColumn40.Header.VisiblePosition = 1;
            ultraGridColumn40.Hidden = true;
            ultraGridColumn41.Header.VisiblePosition = 11;
            ultraGridColumn41.Hidden = true;
            ultraGridColumn42.Header.Caption = "Production Status";
            ultraGridColumn43.Header.Caption = "Paint Finish";
            ultraGridColumn44.Header.Caption = "Ignore For Procurement";
            ultraGridColumn45.Header.Caption = "Create Production Work Order";
            ultraGridColumn46.Header.Caption = "Back Flush";
            ultraGridBand4.Columns.AddRange(new object[] {
            ultraGridColumn29,
            ultraGridColumn30,
            ultraGridColumn31,
            ultraGridColumn32,
            ultraGridColumn33,
            ultraGridColumn34,
            ultraGridColumn35,
            ultraGridColumn36,
            ultraGridColumn37,
            ultraGridColumn38,
            ultraGridColumn39,
            ultraGridColumn40,
            ultraGridColumn41,
            ultraGridColumn42,
            ultraGridColumn43,
            ultraGridColumn44,
            ultraGridColumn45,
            ultraGridColumn46});
            ultraGridGroup4.Key = "Component Mark Items";
            ultraGridGroup4.RowLayoutGroupInfo.LabelSpan = 1;
            ultraGridBand4.Groups.AddRange(new Infragistics.Win.UltraWinGrid.UltraGridGroup[] {
            ultraGridGroup4});
            ultraGridColumn47.Hidden = true;
            ultraGridColumn48.Hidden = true;
            ultraGridColumn50.Header.Caption = "Order Quantity";
            ultraGridColumn51.Header.Caption = "Received Quantity";
            ultraGridColumn53.Header.Caption = "Delivery Date";
            ultraGridBand5.Columns.AddRange(new object[] {
            ultraGridColumn47,
            ultraGridColumn48,
            ultraGridColumn49,
            ultraGridColumn50,
            ultraGridColumn51,
            ultraGridColumn52,
            ultraGridColumn53});
            ultraGridGroup5.Key = "Purchase Orders";
            ultraGridGroup5.RowLayoutGroupInfo.LabelSpan = 1;
            ultraGridBand5.Groups.AddRange(new Infragistics.Win.UltraWinGrid.UltraGridGroup[] {
            ultraGridGroup5});
            this.mMarkStatusGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.mMarkStatusGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand2);
            this.mMarkStatusGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand3);
            this.mMarkStatusGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand4);
            this.mMarkStatusGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand5);
            this.mMarkStatusGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.mMarkStatusGrid.DisplayLayout.GroupByBox.Hidden = true;
            this.mMarkStatusGrid.DisplayLayout.MaxColScrollRegions = 1;
            this.mMarkStatusGrid.DisplayLayout.MaxRowScrollRegions = 1;
            appearance15.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(236)))), ((int)(((byte)(249)))));
            appearance15.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(194)))), ((int)(((byte)(229)))));
            appearance15.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance15.BorderAlpha = Infragistics.Win.Alpha.Transparent;
            appearance15.FontData.Name = "Segoe UI";
            appearance15.FontData.SizeInPoints = 8.25F;
            appearance15.ForeColor = System.Drawing.Color.Black;
            this.mMarkStatusGrid.DisplayLayout.Override.ActiveCellColumnHeaderAppearance = appearance15;
            appearance16.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(236)))), ((int)(((byte)(249)))));
            appearance16.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(194)))), ((int)(((byte)(229)))));
            appearance16.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance16.BorderAlpha = Infragistics.Win.Alpha.Transparent;
            this.mMarkStatusGrid.DisplayLayout.Override.ActiveCellRowSelectorAppearance = appearance16;
            this.mMarkStatusGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.mMarkStatusGrid.DisplayLayout.Override.BorderStyleHeader = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance17.BackColor = System.Drawing.Color.Transparent;
            this.mMarkStatusGrid.DisplayLayout.Override.CardAreaAppearance = appearance17;
            this.mMarkStatusGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            appearance18.BackColor = System.Drawing.Color.WhiteSmoke;
            appearance18.BackColor2 = System.Drawing.Color.Silver;
            appearance18.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance18.BorderAlpha = Infragistics.Win.Alpha.Transparent;
            appearance18.BorderColor = System.Drawing.Color.Black;
            appearance18.FontData.Name = "Segoe UI";
            appearance18.FontData.SizeInPoints = 8.25F;
            appearance18.ForeColor = System.Drawing.Color.Black;
            this.mMarkStatusGrid.DisplayLayout.Override.HeaderAppearance = appearance18;
            this.mMarkStatusGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.mMarkStatusGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsVista;
            appearance19.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(236)))), ((int)(((byte)(249)))));
            appearance19.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(194)))), ((int)(((byte)(229)))));
            appearance19.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance19.BorderAlpha = Infragistics.Win.Alpha.Transparent;
            appearance19.FontData.Name = "Segoe UI";
            appearance19.FontData.SizeInPoints = 8.25F;
            appearance19.ForeColor = System.Drawing.Color.Black;
            this.mMarkStatusGrid.DisplayLayout.Override.HotTrackHeaderAppearance = appearance19;
            appearance20.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(236)))), ((int)(((byte)(249)))));
            appearance20.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(194)))), ((int)(((byte)(229)))));
            appearance20.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance20.BorderAlpha = Infragistics.Win.Alpha.Transparent;
            this.mMarkStatusGrid.DisplayLayout.Override.HotTrackRowSelectorAppearance = appearance20;
            appearance21.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.mMarkStatusGrid.DisplayLayout.Override.RowAppearance = appearance21;
            appearance22.BackColor = System.Drawing.Color.Gainsboro;
            this.mMarkStatusGrid.DisplayLayout.Override.RowSelectorAppearance = appearance22;
            appearance23.AlphaLevel = ((short)(128));
            appearance23.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(236)))), ((int)(((byte)(249)))));
            appearance23.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(194)))), ((int)(((byte)(229)))));
            appearance23.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            appearance23.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
            this.mMarkStatusGrid.DisplayLayout.Override.SelectedRowAppearance = appearance23;
            this.mMarkStatusGrid.DisplayLayout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
            this.mMarkStatusGrid.DisplayLayout.RowConnectorColor = System.Drawing.Color.Black;
            this.mMarkStatusGrid.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Dotted;
            appearance24.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            appearance24.BorderColor = System.Drawing.Color.DimGray;
            scrollBarLook1.AppearanceHorizontal = appearance24;
            appearance25.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            appearance25.BorderColor = System.Drawing.Color.DimGray;
            scrollBarLook1.AppearanceVertical = appearance25;
            appearance26.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            appearance26.BackColor2 = System.Drawing.Color.Gray;
            appearance26.BorderColor = System.Drawing.Color.Gray;
            scrollBarLook1.ButtonAppearanceHorizontal = appearance26;
            appearance27.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            appearance27.BackColor2 = System.Drawing.Color.Gray;
            appearance27.BorderColor = System.Drawing.Color.Gray;
            scrollBarLook1.ButtonAppearanceVertical = appearance27;
            appearance28.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            appearance28.BackColor2 = System.Drawing.Color.DarkGray;
            appearance28.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            scrollBarLook1.ThumbAppearanceHorizontal = appearance28;
            appearance29.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            appearance29.BackColor2 = System.Drawing.Color.DarkGray;
            appearance29.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            scrollBarLook1.ThumbAppearanceVertical = appearance29;
            appearance30.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            appearance30.BackColor2 = System.Drawing.Color.White;
            scrollBarLook1.TrackAppearanceHorizontal = appearance30;
            appearance31.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            appearance31.BackColor2 = System.Drawing.Color.White;
            scrollBarLook1.TrackAppearanceVertical = appearance31;
            scrollBarLook1.ViewStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarViewStyle.Office2007;
            this.mMarkStatusGrid.DisplayLayout.ScrollBarLook = scrollBarLook1;
            this.mMarkStatusGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.mMarkStatusGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.mMarkStatusGrid.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControlOnLastCell;
            this.mMarkStatusGrid.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.mMarkStatusGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mMarkStatusGrid.Location = new System.Drawing.Point(278, 74);
            this.mMarkStatusGrid.Name = "mMarkStatusGrid";
            this.mMarkStatusGrid.Size = new System.Drawing.Size(718, 509);
            this.mMarkStatusGrid.TabIndex = 1;
            this.mMarkStatusGrid.Text = "ultraGrid1";
            this.mMarkStatusGrid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.MarkStatusGrid_InitializeLayout);
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mCancelButton.Location = new System.Drawing.Point(921, 589);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 2;
            this.mCancelButton.Text = "Cancel";
            // 
            // mPreviewPictureBox
            // 
            this.mPreviewPictureBox.BorderShadowColor = System.Drawing.Color.Empty;
            this.mPreviewPictureBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.mPreviewPictureBox.Location = new System.Drawing.Point(12, 74);
            this.mPreviewPictureBox.Name = "mPreviewPictureBox";
            this.mPreviewPictureBox.Size = new System.Drawing.Size(260, 260);
            this.mPreviewPictureBox.TabIndex = 3;
            // 
            // mRequiredPropertyGrid
            // 
            this.mRequiredPropertyGrid.CommandsDisabledLinkColor = System.Drawing.Color.Black;
            this.mRequiredPropertyGrid.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mRequiredPropertyGrid.HelpVisible = false;
            this.mRequiredPropertyGrid.LineColor = System.Drawing.Color.Gainsboro;
            this.mRequiredPropertyGrid.Location = new System.Drawing.Point(12, 340);
            this.mRequiredPropertyGrid.Name = "mRequiredPropertyGrid";
            this.mRequiredPropertyGrid.PropertySort = System.Windows.Forms.PropertySort.NoSort;
            this.mRequiredPropertyGrid.Size = new System.Drawing.Size(260, 243);
            this.mRequiredPropertyGrid.TabIndex = 4;
            this.mRequiredPropertyGrid.ToolbarVisible = false;
            // 
            // BIMProjectTrackItemForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 624);
            this.Controls.Add(this.mRequiredPropertyGrid);
            this.Controls.Add(this.mPreviewPictureBox);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mMarkStatusGrid);
            this.Controls.Add(this.mBannerLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "BIMProjectTrackItemForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "BIMProject Track Item Status";
            ((System.ComponentModel.ISupportInitialize)(this.mMarkStatusGrid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraLabel mBannerLabel;
        private Infragistics.Win.UltraWinGrid.UltraGrid mMarkStatusGrid;
        private Infragistics.Win.Misc.UltraButton mCancelButton;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox mPreviewPictureBox;
        private System.Windows.Forms.PropertyGrid mRequiredPropertyGrid;
    }
}
