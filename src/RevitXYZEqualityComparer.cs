using System.Collections.Generic;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LorviVia.BIMReview.Revit2013Addin
{
	/// <summary>
	/// Treats points as equal when they lie within 1e-12.
	/// </summary>
	internal sealed class RevitXYZEqualityComparer : IEqualityComparer<XYZ>
	{
		public bool Equals(XYZ x, XYZ y)
		{
			// Equals is not transitive: a and c can each be near b without being near each other.
			return x.IsAlmostEqualTo(y, 0.000000000001);
		}

		public int GetHashCode(XYZ obj)
		{
			// Rounded far coarser than the tolerance of Equals, so points that Equals joins share a hash code unless a rounding step falls between them
			return string.Format("({0},{1},{2})", System.Math.Round(obj.X, 6), System.Math.Round(obj.Y, 6), System.Math.Round(obj.Z, 6)).GetHashCode();
		}
	}
}
