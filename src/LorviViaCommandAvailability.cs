using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LorviVia.BIMReview.Revit2013Addin
{
    /// <summary>
    /// Commands are available only when a project document (not a family) is active
    /// </summary>
    public class LorviViaCommandAvailability : IExternalCommandAvailability
    {
        /// <summary>
        /// Called by Revit often to refresh button states, so it only checks the active document
        /// type.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            if (applicationData.ActiveUIDocument != null)
            {
                // A family document is open in the family editor and has no project elements to
                // review.
                if (applicationData.ActiveUIDocument.Document.IsFamilyDocument)
                {
                    return false;
                }
                return true;
            }
            return false;
        }
    }
}
