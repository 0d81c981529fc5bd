// Stand-in for the shared library's AC.Shared.Geometry.Matrix4: a 4x4 transform.
using System.Runtime.CompilerServices;

// The review-document writer reads the sixteen elements and the quantities' values.
[assembly: InternalsVisibleTo( "AC.Applications" )]

namespace AC.Shared.Geometry
{
    /// <summary>
    /// A 4x4 transform, row-major, for column vectors (p' = M p): the translation is in elements 3, 7 and 11.
    /// </summary>
    public sealed class Matrix4
    {
        private readonly double[] mElements = new double[ 16 ];

        private Matrix4()
        {
        }

        /// <summary>A new identity matrix on every call, so changing one never changes another.</summary>
        public static Matrix4 Identity
        {
            get
            {
                Matrix4 matrix = new Matrix4();
                matrix.mElements[ 0 ] = matrix.mElements[ 5 ] = matrix.mElements[ 10 ] = matrix.mElements[ 15 ] = 1;
                return matrix;
            }
        }

        public Vector3 Translation
        {
            get { return new Vector3( mElements[ 3 ], mElements[ 7 ], mElements[ 11 ] ); }
            set
            {
                mElements[ 3 ] = value.X;
                mElements[ 7 ] = value.Y;
                mElements[ 11 ] = value.Z;
            }
        }

        /// <summary>Element <paramref name="index"/> in row-major order (row * 4 + column).</summary>
        internal double this[ int index ] => mElements[ index ];
    }
}
