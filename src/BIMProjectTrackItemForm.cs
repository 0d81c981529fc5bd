/*
 * Shows one Revit element's tracking status in a window: a banner with its category and name, a
 * preview of its type, a property grid of its measured dimensions, and a nested grid of status
 * rows read from a database. The full constructor fills the shared parameter map through
 * UpdateUserInterface, PopulateParameterMap and GetParameterValue. It then hands that same map,
 * with the project's contract code, to BIMProjectDatabaseAccess.GetSingleMarkStatusDataSet.
 * Because the query reads the map, the map has to be filled before the grid is bound. When the
 * grid lays out, its group and column captions are replaced with localized strings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Infragistics.Win.UltraWinGrid;

namespace LorviVia.BIMReview.Revit2013Addin
{
    public partial class BIMProjectTrackItemForm : System.Windows.Forms.Form
    {
        private Document mRevitDocument;
        private Element mSelectedElement;
        /// <summary>
        /// Keys are written by PopulateParameterMap: Family and Category hold strings, and the nine
        /// dimension keys hold rounded doubles that UpdateUserInterface unboxes back to double. The
        /// same instance is passed to the database query.
        /// </summary>
        private Dictionary<string, object> mElementParameterMap = new Dictionary<string, object>();

        /// <summary>
        /// Leaves the document and element unset, so UpdateUserInterface and GetParameterValue
        /// cannot run on a form built this way.
        /// </summary>
        public BIMProjectTrackItemForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The element and the project parameter found by contractParamGuid are both dereferenced
        /// without null checks. The contract code read from that parameter selects the data set.
        /// </summary>
        public BIMProjectTrackItemForm(Document document, Element element, Guid contractParamGuid)
        {
            this.mElementParameterMap = new Dictionary<string, object>();
            this.InitializeComponent();

            this.mRevitDocument = document;
            this.mSelectedElement = element;

            // Builds "title - category - name", leaving out the category segment when the element
            // has no category.
            this.mBannerLabel.Text = AddinStrings.BIMProjectStatusTitleCaption + " - ";

            if (this.mSelectedElement.Category != null)
            {
                this.mBannerLabel.Text += this.mSelectedElement.Category.Name + " - ";
            }

            this.mBannerLabel.Text += this.mSelectedElement.Name;
            // This has to come before the data source is set, because it fills
            // mElementParameterMap, which the query reads.
            this.UpdateUserInterface();

            Parameter contractCodeParameter = this.mRevitDocument.ProjectInformation.get_Parameter(contractParamGuid);
            string contractCode = contractCodeParameter.AsString();

            // Binding the data raises InitializeLayout, which swaps in the localized captions.
            this.mMarkStatusGrid.DataSource = BIMProjectDatabaseAccess.GetSingleMarkStatusDataSet(this.mElementParameterMap, contractCode);

            // Expands each top-level row and every row beneath it, so all nested bands show at
            // once.
            foreach (UltraGridRow row in this.mMarkStatusGrid.Rows)
            {
                row.ExpandAll();
            }
        }

        private void UpdateUserInterface()
        {
            // Get the element's preview image.
            ElementId typeId = this.mSelectedElement.GetTypeId();
            // Elements with no ElementType get no preview image and keep the empty picture box.
            ElementType elementType = this.mRevitDocument.GetElement(typeId) as ElementType;

            if (elementType != null)
            {
                // The image is requested at 300x300, larger than the 260x260 box it is shown in.
                System.Drawing.Size size = new System.Drawing.Size(300, 300);
                System.Drawing.Image image = elementType.GetPreviewImage(size);

                this.mPreviewPictureBox.Image = image;
            }

            this.PopulateParameterMap();

            // Each unboxing cast assumes its key holds a double. This holds because
            // PopulateParameterMap stores Math.Round results.
            ElementData data = new ElementData(this.mElementParameterMap["Family"].ToString(), this.mElementParameterMap["Category"].ToString(), (double)this.mElementParameterMap["Length"], (double)this.mElementParameterMap["Width"], (double)this.mElementParameterMap["Height"], (double)this.mElementParameterMap["Perimeter"], (double)this.mElementParameterMap["Area"], (double)this.mElementParameterMap["Volume"], (double)this.mElementParameterMap["Size"], (double)this.mElementParameterMap["OverallWidth"], (double)this.mElementParameterMap["OverallHeight"]);
            this.mRequiredPropertyGrid.SelectedObject = data;
        }

        /// <summary>
        /// Looks the name up in the element's ParametersMap and converts the value from Revit's
        /// internal feet-based units to metric. It returns 0.0 when the name is absent or maps to
        /// null.
        /// </summary>
        private double GetParameterValue(string paramName)
        {
            if (this.mSelectedElement.ParametersMap.Contains(paramName))
            {
                Parameter parameter = this.mSelectedElement.ParametersMap[paramName];

                if (parameter != null)
                {
                    double value = parameter.AsDouble();

                    // Length is in Revit's internal units (feet) and must be converted to millimeters.
                    if (paramName == "Length")
                    {
                        double length = value;

                        // The built-in fallbacks are reached only when a parameter named Length
                        // exists but reads zero. The first non-null fallback wins, even if it is
                        // also zero.
                        if (length == 0)
                        {
                            parameter = this.mSelectedElement.get_Parameter(BuiltInParameter.INSTANCE_LENGTH_PARAM);

                            if (parameter != null)
                            {
                                length = parameter.AsDouble();
                            }
                            else
                            {
                                parameter = this.mSelectedElement.get_Parameter(BuiltInParameter.CURVE_ELEM_LENGTH);

                                if (parameter != null)
                                {
                                    length = parameter.AsDouble();
                                }
                                else
                                {
                                    parameter = this.mSelectedElement.get_Parameter(BuiltInParameter.STRUCTURAL_FRAME_CUT_LENGTH);

                                    if (parameter != null)
                                    {
                                        length = parameter.AsDouble();
                                    }
                                }
                            }
                        }

                        // Multiplies by 304.8 mm per foot, so 10 ft becomes 3048 mm.
                        return length * 304.8;
                    }

                    // Height is in Revit's internal units (feet) and must be converted to millimeters.
                    if (paramName == "Height")
                    {
                        double height = value;

                        if (height == 0)
                        {
                            parameter = this.mSelectedElement.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM);

                            if (parameter != null)
                            {
                                height = parameter.AsDouble();
                            }
                        }

                        return height * 304.8;
                    }
                   
                    // Width, Perimeter, OverallHeight, and OverallWidth are in Revit's internal units (feet) and must be converted to millimeters.
                    if (paramName == "Width" || paramName == "Perimeter" || paramName == "OverallHeight" || paramName == "OverallWidth")
                    {
                        return value * 304.8;
                    }

                    // Area is in Revit's internal units (square feet) and must be converted to square meters.
                    if (paramName == "Area")
                    {
                        // 92903.04 is square millimetres per square foot, and dividing by 10^6
                        // gives square metres: 10 ft² gives 0.929 m².
                        return value * 92903.04 / 1000000.0;
                    }

                    // Volume is in Revit's internal units (cubic feet) and must be converted to cubic meters.
                    if (paramName == "Volume")
                    {
                        // 28316846.592 is cubic millimetres per cubic foot, and dividing by 10^9
                        // gives cubic metres: 1 ft³ gives about 0.0283 m³.
                        return value * 28316846.592 / 1000000000.0;
                    }

                    // Any other name, such as Size, comes back in internal units with no
                    // conversion.
                    return value;
                }
            }

            return 0.0;
        }

        private void PopulateParameterMap()
        {
            // A FamilyInstance reports its family's name, and any other element reports its own
            // name.
            this.mElementParameterMap["Family"] = (this.mSelectedElement is FamilyInstance ? ((FamilyInstance)this.mSelectedElement).Symbol.Family.Name : this.mSelectedElement.Name);
            this.mElementParameterMap["Category"] = (this.mSelectedElement.Category != null ? this.mSelectedElement.Category.Name : string.Empty);
            // Rounding to three decimals is what turns each result into the double that
            // UpdateUserInterface later casts.
            this.mElementParameterMap["Length"] = Math.Round(this.GetParameterValue("Length"), 3);
            this.mElementParameterMap["Width"] = Math.Round(this.GetParameterValue("Width"), 3);
            this.mElementParameterMap["Height"] = Math.Round(this.GetParameterValue("Height"), 3);
            this.mElementParameterMap["Perimeter"] = Math.Round(this.GetParameterValue("Perimeter"), 3);
            this.mElementParameterMap["Area"] = Math.Round(this.GetParameterValue("Area"), 3);
            this.mElementParameterMap["Volume"] = Math.Round(this.GetParameterValue("Volume"), 3);
            this.mElementParameterMap["Size"] = Math.Round(this.GetParameterValue("Size"), 3);
            this.mElementParameterMap["OverallWidth"] = Math.Round(this.GetParameterValue("OverallWidth"), 3);
            this.mElementParameterMap["OverallHeight"] = Math.Round(this.GetParameterValue("OverallHeight"), 3);
        }

        /// <summary>
        /// Looks up the resource key band.Key + "GroupCaption" for each band's first group and
        /// column.Key + "Caption" for each column, using the current UI culture. An exception ends
        /// relabeling at that point and is swallowed, so the remaining headers keep the captions
        /// set in the designer.
        /// </summary>
        private void MarkStatusGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            try
            {
                foreach (UltraGridBand band in e.Layout.Bands)
                {
                    if (band.Groups.Count > 0)
                    {
                        band.Groups[0].Header.Caption = AddinStrings.ResourceManager.GetString(band.Key + "GroupCaption", System.Threading.Thread.CurrentThread.CurrentUICulture);
                    }

                    foreach (UltraGridColumn column in band.Columns)
                    {
                        column.Header.Caption = AddinStrings.ResourceManager.GetString(column.Key + "Caption", System.Threading.Thread.CurrentThread.CurrentUICulture);
                    }
                }
            }
            catch
            {
            }
        }
    }
}
