// Stand-in for the shared library's AC.Shared.Geometry.Functions: geometry helpers.
using System;
using System.Collections.Generic;

namespace AC.Shared.Geometry
{
    /// <summary>
    /// Geometry helper functions.
    /// </summary>
    public static class Functions
    {
        /// <summary>
        /// The unit normal of a polygon by Newell's method (counter-clockwise points give a normal towards the
        /// viewer); the zero vector when the points span no area.
        /// </summary>
        public static Vector3 CalculateNormal( IList<Vector3> points )
        {
            double x = 0, y = 0, z = 0;
            for ( int i = 0; i < points.Count; i++ )
            {
                Vector3 current = points[ i ];
                Vector3 next = points[ ( i + 1 ) % points.Count ];
                x += ( current.Y - next.Y ) * ( current.Z + next.Z );
                y += ( current.Z - next.Z ) * ( current.X + next.X );
                z += ( current.X - next.X ) * ( current.Y + next.Y );
            }

            double length = Math.Sqrt( x * x + y * y + z * z );
            return length == 0 ? new Vector3( 0, 0, 0 ) : ( 1 / length ) * new Vector3( x, y, z );
        }
    }
}
