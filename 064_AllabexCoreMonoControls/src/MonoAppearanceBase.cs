/*
 * Defines the abstract base for appearance objects: subclasses store and return every colour,
 * alpha, alignment, image, font, cursor and style-name property, and this class adds the
 * design-time layer around them. Each ShouldSerializeX method masks one bit out of the subclass's
 * NonDefaultSettings flags, and each ResetX method writes a fixed default back through the
 * matching abstract setter. The designer finds these pairs by name and uses them to decide what to
 * persist and what to restore. Equality and hashing resolve linked appearances to their root, so a
 * link and the appearance it points at compare as one object. An integer ID set by the
 * constructors and an internal holder reference ride along with the keyed base object.
 */
namespace Allabex.Core.MonoControls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using Allabex.Core.MonoControls.Shared;

    /// <summary>
    /// The expandable converter lets a property grid show this object as a collapsible node whose
    /// sub-properties can be edited in place.
    /// </summary>
    [global::System.ComponentModel.TypeConverter(typeof(global::System.ComponentModel.ExpandableObjectConverter))]
    public abstract class MonoAppearanceBase : KeyedSubObjectBase, System.ICloneable
    {
        /// <summary>
        /// Set only by the id-taking constructors and exposed read-only through InternalID; the
        /// parameterless and key-only constructors leave it at 0, and subclasses may also write it
        /// because it is protected.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected int internalIDValue;
        /// <summary>
        /// Read and written only through the internal Holder property; nothing else in this class
        /// uses it.
        /// </summary>
        private MonoAppearanceHolder holder;

        /// <summary>
        /// Gets the raw appearance data (for internal use only)
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.ComponentModel.Browsable(false)]
        public abstract MonoAppearanceData Data { get;}

        #region Properties



        /// <summary>
        /// Like the other colour properties, this pairs with a ShouldSerialize/Reset method below;
        /// Color.Empty is the value the reset writes to mean unset.
        /// </summary>
        public abstract Color BackColor { get; set; }

        public abstract Color BackColor2 { get; set; }

        public abstract Color BackColorDisabled { get; set; }

        public abstract Color BackColorDisabled2 { get; set; }

        /// <summary>
        /// The alpha properties reset to MonoAlpha.Default, and each is persisted only while its
        /// own NonDefaultSettings bit is set.
        /// </summary>
        public abstract MonoAlpha BackColorAlpha { get; set; }

        public abstract MonoBackHatchStyle BackHatchStyle { get; set; }

        public abstract MonoGradientAlignment BackGradientAlignment { get; set; }

        public abstract MonoGradientStyle BackGradientStyle { get; set; }

        public abstract Color ForeColor { get; set; }

        public abstract Color ForeColorDisabled { get; set; }


        public abstract MonoAlpha ForegroundAlpha { get; set; }

        public abstract Color BorderColor { get; set; }
        
        public abstract Color BorderColor2 { get; set; }

        public abstract Color BorderColor3DBase { get; set; }

        public abstract MonoAlpha BorderAlpha { get; set; }

        public abstract MonoTextTrimming TextTrimming { get; set; }
        
        /// <summary>
        /// Hidden from designer code generation, so the designer does not write this enum directly;
        /// TextHAlignAsString below is the localizable string form that carries the value instead.
        /// </summary>
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public abstract MonoHAlign TextHAlign { get; set; }

        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public abstract MonoVAlign TextVAlign { get; set; }

        /// <summary>
        /// A string view of TextHAlign marked Localizable, so resource files can hold a different
        /// alignment per culture; "Default" is the value the designer treats as unchanged.
        /// </summary>
        [global::System.ComponentModel.Localizable(true)]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DefaultValue("Default")]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public string TextHAlignAsString
        {
            get
            {

                // Enum.GetName returns null when the stored value is not a named member of
                // MonoHAlign, for example an undefined numeric value.
                return Enum.GetName(typeof(MonoHAlign), TextHAlign);
            }
            set
            {
                // Text that fails to parse, including null, falls back to MonoHAlign.Default
                // rather than throwing. Parsing ignores case, so a member name written in lower
                // case still resolves; "xyz" yields Default.
                TextHAlign = (MonoHAlign)StringToEnum(value, MonoHAlign.Default);
                // Sends the TextHAlign property id after the new value is already stored, so any
                // listener reading the property sees the updated alignment.
                NotifyPropChange(MonoAppearancePropIds.TextHAlign);
            }
        }
        
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.ComponentModel.Localizable(true)]
        [global::System.ComponentModel.DefaultValue("Default")]
        public string TextVAlignAsString
        {
            get
            {
                // Returns null when the value has no name in MonoVAlign.
                return Enum.GetName(typeof(MonoVAlign), TextVAlign);
            }
            set
            {
                // Same tolerant parse as the horizontal setter: unparseable or null text becomes
                // MonoVAlign.Default.
                TextVAlign = (MonoVAlign)StringToEnum(value, MonoVAlign.Default);
            }
        }


        public abstract MonoHAlign ImageHAlign { get; set; }

        public abstract MonoVAlign ImageVAlign { get; set; }

        /// <summary>
        /// Content visibility makes the designer serialize the font object's own members rather
        /// than assign a new object, which fits a property that has only a getter.
        /// </summary>
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public abstract MonoFontData FontData { get; }

        public abstract MonoCursor Cursor { get; set; }

        public abstract Image Image { get; set; }

        public abstract MonoAlpha ImageAlpha { get; set; }

        public abstract Image ImageBackground { get; set; }

        public abstract MonoAlpha ImageBackgroundAlpha { get; set; }

        public abstract MonoImageBackgroundOrigin ImageBackgroundOrigin { get; set; }

        public abstract MonoImageBackgroundStyle ImageBackgroundStyle { get; set; }

        /// <summary>
        /// A plain short rather than a MonoAlpha; ResetAlphaLevel writes 0 as its default.
        /// </summary>
        public abstract short AlphaLevel { get; set; }

        /// <summary>
        /// Lets callers ask whether font information exists without touching FontData.
        /// </summary>
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.ComponentModel.Browsable(false)]
        public abstract bool HasFontData { get; }

		
		/// <summary>
		/// Resets to MonoAlpha.Default and is persisted only while its ThemedElementAlpha bit is
		/// set.
		/// </summary>
		public abstract Allabex.Core.MonoControls.MonoAlpha ThemedElementAlpha { get; set; }

		/// <summary>
		/// ResetImageBackgroundStretchMargins writes MonoImageBackgroundStretchMargins.Empty here.
		/// </summary>
		public abstract Allabex.Core.MonoControls.MonoImageBackgroundStretchMargins ImageBackgroundStretchMargins { get; set; }

		
		/// <summary>
		/// The flag set that every bit-testing ShouldSerializeX method below reads. A set bit marks
		/// its property as holding a non-default value, and the subclass that implements this
		/// getter decides when bits are set and cleared.
		/// </summary>
		[global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		[global::System.ComponentModel.Browsable(false)]
		public abstract MonoAppearancePropFlags NonDefaultSettings { get; }

		
		/// <summary>
		/// Resets to null and is persisted only while the ImageBackgroundDisabled bit is set.
		/// </summary>
		public abstract Image ImageBackgroundDisabled { get; set; }

		/// <summary>
		/// This and StyleResourceName are never written by the designer, because their
		/// ShouldSerialize methods return false unconditionally.
		/// </summary>
		public abstract string StyleLibraryName { get; set; }

		public abstract string StyleResourceName { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Whole-object counterpart to the per-property ShouldSerializeX methods below.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public abstract bool ShouldSerialize();

        /// <summary>
        /// Both arguments are passed by reference, so an implementation can change the caller's
        /// data and requested-flags variables in place rather than return new ones.
        /// </summary>
        public abstract void MergeData(ref MonoAppearanceData target, ref MonoAppearancePropFlags requestedProps);

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public abstract void Reset();

        /// <summary>
        /// Satisfies ICloneable; each subclass decides what the copy contains.
        /// </summary>
        public abstract Object Clone();

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public abstract bool ShouldSerializeFontData();

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public abstract void ResetFontData();

        /// <summary>
        /// Returns the image this appearance has for the specified image idx
        /// </summary>
        /// <param name="imageList">the control's image list or null</param>
        /// <remarks>
        /// GetImage figures out which image to return depending
        /// on the order of precedence for the different image levels
        /// </remarks>
        public abstract Image GetImage(MonoImageList imageList);

        /// <summary>
        /// Single-flag form of HavePropertiesBeenSet.
        /// </summary>
        public abstract bool HasPropertyBeenSet(MonoAppearancePropFlags requestedProp);

        /// <summary>
        /// Returns whether any of the specified subproperties have been set in
        /// this appearance
        /// </summary>
        /// <param name="propertiesToCheck">properties to check</param>
        /// <seealso cref="MonoAppearancePropFlags"/>
        public abstract bool HavePropertiesBeenSet(MonoAppearancePropFlags propertiesToCheck);

        /// <summary>
        /// Creates a new font instance based on the font information in this appearance,
        /// and a base font, if any of the properties have been 
        /// </summary>
        /// <param name="baseFont">the base font the new</param>
        /// <param name="scalingFactor">scaling factor</param>
        /// <returns>the resulting font Object</returns>
        public abstract Font CreateFont(Font baseFont,float scalingFactor);

        /// <summary>
        /// Creates a new font instance based on the font information in this appearance,
        /// and a base font, if any of the properties have been 
        /// </summary>
        /// <param name="baseFont">the base font the new</param>
        /// <returns>the resulting font Object</returns>
        public abstract Font CreateFont(Font baseFont);

        /// <summary>
        /// Determine image to display for StateButton based on state appearance
        /// </summary>
        /// <param name="enabled">StateButton is enabled (not Disabled!)</param>
        /// <returns>image to display</returns>
        public abstract Image GetImageBackground(bool enabled);

        #endregion

        /// <summary>
        /// Read-only from outside; the value comes only from the constructors or from subclass
        /// writes to internalIDValue.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.ComponentModel.Browsable(false)]
        public int InternalID
        {
            get { return this.internalIDValue; }
        }

        /// <summary>
        /// Internal accessor pair over the private holder field, with no checks on assignment.
        /// </summary>
        internal MonoAppearanceHolder Holder
        {
            get { return this.holder; }
            set { this.holder = value; }
        }

        /// <summary>
        /// Overridden only to add the Hidden serialization attribute; both accessors defer straight
        /// to the base Key.
        /// </summary>
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public override string Key
        {
            get
            {
                return base.Key;
            }
            set
            {
                base.Key = value;
            }
        }

        /// <summary>
        /// Returns Image typed as object, and subclasses may override it to supply something else.
        /// </summary>
        internal virtual object ImageInternal
        {
            get { return this.Image; }
        }

        #region IEquatable<MonoAppearance> implementation

        /// <summary>
        /// Reduces an object to the appearance that identity is judged by. A LinkedAppearance maps
        /// to its root when it has one and to null when it does not; anything else is cast to
        /// MonoAppearance, so a null input or an unrelated type also gives null.
        /// </summary>
        private static MonoAppearance ExtractRootAppearance(object obj)
        {
            if (obj is Allabex.Core.MonoControls.LinkedAppearance)
                return ((LinkedAppearance)obj).HasRootAppearance ? ((LinkedAppearance)obj).RootMonoAppearance : null;

            return obj as MonoAppearance;
        }

        /// <summary>
        /// Two objects are equal when they are the same reference or when both resolve to the same
        /// non-null root. For example, two linked appearances pointing at one root compare equal,
        /// and each also equals that root itself.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
                return true;

            // Requiring a non-null root for this object stops two unlinked objects from matching
            // merely because both resolve to null, since ReferenceEquals(null, null) is true.
            return ExtractRootAppearance(this) != null && object.ReferenceEquals(ExtractRootAppearance(this), ExtractRootAppearance(obj));
        }

        /// <summary>
        /// Keeps hashing consistent with Equals: an object whose root is another instance takes
        /// that root's hash, so every link to one root lands in the same bucket as the root.
        /// </summary>
        public override int GetHashCode()
        {
            MonoAppearance root = ExtractRootAppearance(this)
                            ;
            // When the root is this object, calling root.GetHashCode() would re-enter this same
            // override without end, so that case, and the no-root case, use the base hash instead.
            return ((root != null && !object.ReferenceEquals(root, this)) ? root.GetHashCode() : base.GetHashCode());
        }

        #endregion

        #region	ShouldSerializeXXX, ResetXXX

        /// <summary>
        /// The designer locates ShouldSerializeX and ResetX methods by name through reflection, so
        /// renaming either side of a pair quietly breaks persistence or the reset command for that
        /// property.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected bool ShouldSerializeBackColor()
        {
            // Masks out one bit: if NonDefaultSettings contains the BackColor flag, the AND is
            // non-zero and the colour is persisted; otherwise the AND is 0 and the designer skips
            // it.
            return (0 != (this.NonDefaultSettings & MonoAppearancePropFlags.BackColor));
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected bool ShouldSerializeBackColor2()
        {
            return (0 != (this.NonDefaultSettings & MonoAppearancePropFlags.BackColor2));
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected bool ShouldSerializeBackColorDisabled()
        {
            return (0 != (this.NonDefaultSettings & MonoAppearancePropFlags.BackColorDisabled));
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected bool ShouldSerializeBackColorDisabled2()
        {
            return (0 != (this.NonDefaultSettings & MonoAppearancePropFlags.BackColorDisabled2));
        }

        /// <summary>
        /// Writes Color.Empty through the abstract setter; whether that also clears the matching
        /// NonDefaultSettings bit depends on the subclass setter.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void ResetBackColor()
        {
            this.BackColor = Color.Empty;
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void ResetBackColorDisabled()
        {
            this.BackColorDisabled = Color.Empty;
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void ResetBackColor2()
        {
            this.BackColor2 = Color.Empty;
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void ResetBackColorDisabled2()
        {
            this.BackColorDisabled2 = Color.Empty;
        }


        /// <summary>
        /// Same single-bit test against the BackColorAlpha flag.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected bool ShouldSerializeBackColorAlpha()
        {
            return (0 != (this.NonDefaultSettings & MonoAppearancePropFlags.BackColorAlpha));
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void ResetBackColorAlpha()
        {
            // MonoAlpha.Default is the reset value for this and every other MonoAlpha property in
            // this class.
            this.BackColorAlpha = MonoAlpha.Default;
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected bool ShouldSerializeBackHatchStyle()
        {
            return (0 != (this.NonDefaultSettings & MonoAppearancePropFlags.BackHatchStyle));
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void ResetBackHatchStyle()
        {
            // Enum properties reset to their own Default member, while colour properties reset to
            // Color.Empty.
            this.BackHatchStyle = MonoBackHatchStyle.Default;
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected bool ShouldSerializeBackGradientAlignment()
        {
            return (0 != (this.NonDefaultSettings & MonoAppearancePropFlags.BackGradientAlignment));
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void ResetBackGradientAlignment()
        {
            this.BackGradientAlignment = MonoGradientAlignment.Default;
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected bool ShouldSerializeBackGradientStyle()
        {
            return (0 != (this.NonDefaultSettings & MonoAppearancePropFlags.BackGradientStyle));
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void ResetBackGradientStyle()
        {
            this.BackGradientStyle = MonoGradientStyle.Default;
        }

        /// <summary>
        /// Foreground colours follow the same flag test and Color.Empty reset as the back colours.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected bool ShouldSerializeForeColor()
        {
            return (0 != (this.NonDefaultSettings & MonoAppearancePropFlags.ForeColor));
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected bool ShouldSerializeForeColorDisabled()
        {
            return (0 != (this.NonDefaultSettings & MonoAppearancePropFlags.ForeColorDisabled));
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void ResetForeColor()
        {
            this.ForeColor = Color.Empty;
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void ResetForeColorDisabled()
        {
            this.ForeColorDisabled = Color.Empty;
        }

        /// <summary>
        /// Tests the ForegroundAlpha bit; ResetForegroundAlpha below restores MonoAlpha.Default.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected bool ShouldSerializeForegroundAlpha()
        {
            return (0 != (this.NonDefaultSettings & MonoAppearancePropFlags.ForegroundAlpha));
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void ResetForegroundAlpha()
        {
            this.ForegroundAlpha = MonoAlpha.Default;
        }

        /// <summary>
        /// Border colours, including the 3D base colour, use the same single-bit test and
        /// Color.Empty reset.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected bool ShouldSerializeBorderColor()
        {
            return (0 != (this.NonDefaultSettings & MonoAppearancePropFlags.BorderColor));
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void ResetBorderColor()
        {
            this.BorderColor = Color.Empty;
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected bool ShouldSerializeBorderColor2()
        {
            return (0 != (this.NonDefaultSettings & MonoAppearancePropFlags.BorderColor2));
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void ResetBorderColor2()
        {
            this.BorderColor2 = Color.Empty;
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected bool ShouldSerializeBorderColor3DBase()
        {
            return (0 != (this.NonDefaultSettings & MonoAppearancePropFlags.BorderColor3DBase));
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void ResetBorderColor3DBase()
        {
            this.BorderColor3DBase = Color.Empty;
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected bool ShouldSerializeBorderAlpha()
        {
            return (0 != (this.NonDefaultSettings & MonoAppearancePropFlags.BorderAlpha));
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void ResetBorderAlpha()
        {
            this.BorderAlpha = MonoAlpha.Default;
        }

        /// <summary>
        /// Persisted only while the TextTrimming bit is set; the reset writes
        /// MonoTextTrimming.Default.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected bool ShouldSerializeTextTrimming()
        {
            return (0 != (this.NonDefaultSettings & MonoAppearancePropFlags.TextTrimming));
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void ResetTextTrimming()
        {
            this.TextTrimming = MonoTextTrimming.Default;
        }

        /// <summary>
        /// Tests the TextHAlign bit, even though the enum property itself is hidden from code
        /// generation and its value travels through the string form.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected bool ShouldSerializeTextHAlign()
        {
            return (0 != (this.NonDefaultSettings & MonoAppearancePropFlags.TextHAlign));
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void ResetTextHAlign()
        {
            // Writes MonoHAlign.Default, the same value the string setter falls back to on bad
            // input.
            this.TextHAlign = MonoHAlign.Default;
        }



        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected bool ShouldSerializeTextVAlign()
        {
            return (0 != (this.NonDefaultSettings & MonoAppearancePropFlags.TextVAlign));
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void ResetTextVAlign()
        {
            this.TextVAlign = MonoVAlign.Default;
        }

        /// <summary>
        /// Image alignment has no string form, so these methods act on the enum properties
        /// directly.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected bool ShouldSerializeImageHAlign()
        {
            return (0 != (this.NonDefaultSettings & MonoAppearancePropFlags.ImageHAlign));
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void ResetImageHAlign()
        {
            this.ImageHAlign = MonoHAlign.Default;
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected bool ShouldSerializeImageVAlign()
        {
            return (0 != (this.NonDefaultSettings & MonoAppearancePropFlags.ImageVAlign));
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void ResetImageVAlign()
        {
            this.ImageVAlign = MonoVAlign.Default;
        }

        /// <summary>
        /// Tests the Cursor bit; the reset writes null rather than any cursor object.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected bool ShouldSerializeCursor()
        {
            return (0 != (this.NonDefaultSettings & MonoAppearancePropFlags.Cursor));
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void ResetCursor()
        {
            this.Cursor = null;
        }

        /// <summary>
        /// Returns false whatever NonDefaultSettings holds, so the designer never writes Image into
        /// code even when one is set; ResetImage still lets the user clear it.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected bool ShouldSerializeImage()
        {
            return false;
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void ResetImage()
        {
            this.Image = null;
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected bool ShouldSerializeImageAlpha()
        {
            return (0 != (this.NonDefaultSettings & MonoAppearancePropFlags.ImageAlpha));
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void ResetImageAlpha()
        {
            this.ImageAlpha = MonoAlpha.Default;
        }

        /// <summary>
        /// Unlike Image, the background image is persisted whenever its flag bit is set.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected bool ShouldSerializeImageBackground()
        {
            return (0 != (this.NonDefaultSettings & MonoAppearancePropFlags.ImageBackground));
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void ResetImageBackground()
        {
            this.ImageBackground = null;
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected bool ShouldSerializeImageBackgroundAlpha()
        {
            return (0 != (this.NonDefaultSettings & MonoAppearancePropFlags.ImageBackgroundAlpha));
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void ResetImageBackgroundAlpha()
        {
            this.ImageBackgroundAlpha = MonoAlpha.Default;
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected bool ShouldSerializeImageBackgroundOrigin()
        {
            return (0 != (this.NonDefaultSettings & MonoAppearancePropFlags.ImageBackgroundOrigin));
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void ResetImageBackgroundOrigin()
        {
            // Resets to the Relative member rather than a Default member.
            this.ImageBackgroundOrigin = MonoImageBackgroundOrigin.Relative;
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected bool ShouldSerializeImageBackgroundStyle()
        {
            return (0 != (this.NonDefaultSettings & MonoAppearancePropFlags.ImageBackgroundStyle));
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void ResetImageBackgroundStyle()
        {
            this.ImageBackgroundStyle = MonoImageBackgroundStyle.Default;
        }

        /// <summary>
        /// Tests the AlphaLevel bit; the reset below writes 0.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected bool ShouldSerializeAlphaLevel()
        {
            return (0 != (this.NonDefaultSettings & MonoAppearancePropFlags.AlphaLevel));
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public void ResetAlphaLevel()
        {
            this.AlphaLevel = (short)0;
        }


        #region ADDITION_3

		/// <summary>
		/// Same bit test as the other alpha properties, but against the ThemedElementAlpha flag.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected bool ShouldSerializeThemedElementAlpha()
		{
			return (0 != (this.NonDefaultSettings & Allabex.Core.MonoControls.MonoAppearancePropFlags.ThemedElementAlpha));
		}


		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public void ResetThemedElementAlpha()
		{
			this.ThemedElementAlpha = MonoAlpha.Default;
		}


		/// <summary>
		/// Persisted only while its own bit is set; the reset writes the Empty margins value.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected bool ShouldSerializeImageBackgroundStretchMargins()
		{
			return (0 != (this.NonDefaultSettings & Allabex.Core.MonoControls.MonoAppearancePropFlags.ImageBackgroundStretchMargins));
		}


		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public void ResetImageBackgroundStretchMargins()
		{
			this.ImageBackgroundStretchMargins = MonoImageBackgroundStretchMargins.Empty;
		}

		/// <summary>
		/// Parses text into the enum type of defaultValue and returns defaultValue when parsing
		/// fails. Because the target type comes from the fallback's runtime type, each caller picks
		/// the target enum simply by passing one of its members.
		/// </summary>
		private static System.Enum StringToEnum(string value, System.Enum defaultValue)
		{
			System.Enum retValue = defaultValue;
			try
			{
				// Parsing ignores case, and Enum.Parse also accepts a numeric string such as "1"
				// even when no member has that value. Null, empty or unknown names throw here and
				// are swallowed by the empty catch, leaving retValue at the default.
				retValue = (System.Enum)System.Enum.Parse(defaultValue.GetType(), value, true);
			}

			catch {}

			return retValue;
			
		}

		/// <summary>
		/// Tests the ImageBackgroundDisabled bit; the reset writes null.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected bool ShouldSerializeImageBackgroundDisabled()
		{
			return (0 != (this.NonDefaultSettings & Allabex.Core.MonoControls.MonoAppearancePropFlags.ImageBackgroundDisabled));
		}


		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public void ResetImageBackgroundDisabled()
		{
			this.ImageBackgroundDisabled = null;
		}




		#region ADDITION_6
		/// <summary>
		/// Returns false unconditionally, so the style library name is never written by the
		/// designer whatever value it holds.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected bool ShouldSerializeStyleLibraryName()
		{
			return false;
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public void ResetStyleLibraryName()
		{
			// Null is the reset value for both style-name properties.
			this.StyleLibraryName = null;
		}

		/// <summary>
		/// Likewise never persisted, regardless of the resource name's value.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected bool ShouldSerializeStyleResourceName()
		{
			return false;
		}



		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public void ResetStyleResourceName()
		{
			this.StyleResourceName = null;
		}

		#endregion


		#endregion

        #endregion

        #region constructors

        /// <summary>
        /// Leaves internalIDValue at 0.
        /// </summary>
        protected MonoAppearanceBase() : base()
        { }

        /// <summary>
        /// Default class constructor
        /// </summary>
        /// <param name="key">the key for this Object</param>
        protected MonoAppearanceBase(string key) : base(key)
        { }

        /// <summary>
        /// Passes the key to the base object and records the id that InternalID later returns.
        /// </summary>
        protected MonoAppearanceBase(string key, int id) : base(key)
        {
            this.internalIDValue = id;
        }

        /// <summary>
        /// Calls the parameterless base constructor implicitly, so only the id is set here and the
        /// key keeps whatever default the base gives it.
        /// </summary>
        protected MonoAppearanceBase(int id)
        {
            this.internalIDValue = id;
        }

        #endregion constructors

    }
}
