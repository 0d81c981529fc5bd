using System.ComponentModel;

namespace LorviVia.BIMReview.Revit2013Addin
{
    /// <summary>
    /// The picked element's family, category and measurements (millimetres, m², m³) that the track
    /// item form's property grid shows, read-only, under the captions of AddinStrings.
    /// </summary>
    public class ElementData
    {
        /// <summary>
        /// Stores every value as given, with no checks or unit conversion, so callers supply
        /// millimetres, m² and m³ already.
        /// </summary>
        public ElementData(string family, string category, double length, double width, double height, double perimeter, double area, double volume, double size, double overallWidth, double overallHeight)
        {
            Family = family;
            Category = category;
            Length = length;
            Width = width;
            Height = height;
            Perimeter = perimeter;
            Area = area;
            Volume = volume;
            Size = size;
            OverallWidth = overallWidth;
            OverallHeight = overallHeight;
        }

        /// <summary>
        /// Getters only, so the property grid lists each value read-only; the caption comes from
        /// the attribute, not the property name.
        /// </summary>
        [AddinDisplayName("FamilyPropertyCaption")]
        public string Family { get; }

        [AddinDisplayName("CategoryPropertyCaption")]
        public string Category { get; }

        [AddinDisplayName("LengthPropertyCaption")]
        public double Length { get; }

        [AddinDisplayName("WidthPropertyCaption")]
        public double Width { get; }

        [AddinDisplayName("HeightPropertyCaption")]
        public double Height { get; }

        [AddinDisplayName("PerimeterPropertyCaption")]
        public double Perimeter { get; }

        [AddinDisplayName("AreaPropertyCaption")]
        public double Area { get; }

        [AddinDisplayName("VolumePropertyCaption")]
        public double Volume { get; }

        [AddinDisplayName("SizePropertyCaption")]
        public double Size { get; }

        [AddinDisplayName("OverallWidthPropertyCaption")]
        public double OverallWidth { get; }

        [AddinDisplayName("OverallHeightPropertyCaption")]
        public double OverallHeight { get; }

        /// <summary>
        /// Display name read from AddinStrings by its resource key
        /// </summary>
        private sealed class AddinDisplayNameAttribute : DisplayNameAttribute
        {
            /// <summary>
            /// The caption is looked up in AddinStrings.Culture when the attribute object is
            /// created; a key absent from the resources gives GetString's null, so each key above
            /// must match an AddinStrings entry exactly.
            /// </summary>
            public AddinDisplayNameAttribute(string resourceKey)
                : base(AddinStrings.ResourceManager.GetString(resourceKey, AddinStrings.Culture))
            {
            }
        }
    }
}
