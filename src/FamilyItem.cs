namespace LorviVia.BIMReview.Revit2013Addin
{
    /// <summary>
    /// A class for a family in the export search list
    /// </summary>
    public class FamilyItem
    {
        private string revitfamily;
        /// <summary>
        /// The Revit family corresponding to the BIM Review family
        /// </summary>
        public string RevitFamilyName {
            get { return revitfamily; }
            set { revitfamily = value; }
            
        }

        private string bimreviewfamily;
        public string BimReviewName
        {
            get { return bimreviewfamily; }
            set { bimreviewfamily = value; }
        }

        private string parentcategory;
        public string ParentCategory
        {
            get { return parentcategory; }
            set { 
                // A null category becomes "Unknown" so the list always has a group to show it
                // under.
                if (value == null)
                    parentcategory = "Unknown";
                else
                    parentcategory = value;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public FamilyItem()
        {
            this.revitfamily = string.Empty;
            this.bimreviewfamily = string.Empty;
            // Defaults are empty strings, not "Unknown", because the setter's null mapping is not
            // applied here.
            this.parentcategory = string.Empty;
        }

        /// <summary>
        /// Overloaded constructor
        /// </summary>
        public FamilyItem(string revitname, string acecadname, string parentcategory)
        {
            this.revitfamily = revitname;
            this.bimreviewfamily = acecadname;
            // Assigns the field directly, bypassing the setter, so a null category is kept as null
            // rather than "Unknown".
            this.parentcategory = parentcategory;
        }
    }
}
