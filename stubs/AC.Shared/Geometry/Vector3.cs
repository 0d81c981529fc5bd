// Stand-in for the shared library's AC.Shared.Geometry.Vector3: an immutable 3D vector.
using System.Globalization;

namespace AC.Shared.Geometry
{
    /// <summary>
    /// An immutable three-component vector or point.
    /// </summary>
    public readonly struct Vector3
    {
        public Vector3( double x, double y, double z )
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        /// <summary>The vector (1, 1, 1).</summary>
        public static Vector3 One => new Vector3( 1, 1, 1 );

        public static Vector3 operator *( double factor, Vector3 vector )
        {
            return new Vector3( factor * vector.X, factor * vector.Y, factor * vector.Z );
        }

        public static Vector3 operator -( Vector3 vector )
        {
            return new Vector3( -vector.X, -vector.Y, -vector.Z );
        }

        /// <summary>"(x, y, z)" with round-trip invariant formatting, so equal points give equal text.</summary>
        public override string ToString()
        {
            return string.Format( CultureInfo.InvariantCulture, "({0:R}, {1:R}, {2:R})", X, Y, Z );
        }
    }
}
