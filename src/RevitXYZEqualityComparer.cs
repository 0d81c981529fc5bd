using System.Collections.Generic;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LorviVia.BIMReview.Revit2013Addin
{
	internal sealed class RevitXYZEqualityComparer : IEqualityComparer<XYZ>
	{
		public bool Equals(XYZ x, XYZ y)
		{
			return x.IsAlmostEqualTo(y, 0.000000000001);
		}

		public int GetHashCode(XYZ obj)
		{
			return string.Format("({0},{1},{2})", obj.X, obj.Y, obj.Z).GetHashCode();
		}
	}
}
