// Stand-in for the shared library's AC.Shared.Utility quantities: Length (mm), Area (mm²), Volume (mm³).
namespace AC.Shared.Utility
{
    /// <summary>
    /// A length in millimetres; a double converts to it as millimetres. Equal values are equal.
    /// </summary>
    public readonly struct Length
    {
        private readonly double mMillimeters;

        private Length( double millimeters )
        {
            mMillimeters = millimeters;
        }

        /// <summary>One millimetre.</summary>
        public static Length Millimeter => new Length( 1 );

        public double Millimeters => mMillimeters;

        public static implicit operator Length( double millimeters ) => new Length( millimeters );

        public static Length operator *( double factor, Length length ) => new Length( factor * length.mMillimeters );

        public override bool Equals( object obj ) => obj is Length && ( (Length)obj ).mMillimeters.Equals( mMillimeters );

        public override int GetHashCode() => mMillimeters.GetHashCode();
    }

    /// <summary>
    /// An area in square millimetres; a double converts to it as mm². Equal values are equal.
    /// </summary>
    public readonly struct Area
    {
        private readonly double mSquareMillimeters;

        private Area( double squareMillimeters )
        {
            mSquareMillimeters = squareMillimeters;
        }

        internal double SquareMillimeters => mSquareMillimeters;

        public static implicit operator Area( double squareMillimeters ) => new Area( squareMillimeters );

        public override bool Equals( object obj ) => obj is Area && ( (Area)obj ).mSquareMillimeters.Equals( mSquareMillimeters );

        public override int GetHashCode() => mSquareMillimeters.GetHashCode();
    }

    /// <summary>
    /// A volume in cubic millimetres; a double converts to it as mm³. Equal values are equal.
    /// </summary>
    public readonly struct Volume
    {
        private readonly double mCubicMillimeters;

        private Volume( double cubicMillimeters )
        {
            mCubicMillimeters = cubicMillimeters;
        }

        internal double CubicMillimeters => mCubicMillimeters;

        public static implicit operator Volume( double cubicMillimeters ) => new Volume( cubicMillimeters );

        public override bool Equals( object obj ) => obj is Volume && ( (Volume)obj ).mCubicMillimeters.Equals( mCubicMillimeters );

        public override int GetHashCode() => mCubicMillimeters.GetHashCode();
    }
}
