namespace Allabex.Core.MonoControls {
    using System.Diagnostics.CodeAnalysis;
    using System;

    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.Reflection;
    using System.Security.Permissions;

    /// <summary>
    /// Represents text orientation properties.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(TextOrientationInfoTypeConverter))]
    public sealed class TextOrientationInfo {
        #region Class Fields

        /// <summary>
        /// Shared preset instances; the type is immutable, so they can be handed out freely.
        /// </summary>
        private static readonly TextOrientationInfo horizontal = new TextOrientationInfo(0, TextFlowDirection.Horizontal);

        private static readonly TextOrientationInfo horizontal45Degrees = new TextOrientationInfo(45, TextFlowDirection.Horizontal);


        private static readonly TextOrientationInfo horizontal90Degrees = new TextOrientationInfo(90, TextFlowDirection.Horizontal);


        private static readonly TextOrientationInfo horizontalNegative45Degrees = new TextOrientationInfo(-45, TextFlowDirection.Horizontal);

        private static readonly TextOrientationInfo horizontalNegative90Degrees = new TextOrientationInfo(-90, TextFlowDirection.Horizontal);

        private static readonly TextOrientationInfo vertical = new TextOrientationInfo(0, TextFlowDirection.Vertical);

        #endregion

        #region Class Properties

        /// <summary>
        /// Gets a <see cref="TextOrientationInfo"/> that represents horizontal text.
        /// </summary>
        public static TextOrientationInfo Horizontal { get { return TextOrientationInfo.horizontal; } }

        /// <summary>
        /// Gets a <see cref="TextOrientationInfo"/> that represents text rotated 45 degress.
        /// </summary>
        public static TextOrientationInfo Horizontal45Degrees { get { return TextOrientationInfo.horizontal45Degrees; } }

        /// <summary>
        /// Gets a <see cref="TextOrientationInfo"/> that represents text rotated 90 degress.
        /// </summary>
        public static TextOrientationInfo Horizontal90Degrees { get { return TextOrientationInfo.horizontal90Degrees; } }

        /// <summary>
        /// Gets a <see cref="TextOrientationInfo"/> that represents text rotated -45 degress.
        /// </summary>
        public static TextOrientationInfo HorizontalNegative45Degrees { get { return TextOrientationInfo.horizontalNegative45Degrees; } }

        /// <summary>
        /// Gets a <see cref="TextOrientationInfo"/> that represents text rotated -90 degress.
        /// </summary>
        public static TextOrientationInfo HorizontalNegative90Degrees { get { return TextOrientationInfo.horizontalNegative90Degrees; } }

        /// <summary>
        /// Gets a <see cref="TextOrientationInfo"/> that represents vertical text.
        /// </summary>
        public static TextOrientationInfo Vertical { get { return TextOrientationInfo.vertical; } }

        #endregion        

        #region Instance Fields

        private int degrees = 0;

        private TextFlowDirection flowDirection = TextFlowDirection.Horizontal;
        #endregion Instance Fields

        #region Instance Properties

        /// <summary>
        /// Gets the integer number of degrees the text is rotated in a clockwise direction. Note, for vertical text, 
        /// this value will always be 0.
        /// </summary>
        public int Degrees { get { return this.degrees; } }

        /// <summary>
        /// Gets the <see cref="TextFlowDirection"/> value indicating whether text is horizontal or vertical.
        /// </summary>
        public TextFlowDirection FlowDirection { get { return this.flowDirection; } }

        /// <summary>
        /// Maps the range -90..90 onto 0..359, so -45 becomes 315 and 90 stays 90.
        /// </summary>
        internal int DegreesNormalized { get { return NormalizeDegrees(this.degrees); } }

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new <see cref="TextOrientationInfo"/> instance.
        /// </summary>
        /// <param name="degrees">
        /// The integer number of degrees the text is rotated by. Only valid for 
        /// <see cref="TextFlowDirection.Horizontal"/> texts. 
        /// </param>
        /// <param name="flowDirection">Indicates whether the text is <see cref="TextFlowDirection.Horizontal"/> or 
        /// <see cref="TextFlowDirection.Vertical"/>.</param>
        /// <exception cref="NotSupportedException">Vertical text cannot be rotated.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Text cannot be rotated more than 90 degrees in either direction.</exception>
        public TextOrientationInfo(int degrees, TextFlowDirection flowDirection) {
            // Rejects casts of undefined integers to TextFlowDirection before any other check.
            if (!Enum.IsDefined(typeof(TextFlowDirection), flowDirection))
                throw new InvalidEnumArgumentException("flowDirection", (int)flowDirection, typeof(TextFlowDirection));

            // Vertical text carries no angle, so Degrees is always 0 for it.
            if (TextFlowDirection.Vertical == flowDirection && 0 != degrees)
                throw new NotSupportedException("LE_NotSupportedException_TextOrientationInfo_RotateVerticalText");

            // The accepted range is inclusive: -90 and 90 are valid, -91 and 91 throw.
            if (degrees < -90 || 90 < degrees)
                throw new System.ArgumentOutOfRangeException("degrees", (object)degrees, "LE_ArgumentOutOfRangeException_TextOrientationInfo_AngleRange");

            this.degrees = degrees;
            this.flowDirection = flowDirection;
        }
        #endregion Constructors

        #region Instance Methods

        /// <summary>
        /// Compares this object with another object.
        /// </summary>
        /// <param name="obj">The instance to compare.</param>
        public override bool Equals(object obj) {
            TextOrientationInfo that = obj as TextOrientationInfo;
            // Equality is by value, so two separately built instances with the same angle and
            // direction are equal.
            if (null == that ||
                this.degrees != that.degrees ||
                this.flowDirection != that.flowDirection)
                return false;

            return true;
        }

        /// <summary>
        /// Returns the hash code for this object.
        /// </summary>
        public override int GetHashCode() {
            // Degrees lies within -90..90, so bit 15 cannot collide with a positive angle;
            // negative angles already have that bit set, which only costs hash spread, not
            // correctness.
            int hash = this.degrees;
            if (TextFlowDirection.Vertical == this.flowDirection) {
                // Set bit 15 to mark vertical flow
                hash |= 0x8000;
            }
            return hash;
        }

        /// <summary>
        /// Gets the string representation of this object.
        /// </summary>
        public override string ToString() {
            string description;
            if (TextFlowDirection.Vertical == this.FlowDirection)
                description = "TextOrientationDescription_Vertical";
            else
                description = string.Format("TextOrientationDescription_Horizontal", degrees);

            return description;
        }

        static int NormalizeDegrees(int degrees) {
            // The C# remainder keeps the dividend's sign, hence the +360 fix-up for negatives: -90
            // % 360 is -90, returned as 270.
            degrees %= 360;
            if (degrees >= 0)
                return degrees;
            return degrees + 360;
        }
        #endregion Instance Methods

        #region Nested Classes

        /// <summary>
        /// Provides a type converter to convert <see cref="TextOrientationInfo"/> an other representations.
        /// </summary>
        internal sealed class TextOrientationInfoTypeConverter : TypeConverter
        {
            #region Constructors

            /// <summary>
            /// Initializes a new <see cref="TextOrientationInfoTypeConverter"/> instance.
            /// </summary>
            public TextOrientationInfoTypeConverter()
            {
            }
            #endregion

            #region Instance Methods

            /// <summary>
            /// Determines whether conversion is possible to a given type.
            /// </summary>
            /// <param name="context">An <see cref="ITypeDescriptorContext"/> representing the component stack.</param>
            /// <param name="destinationType">A <see cref="Type"/> representing the destination type.</param>
            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                // InstanceDescriptor support lets a designer serialize a value as a call to the
                // public (int, TextFlowDirection) constructor.
                if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
                    return true;

                return base.CanConvertTo(context, destinationType);
            }

            /// <summary>
            /// Converts this object to a different type.
            /// </summary>
            /// <param name="context">An <see cref="ITypeDescriptorContext"/> representing the component stack.</param>
            /// <param name="culture">The <see cref="CultureInfo"/> to use for the conversion.</param>
            /// <param name="value">The value to convert.</param>
            /// <param name="destinationType">The <see cref="Type"/> to which to convert.</param>
            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                if (destinationType == null)
                    throw new System.ArgumentNullException("destinationType");

                if (destinationType != typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
                    return base.ConvertTo(context, culture, value, destinationType);

                TextOrientationInfo orientation = value as TextOrientationInfo;
                // Values that are not TextOrientationInfo fall back to the base converter rather
                // than failing here.
                if (null == orientation)
                    return base.ConvertTo(context, culture, value, destinationType);

                ConstructorInfo cotr = typeof(TextOrientationInfo).GetConstructor(new Type[] { typeof(int), typeof(TextFlowDirection) });
                if (null == cotr)
                    return base.ConvertTo(context, culture, value, destinationType);

                // isComplete true means the constructor arguments fully recreate the value, with
                // no extra property assignments.
                return new System.ComponentModel.Design.Serialization.InstanceDescriptor(cotr, new object[] { orientation.degrees, orientation.flowDirection }, isComplete: true);
            }
            #endregion
        }
        #endregion Nested Classes
    }
}
