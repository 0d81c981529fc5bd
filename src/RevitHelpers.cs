using Autodesk.Revit.DB;
using AC.Shared.Geometry;

namespace LorviVia.BIMReview.Revit2013Addin
{
    // Extension methods can be used to add methods etc. to objects
    static class RevitHelpers
    {
        /// <summary>
        /// Converts an XYZ point to a Vector3 point
        /// </summary>
        /// <param name="point">The Revit XYZ Point</param>
        /// <returns>The Autdesk XYZ point converted to a Lorvivia Vector3 point</returns>
        public static Vector3 ToVector3(this XYZ point)
        {
            // Components are copied unscaled, so the Vector3 carries Revit internal units (feet),
            // not project display units.
            return new Vector3(point.X, point.Y, point.Z);
        }
    }
}
