namespace Allabex.Core.MonoControls {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// MonoAppearanceData is a content container struct which can be used in cases where we need clonable lightweight
    /// appearance objects which don't require the features provided by controls.
    /// The MonoAppearanceData object takes up significantly less space, because it is a struct rather than an object.  
    /// </summary>
    public partial struct MonoAppearanceData
        {
            #region Private Variables

            private object image;                           // Type = Object (internal resource key, an image or a string)
            private System.Drawing.Image imageBackground;       // Type = Image
            private MonoAppearance owner;
            private Color backColor;                        // Type = Color
            private Color backColor2;						// Type = Color
            private Color foreColor;                        // Type = Color
            private Color backColorDisabled;                // Type = Color
            private Color backColorDisabled2;				// Type = Color
            private Color foreColorDisabled;                // Type = Color
            private Color borderColor;                      // Type = Color
            private Color borderColor2;                     // Type = Color
            private Color borderColor3DBase;                // Type = Color
            private MonoFontData fontData;                  // Type = MonoFontData
            private MonoCursor monoCursor;                  // Type = MonoCursor

            private byte imageAlpha;                        // Type = MonoAlpha
            private byte imageBackgroundAlpha;              // Type = MonoAlpha
            private byte imageHAlign;                       // Type = MonoHAlign
            private byte imageVAlign;                       // Type = MonoVAlign
            private byte textHAlign;                        // Type = MonoHAlign
            private byte textVAlign;                        // Type = MonoVAlign
            private byte imageBackgroundOrigin;             // Type = MonoImageBackgroundOrigin
            private byte imageBackgroundStyle;              // Type = MonoImageBackgroundStyle
            private byte alphaLevel;                        // Type = short (0-255)
            private byte borderAlpha;                       // Type = MonoAlpha
            private byte backColorAlpha;                    // Type = MonoAlpha
            private byte foregroundAlpha;                   // Type = MonoAlpha
            private byte textTrimming;                      // Type = MonoTextTrimming
            private byte backGradientStyle;                 // Type = MonoGradientStyle
            private byte themedElementAlpha;                // Type = MonoAlpha
            private byte backHatchStyle;                    // Type = MonoBackHatchStyle
            private byte backGradientAlignment;             // Type = MonoGradientAlignment

            private MonoAppearancePropFlags nonDefaultSettings; // Type = MonoAppearancePropFlags
            private MonoImageBackgroundStretchMargins _monoImageBackgroundStretchMargins;

            private System.Drawing.Image imageBackgroundDisabled;
            #endregion
            #region Properties

        /// <summary>
        /// Setting the owner to an object that is already attached does nothing. Attaching a new
        /// owner while font data already exists raises OnFontDataCreated, so the owner learns about
        /// fonts created before it was attached.
        /// </summary>
        internal MonoAppearance Owner {
            get {
                return this.owner;
            }
            set {
                if ((object)this.owner == (object)value) {
                    return;
                }
                this.owner = value;
                if (!this.HasFontDataBeenCreated || this.owner == null) {
                    return;
                }
                this.owner.OnFontDataCreated();
            }
        }

        public MonoAlpha BackColorAlpha {
            get {
                return (MonoAlpha)this.backColorAlpha;
            }
            set {
                if (this.backColorAlpha != (int)value) {
                    this.backColorAlpha = (byte)value;
                    // Alpha and enum properties store only the low byte of the enum value, so enum
                    // values outside 0..255 would wrap. The flag clears only when the value equals
                    // the enum's Default member.
                    this.MaintainNonDefaultFlags(MonoAppearancePropFlags.BackColorAlpha, value == MonoAlpha.Default);
                    if (this.owner != null) {
                        this.owner.NotifyPropChange(MonoAppearancePropIds.BackColorAlpha);
                        return;
                    }
                }
            }
        }

            /// <summary>Gets/sets the background hatch style. Used to draw a background hatch in a control.</summary>
        public MonoBackHatchStyle BackHatchStyle {
            get {
                return (MonoBackHatchStyle)this.backHatchStyle;
            }
            set {
                if (this.backHatchStyle != (int)value) {
                    this.backHatchStyle = (byte)value;
                    this.MaintainNonDefaultFlags(MonoAppearancePropFlags.BackHatchStyle, value == MonoBackHatchStyle.Default);
                    if (this.owner != null) {
                        this.owner.NotifyPropChange(MonoAppearancePropIds.BackHatchStyle);
                        return;
                    }
                }
            }
        }

            /// <summary>
            /// Gets/sets the BackColor alignment when using the MonoGradientStyles <seealso cref="MonoGradientStyle.DiagonalForward"/> or
            /// <seealso cref="MonoGradientStyle.DiagonalBackward"/>
            /// </summary>
        public MonoGradientAlignment BackGradientAlignment {
            get {
                return (MonoGradientAlignment)this.backGradientAlignment;
            }
            set {
                if (this.backGradientAlignment != (int)value) {
                    this.backGradientAlignment = (byte)value;
                    this.MaintainNonDefaultFlags(MonoAppearancePropFlags.BackGradientAlignment, value == MonoGradientAlignment.Default);
                    if (this.owner != null) {
                        this.owner.NotifyPropChange(MonoAppearancePropIds.BackGradientAlignment);
                        return;
                    }
                }
            }
        }

        public MonoGradientStyle BackGradientStyle {
            get {
                return (MonoGradientStyle)this.backGradientStyle;
            }
            set {
                if (this.backGradientStyle != (int)value) {
                    this.backGradientStyle = (byte)value;
                    this.MaintainNonDefaultFlags(MonoAppearancePropFlags.BackGradientStyle, value == MonoGradientStyle.Default);
                    if (this.owner != null) {
                        this.owner.NotifyPropChange(MonoAppearancePropIds.BackGradientStyle);
                        return;
                    }
                }
            }
        }

            /// <summary>Gets/sets the background color.</summary>
        public System.Drawing.Color BackColor {
            get {
                return this.backColor;
            }
            set {
                // For colour properties the flag is updated on every assignment, including
                // unchanged values. Empty means default. Without an owner the value is stored
                // without a change check, because nobody is notified.
                this.MaintainNonDefaultFlags(MonoAppearancePropFlags.BackColor, value.IsEmpty);
                if (this.owner == null) {
                    this.backColor = value;
                    return;
                }
                else if (this.backColor != value) {
                    this.backColor = value;
                    this.owner.NotifyPropChange(MonoAppearancePropIds.BackColor);
                    return;
                }
            }
        }
            
            /// <summary>Gets/sets the secondary background color which is used when only two colors are used in a gradient
            /// operation.</summary>
        public System.Drawing.Color BackColor2 {
            get {
                return this.backColor2;
            }
            set {
                this.MaintainNonDefaultFlags(MonoAppearancePropFlags.BackColor2, value.IsEmpty);
                if (this.owner == null) {
                    this.backColor2 = value;
                    return;
                }
                else if (this.backColor2 != value) {
                    this.backColor2 = value;
                    this.owner.NotifyPropChange(MonoAppearancePropIds.BackColor2);
                    return;
                }
            }
        }

            /// <summary>Gets/sets the background disabled color. Used instead of BackColor when the owning control is disabled
            /// and does not support the disabled state using BackColor color.</summary>
        public System.Drawing.Color BackColorDisabled {
            get {
                return this.backColorDisabled;
            }
            set {
                this.MaintainNonDefaultFlags(MonoAppearancePropFlags.BackColorDisabled, value.IsEmpty);
                if (this.owner == null) {
                    this.backColorDisabled = value;
                    return;
                }
                else if (this.backColorDisabled != value) {
                    this.backColorDisabled = value;
                    this.owner.NotifyPropChange(MonoAppearancePropIds.BackColorDisabled);
                    return;
                }
            }
        }
            
            /// <summary>Gets/sets the secondard disabled background color.</summary>
        public System.Drawing.Color BackColorDisabled2 {
            get {
                return this.backColorDisabled2;
            }
            set {
                this.MaintainNonDefaultFlags(MonoAppearancePropFlags.BackColorDisabled2, value.IsEmpty);
                if (this.owner == null) {
                    this.backColorDisabled2 = value;
                    return;
                }
                else if (this.backColorDisabled2 != value) {
                    this.backColorDisabled2 = value;
                    this.owner.NotifyPropChange(MonoAppearancePropIds.BackColorDisabled2);
                    return;
                }
            }
        }
            
            /// <summary>Gets/sets the level of alpha transparency. (0=Transparent, 255=Opaque.)</summary>
            public short AlphaLevel                        
        {
                get
                {
                    return this.alphaLevel;
                }
                set 
                {             
                    // Equal values return before the range check, so assigning the current value
                    // never throws.
                    if (this.alphaLevel == value)
                        return;
                    
                    if (value < 0 || value > 255)
                        throw new System.ArgumentOutOfRangeException("LE_ArgumentOutOfRangeException_1");

                    this.alphaLevel = (byte)value;
                    // For AlphaLevel, zero counts as the default, so an explicit 0 (fully
                    // transparent) clears the flag and reads as unset.
                    this.MaintainNonDefaultFlags(MonoAppearancePropFlags.AlphaLevel, value == 0);

                    if (this.owner != null)
                        this.owner.NotifyPropChange(MonoAppearancePropIds.AlphaLevel);
                }
            }

            /// <summary>Gets/sets the level of alpha transparency for the foreground color (text, foreground images.)</summary>
            public MonoAlpha ForegroundAlpha
            {
                get
                {
                    return (MonoAlpha)this.foregroundAlpha;
                }
                set 
                {             
                    if (this.foregroundAlpha == (int)value)
                        return;
                    
                    this.foregroundAlpha = (byte)value;
                    this.MaintainNonDefaultFlags(MonoAppearancePropFlags.ForegroundAlpha, value == MonoAlpha.Default);

                    if (this.owner != null)
                        this.owner.NotifyPropChange(MonoAppearancePropIds.ForegroundAlpha);
                }
            }

            /// <summary>Gets/sets the foreground color.</summary>
            public Color ForeColor {
                get {
                    return this.foreColor;
                }
                set {
                    this.MaintainNonDefaultFlags(MonoAppearancePropFlags.ForeColor, value.IsEmpty);
                    if (this.owner == null) {
                        this.foreColor = value;
                        return;
                    }
                    else if (this.foreColor != value) {
                        this.foreColor = value;
                        this.owner.NotifyPropChange(MonoAppearancePropIds.ForeColor);
                        return;
                    }
                }
            }
            
            /// <summary>Gets/sets the disabled foreground color. Used instead of the ForeColor in situations when the
            /// control is disabled and does not support the disabled state using the ForeColor.</summary>
            public Color ForeColorDisabled {
                get {
                    return this.foreColorDisabled;
                }
                set {
                    this.MaintainNonDefaultFlags(MonoAppearancePropFlags.ForeColorDisabled, value.IsEmpty);
                    if (this.owner == null) {
                        this.foreColorDisabled = value;
                        return;
                    }
                    else if (this.foreColorDisabled != value) {
                        this.foreColorDisabled = value;
                        this.owner.NotifyPropChange(MonoAppearancePropIds.ForeColorDisabled);
                        return;
                    }
                }
            }

            /// <summary>Gets/sets the level of alpha transparency for borders.</summary>
            public MonoAlpha BorderAlpha
            {
                get
                {
                    return (MonoAlpha)this.borderAlpha;
                }
                set 
                {             
                    if (this.borderAlpha == (int)value)
                        return;
                    
                    this.borderAlpha = (byte)value;
                    this.MaintainNonDefaultFlags(MonoAppearancePropFlags.BorderAlpha, value == MonoAlpha.Default);

                    if (this.owner != null)
                        this.owner.NotifyPropChange(MonoAppearancePropIds.BorderAlpha);
                }
            }
            #region DisabledBackColors

            /// <summary>Gets/sets the border color.</summary>
            public Color BorderColor {
                get {
                    return this.borderColor;
                }
                set {
                    this.MaintainNonDefaultFlags(MonoAppearancePropFlags.BorderColor, value.IsEmpty);
                    if (this.owner == null) {
                        this.borderColor = value;
                        return;
                    }
                    else if (this.borderColor != value) {
                        this.borderColor = value;
                        this.owner.NotifyPropChange(MonoAppearancePropIds.BorderColor);
                        return;
                    }
                }
            }
            
            /// <summary>Gets/sets the secondary border color.</summary>
            public Color BorderColor2 {
                get {
                    return this.borderColor2;
                }
                set {
                    this.MaintainNonDefaultFlags(MonoAppearancePropFlags.BorderColor2, value.IsEmpty);
                    if (this.owner == null) {
                        this.borderColor2 = value;
                        return;
                    }
                    else if (this.borderColor2 != value) {
                        this.borderColor2 = value;
                        this.owner.NotifyPropChange(MonoAppearancePropIds.BorderColor2);
                        return;
                    }
                }
            }

        /// <summary>Gets/sets the border color for the three-dimensional base for glassy borders.</summary>
            public Color BorderColor3DBase {
                get {
                    return this.borderColor3DBase;
                }
                set {
                    this.MaintainNonDefaultFlags(MonoAppearancePropFlags.BorderColor3DBase, value.IsEmpty);
                    if (this.owner == null) {
                        this.borderColor3DBase = value;
                        return;
                    }
                    else if (this.borderColor3DBase != value) {
                        this.borderColor3DBase = value;
                        this.owner.NotifyPropChange(MonoAppearancePropIds.BorderColor3DBase);
                        return;
                    }
                }
            }

            /// <summary>Gets the MonoFontData containing information about the font to be used on the element described by
            /// the MonoAppearance object.</summary>
            /// <remarks>The MonoFontData object is created on first access if it does not exist yet.</remarks>
            public MonoFontData FontData {
            // FontData is never null after this getter. The first read creates the object and
            // tells the owner, so a plain read can change HasFontDataBeenCreated and fire the
            // notification.
            get {
                if (this.fontData == null) {
                    this.fontData = new MonoFontData();
                    if (this.owner != null) {
                        this.owner.OnFontDataCreated();
                    }
                }
                return this.fontData;
            }
        }
            [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Advanced)]
            public bool HasFontData {
            get {
                // Font data that exists but has nothing to serialize counts as absent.
                // HasFontDataBeenCreated, by contrast, only tests for existence.
                return this.fontData != null && this.fontData.ShouldSerialize();
            }
        }

        internal bool HasFontDataBeenCreated {
            get {
                return this.fontData != null;
            }
        }

            /// <summary>Gets/sets the origin point for ImageBackground display.</summary>
        public MonoImageBackgroundOrigin ImageBackgroundOrigin {
            get {
                return (MonoImageBackgroundOrigin)this.imageBackgroundOrigin;
            }
            set {
                if ((int)value != this.imageBackgroundOrigin) {
                    this.imageBackgroundOrigin = (byte)value;
                    // For this property the default is Relative rather than a Default member, so
                    // assigning Relative clears the flag.
                    this.MaintainNonDefaultFlags(MonoAppearancePropFlags.ImageBackgroundOrigin, value == MonoImageBackgroundOrigin.Relative);
                    if (this.owner != null) {
                        this.owner.NotifyPropChange(MonoAppearancePropIds.ImageBackgroundOrigin);
                        return;
                    }
                }
            }
        }

            /// <summary>Gets/sets the style of display for ImageBackground.</summary>
        public MonoImageBackgroundStyle ImageBackgroundStyle {
            get {
                return (MonoImageBackgroundStyle)this.imageBackgroundStyle;
            }
            set {
                if ((int)value != this.imageBackgroundStyle) {
                    this.imageBackgroundStyle = (byte)value;
                    this.MaintainNonDefaultFlags(MonoAppearancePropFlags.ImageBackgroundStyle, value == MonoImageBackgroundStyle.Default);
                    if (this.owner != null) {
                        this.owner.NotifyPropChange(MonoAppearancePropIds.ImageBackgroundStyle);
                        return;
                    }
                }
            }
        }

            /// <summary>Gets/sets the user interface cursor.</summary>
            public MonoCursor Cursor {
                get {
                    return this.monoCursor;
                }
                set {
                // For Cursor, equality is tested with ==, which uses an overload when MonoCursor
                // defines one and reference identity otherwise. A null cursor counts as the
                // default.
                if (value == this.monoCursor) {
                    return;
                }
                this.monoCursor = value;
                    this.MaintainNonDefaultFlags(MonoAppearancePropFlags.Cursor, value == null);
                    if (this.owner != null) {
                        this.owner.NotifyPropChange(MonoAppearancePropIds.Cursor);
                        return;
                    }
                }
            }
            
            
            /// <summary>Gets/sets the text display trimming style.</summary>
            public MonoTextTrimming TextTrimming {
                get {
                    return (MonoTextTrimming)this.textTrimming;
                }
                set {
                    if ((int)value != this.textTrimming)
                    {
                        this.textTrimming = (byte)value;
                        this.MaintainNonDefaultFlags(MonoAppearancePropFlags.TextTrimming, value == MonoTextTrimming.Default);
                        if (this.owner != null) {
                            this.owner.NotifyPropChange(MonoAppearancePropIds.TextTrimming);
                            return;
                        }
                    }
                }
            }
            
            #endregion DisabledBackColors
            #region TextAndAlignment
            
            /// <summary>Gets/sets the horizontal content alignment for the text.</summary>
            public MonoHAlign TextHAlign {
                get {
                    return (MonoHAlign)this.textHAlign;
                }
                set {
                    if ((int)value != this.textHAlign) {
                        this.textHAlign = (byte)value;
                        this.MaintainNonDefaultFlags(MonoAppearancePropFlags.TextHAlign, value == MonoHAlign.Default);
                        if (this.owner != null) {
                            this.owner.NotifyPropChange(MonoAppearancePropIds.TextHAlign);
                            return;
                        }
                    }
                }
            }

            /// <summary>Gets/sets the vertical content alignment for the text.</summary>
            public MonoVAlign TextVAlign {
                get {
                    return (MonoVAlign)this.textVAlign;
                }
                set {
                    if ((int)value != this.textVAlign) {
                        this.textVAlign = (byte)value;
                        this.MaintainNonDefaultFlags(MonoAppearancePropFlags.TextVAlign, value == MonoVAlign.Default);
                        if (this.owner != null) {
                            this.owner.NotifyPropChange(MonoAppearancePropIds.TextVAlign);
                            return;
                        }
                    }
                }
            }

            /// <summary>Gets/sets the horizontal content alignment for the image.</summary>
            public MonoHAlign ImageHAlign {
                get {
                    return (MonoHAlign)this.imageHAlign;
                }
                set {
                    if ((int)value != this.imageHAlign) {
                        this.imageHAlign = (byte)value;
                        this.MaintainNonDefaultFlags(MonoAppearancePropFlags.ImageHAlign, value == MonoHAlign.Default);
                        if (this.owner != null) {
                            this.owner.NotifyPropChange(MonoAppearancePropIds.ImageHAlign);
                            return;
                        }
                    }
                }
            }

            /// <summary>Gets/sets the vertical content alignment for the image.</summary>
            public MonoVAlign ImageVAlign {
                get {
                    return (MonoVAlign)this.imageVAlign;
                }
                set {
                    if ((int)value != this.imageVAlign) {
                        this.imageVAlign = (byte)value;
                        this.MaintainNonDefaultFlags(MonoAppearancePropFlags.ImageVAlign, value == MonoVAlign.Default);
                        if (this.owner != null) {
                            this.owner.NotifyPropChange(MonoAppearancePropIds.ImageVAlign);
                            return;
                        }
                    }
                }
            }
            #endregion TextAndAlignment
            #region Images
            /// <summary>Gets/sets the background image which appears behind foreground content.</summary>
            public System.Drawing.Image ImageBackground {
                 get {
                    return this.imageBackground;
                }
                set {
                    if ((System.Object)value == (System.Object)this.imageBackground) {
                        return;
                    }
                    this.imageBackground = value;
                    this.MaintainNonDefaultFlags(MonoAppearancePropFlags.ImageBackground, value == null);
                    if (this.owner != null) {
                        this.owner.NotifyPropChange(MonoAppearancePropIds.ImageBackground);
                        return;
                    }
                }
            }
            
            /// <summary>Gets/sets the alpha transparency setting for the image background.</summary>
            public MonoAlpha ImageBackgroundAlpha {
                get {
                    return (MonoAlpha)this.imageBackgroundAlpha;
                }
                set {
                    if ((int)value != this.imageBackgroundAlpha) {
                        this.imageBackgroundAlpha = (byte)value;
                        this.MaintainNonDefaultFlags(MonoAppearancePropFlags.ImageBackgroundAlpha, value == MonoAlpha.Default);
                        if (this.owner != null) {
                            this.owner.NotifyPropChange(MonoAppearancePropIds.ImageBackgroundAlpha);
                            return;
                        }
                    }
                }
            }
            
            /// <summary>Gets/sets the foreground image being used. Supports an image list key or System.Drawing.Image.</summary>
            public object Image {
                get {
                    return this.image;
                }
                set {
                    // The test here is reference identity on object, so a boxed int or a new
                    // string equal to the current key counts as a change and notifies the owner
                    // again.
                    if (value == this.image) {
                        return;
                    }
                    this.image = value;
                    this.MaintainNonDefaultFlags(MonoAppearancePropFlags.Image, value == null);
                    if (this.owner != null) {
                        this.owner.NotifyPropChange(MonoAppearancePropIds.Image);
                        return;
                    }
                }
            }

            /// <summary>Gets/sets the level of alpha transparency setting for the foreground image being used. 
            /// <seealso cref="MonoAppearancePropIds.Image"/></summary>
            public MonoAlpha ImageAlpha {
                get {
                    return (MonoAlpha)this.imageAlpha;
                }
                set {
                    if ((int)value != this.imageAlpha) 
                    {
                        this.imageAlpha = (byte)value;
                        this.MaintainNonDefaultFlags(MonoAppearancePropFlags.ImageAlpha, value == MonoAlpha.Default);
                        if (this.owner != null) {
                            this.owner.NotifyPropChange(MonoAppearancePropIds.ImageAlpha);
                            return;
                        }
                    }
                }
            }
            #endregion Images

            /// <summary>Gets/sets the level of alpha transparency setting for communication to themed elements.</summary>
            public MonoAlpha ThemedElementAlpha {
                get {
                    return (MonoAlpha)this.themedElementAlpha;
                }
                set {
                    if ((int)value != this.themedElementAlpha)
                    {
                        this.themedElementAlpha = (byte)value;
                        this.MaintainNonDefaultFlags(MonoAppearancePropFlags.ThemedElementAlpha, value == MonoAlpha.Default);
                        if (this.owner != null) {
                            this.owner.NotifyPropChange(MonoAppearancePropIds.ThemedElementAlpha);
                            return;
                        }
                    }
                }
            }

            /// <summary>Gets the MonoAppearancePropFlags which describe properties which have been changed from the default setting.</summary>
            [Browsable(false)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public MonoAppearancePropFlags NonDefaultSettings
            {
                // Font flags live in MonoFontData and are merged in here, so a font change counts
                // as a non-default setting even though this record's own flags omit it.
                get { return fontData != null ? nonDefaultSettings | fontData.NonDefaultSettings : nonDefaultSettings; }
            }

            /// <summary>Gets/sets the margins used when stretching the background image.</summary>
        public MonoImageBackgroundStretchMargins ImageBackgroundStretchMargins {
            get {
                // Reading the margins stores the shared Empty instance lazily, so later reads
                // return the same reference. Assigning Empty, or a value equal to it, clears the
                // flag.
                return this._monoImageBackgroundStretchMargins ?? (this._monoImageBackgroundStretchMargins = MonoImageBackgroundStretchMargins.Empty);
            }
            set {
                if ((object)this._monoImageBackgroundStretchMargins == (object)value) {
                    return;
                }

                this._monoImageBackgroundStretchMargins = value;
                this.MaintainNonDefaultFlags(MonoAppearancePropFlags.ImageBackgroundStretchMargins, MonoImageBackgroundStretchMargins.Empty.Equals(value));
                if (this.owner != null) {
                    this.owner.NotifyPropChange(MonoAppearancePropIds.ImageBackgroundStretchMargins);
                    return;
                }
            }
        }

        public System.Drawing.Image ImageBackgroundDisabled {
            get {
                return this.imageBackgroundDisabled;
            }
            set {
                if ((System.Object)value == (System.Object)this.imageBackgroundDisabled) {
                    return;
                }
                this.imageBackgroundDisabled = value;
                this.MaintainNonDefaultFlags(MonoAppearancePropFlags.ImageBackgroundDisabled, value == null);
                if (this.owner != null) {
                    this.owner.NotifyPropChange(MonoAppearancePropIds.ImageBackgroundDisabled);
                    return;
                }
            }
        }

            #endregion Properties
            #region Constructor

        /// <summary>
        /// Clone constructor: a struct copy shares every reference field with the source, so only
        /// fontData is replaced. Images, cursor, the image object and the stretch margins stay
        /// shared between source and copy. Font data with no non-default settings is dropped rather
        /// than cloned, so the copy reports HasFontDataBeenCreated as false in that case.
        /// </summary>
        private MonoAppearanceData(ref MonoAppearanceData source) {
                // Copy everything over first.
                this = source;
                
                // Now doing a real clone operation.
                if (this.fontData != null)
                    this.fontData = (int)this.fontData.NonDefaultSettings != 0
                                        ? this.fontData.Clone()
                                        : null;
                // The copy must not notify the source's owner; a cloned record starts detached and
                // needs InternalSetOwner or Owner to attach it again.
                this.owner = null;
            }
            #endregion Constructor
            #region Static Methods
            #region static public methods ConvertFromHatchStyle & ConvertToHatchStyle

            /// <summary>
            /// Converts from the .Net HatchStyle to the MonoBackHatchStyle.
            /// </summary>
            /// <param name="hatchStyle"></param>
            /// <returns></returns>
            public static MonoBackHatchStyle ConvertFromHatchStyle(HatchStyle hatchStyle)
            {
                // The MonoBackHatchStyle values are offset by two from the .Net HatchStyle values.
                return (MonoBackHatchStyle)((int)hatchStyle + 2);
            }

            /// <summary>
            /// Converts from the MonoBackHatchStyle to the .Net HatchStyle.
            /// </summary>
            /// <param name="monoBackHatchStyle"></param>
            /// <returns></returns>
            public static HatchStyle ConvertToHatchStyle(MonoBackHatchStyle monoBackHatchStyle)
            {
                // The MonoBackHatchStyle values are offset by two from the .Net HatchStyle values.
                if (monoBackHatchStyle == MonoBackHatchStyle.Default || monoBackHatchStyle == MonoBackHatchStyle.None)
                    throw new ArgumentOutOfRangeException("LE_ArgumentOutOfRangeException_137");

                // Inverse of ConvertFromHatchStyle: subtracting two maps a MonoBackHatchStyle back
                // onto the HatchStyle range, so a value of 2 becomes HatchStyle value 0. Default
                // and None are rejected above because they have no HatchStyle counterpart.
                return (HatchStyle)((int)monoBackHatchStyle - 2);
            }
            #endregion static public methods ConvertFromHatchStyle & ConvertToHatchStyle

            #region ContentAlignmentFromHVAlign

            /// <summary>Converts MonoHAlign and MonoVAlign into the .NET ContentAlignment object (enum.)</summary>
            /// <param name="halign">MonoHAlign horizontal alignment</param>
            /// <param name="valign">MonoVAlign vertical alignment</param>
            /// <returns><b>ContentAlignment</b> the .NET ContentAlignment enum value for the horizontal and vertical alignment passed as parameters.</returns>
            public static ContentAlignment ContentAlignmentFromHVAlign(MonoHAlign halign, MonoVAlign valign)
            {
                ContentAlignment retVal;
                
                // Any horizontal value other than Center or Right is treated as Left, and any
                // vertical value other than Top or Bottom as Middle. An unset (Default) alignment
                // therefore maps to MiddleLeft.
                switch (halign)
                {
                    case MonoHAlign.Center:
                        switch (valign)
                        {
                            case MonoVAlign.Top:
                                retVal = ContentAlignment.TopCenter;
                                break;
                            case MonoVAlign.Bottom:
                                retVal = ContentAlignment.BottomCenter;
                                break;
                            case MonoVAlign.Middle:
                            default:
                                retVal = ContentAlignment.MiddleCenter;
                                break;
                        }
                        break;
                    
                    case MonoHAlign.Right:
                        switch (valign)
                        {
                            case MonoVAlign.Top:
                                retVal = ContentAlignment.TopRight;
                                break;
                            case MonoVAlign.Bottom:
                                retVal = ContentAlignment.BottomRight;
                                break;
                            case MonoVAlign.Middle:
                            default:
                                retVal = ContentAlignment.MiddleRight;
                                break;
                        }
                        break;
                    
                    case MonoHAlign.Left:
                    default:
                        switch (valign)
                        {
                            case MonoVAlign.Top:
                                retVal = ContentAlignment.TopLeft;
                                break;
                            case MonoVAlign.Bottom:
                                retVal =  ContentAlignment.BottomLeft;
                                break;
                            case MonoVAlign.Middle:
                            default:
                                retVal =  ContentAlignment.MiddleLeft;
                                break;
                        }
                        break;
                }
                return retVal;
            }

            #endregion ContentAlignmentFromHVAlign

            #region HVAlignFromContentAlignment

            /// <summary>Converts a .NET ContentAlignment object (enum) into the MonoHAlign and MonoVAlign enums.</summary>
            /// <param name="contentAlignment">ContentAlignment alignment to convert.</param>
            /// <param name="halign">MonoHAlign (out) horizontal alignment</param>
            /// <param name="valign">MonoVAlign (out) vertical alignment</param>
            public static void HVAlignFromContentAlignment(ContentAlignment contentAlignment, out MonoHAlign halign, out MonoVAlign valign)
            {
                // Unknown or combined ContentAlignment values fall through both switches as Middle
                // and Left. The output never contains the Default members, so a round trip turns
                // Default into explicit values.
                switch (contentAlignment)
                {
                    case ContentAlignment.BottomLeft:
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.BottomRight:
                        valign = MonoVAlign.Bottom;
                        break;
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.TopRight:
                        valign = MonoVAlign.Top;
                        break;
                    default:
                          valign = MonoVAlign.Middle;
                        break;
                }
                
                switch (contentAlignment)
                {
                    case ContentAlignment.TopRight:
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.BottomRight:
                        halign = MonoHAlign.Right;
                        break;
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.BottomCenter:
                            halign = MonoHAlign.Center;
                        break;
                    default:
                            halign = MonoHAlign.Left;
                        break;
                }
            }
            #endregion HVAlignFromContentAlignment

            #region static private methods MergeSinglePropHelper, MergeAppearance

            /// <summary>
            /// Copies one property from source to target and marks it non-default on the target.
            /// The owner is not notified. Font cases change only target.FontData, which can create
            /// it on the target, and they leave target.nonDefaultSettings alone because font flags
            /// are read from the font data. A flag with no matching case is ignored.
            /// </summary>
            private static void MergeSinglePropHelper(MonoAppearancePropFlags propToProcess, 
                ref MonoAppearanceData target, ref MonoAppearanceData source)
            {
				switch( propToProcess )
				{
					case MonoAppearancePropFlags.Cursor:
						target.nonDefaultSettings |= propToProcess;
						target.monoCursor = source.monoCursor;
						return;
					case MonoAppearancePropFlags.BackHatchStyle:
						target.nonDefaultSettings |= propToProcess;
						target.backHatchStyle = source.backHatchStyle;
						return;
					case MonoAppearancePropFlags.BackGradientAlignment:
						target.nonDefaultSettings |= propToProcess;
						target.backGradientAlignment = source.backGradientAlignment;
						return;
					case MonoAppearancePropFlags.BorderColor2:
						target.nonDefaultSettings |= propToProcess;
						target.borderColor2 = source.borderColor2;
						return;					
					case MonoAppearancePropFlags.ImageBackgroundStretchMargins:
						target.nonDefaultSettings |= propToProcess;
						target._monoImageBackgroundStretchMargins = source._monoImageBackgroundStretchMargins;
						return;
					case MonoAppearancePropFlags.ThemedElementAlpha:
						target.nonDefaultSettings |= propToProcess;
						target.themedElementAlpha = source.themedElementAlpha;
						return;
					case MonoAppearancePropFlags.ImageBackgroundDisabled:
						target.nonDefaultSettings |= propToProcess;
						target.imageBackgroundDisabled = source.imageBackgroundDisabled;
						return;
					case MonoAppearancePropFlags.TextTrimming:
						target.nonDefaultSettings |= propToProcess;
						target.textTrimming = source.textTrimming;
						return;
					case MonoAppearancePropFlags.BorderColor3DBase:
						target.nonDefaultSettings |= propToProcess;
						target.borderColor3DBase = source.borderColor3DBase;
						return;
					case MonoAppearancePropFlags.BackColor2:
						target.nonDefaultSettings |= propToProcess;
						target.backColor2 = source.backColor2;
						return;
					case MonoAppearancePropFlags.BackColorDisabled2:
						target.nonDefaultSettings |= propToProcess;
						target.backColorDisabled2 = source.backColorDisabled2;
						return;
					case MonoAppearancePropFlags.BackGradientStyle:
						target.nonDefaultSettings |= propToProcess;
						target.backGradientStyle = source.backGradientStyle;
						return;
					case MonoAppearancePropFlags.FontStrikeout:
						
						// Font settings are only copied when the source has font data.
						if( source.HasFontData == false )
							return;
						
						// The font is copied only when the source has serializable font data.
						// Otherwise the target keeps its own font value.
						target.FontData.Strikeout = source.FontData.Strikeout;						
						return;
					case MonoAppearancePropFlags.FontSize:

						if( source.HasFontData == false )
							return;

						target.FontData.SizeInPoints = source.FontData.SizeInPoints;
						return;
					case MonoAppearancePropFlags.FontItalic:

						if( source.HasFontData == false )
							return;

						target.FontData.Italic = source.FontData.Italic;
						return;
					case MonoAppearancePropFlags.FontUnderline:

						if( source.HasFontData == false )
							return;

						target.FontData.Underline = source.FontData.Underline;
						return;
					case MonoAppearancePropFlags.BackColorDisabled:
						target.nonDefaultSettings |= propToProcess;
						target.backColorDisabled = source.backColorDisabled;
						return;
					case MonoAppearancePropFlags.FontBold:

						if( source.HasFontData == false )
							return;

						target.FontData.Bold = source.FontData.Bold;
						return;
					case MonoAppearancePropFlags.ForegroundAlpha:
						target.nonDefaultSettings |= propToProcess;
						target.foregroundAlpha = source.foregroundAlpha;
						return;
					case MonoAppearancePropFlags.BorderAlpha:
						target.nonDefaultSettings |= propToProcess;
						target.borderAlpha = source.borderAlpha;
						return;
					case MonoAppearancePropFlags.ForeColorDisabled:
						target.nonDefaultSettings |= propToProcess;
						target.foreColorDisabled = source.foreColorDisabled;
						return;
					case MonoAppearancePropFlags.AlphaLevel:
						target.nonDefaultSettings |= propToProcess;
						target.alphaLevel = source.alphaLevel;
						return;
					case MonoAppearancePropFlags.BackColorAlpha:
						target.nonDefaultSettings |= propToProcess;
						target.backColorAlpha = source.backColorAlpha;
						return;
					case MonoAppearancePropFlags.ImageBackgroundAlpha:
						target.nonDefaultSettings |= propToProcess;
						target.imageBackgroundAlpha = source.imageBackgroundAlpha;
						return;
					case MonoAppearancePropFlags.ImageAlpha:
						target.nonDefaultSettings |= propToProcess;
						target.imageAlpha = source.imageAlpha;
						return;
					case MonoAppearancePropFlags.ImageBackgroundStyle:
						target.nonDefaultSettings |= propToProcess;
						target.imageBackgroundStyle = source.imageBackgroundStyle;
						return;
					case MonoAppearancePropFlags.ImageBackground:
						target.nonDefaultSettings |= propToProcess;
						target.imageBackground = source.imageBackground;
						return;
					case MonoAppearancePropFlags.Image:
						target.nonDefaultSettings |= propToProcess;
						target.image = source.image;
						return;
					case MonoAppearancePropFlags.ImageBackgroundOrigin:
						target.nonDefaultSettings |= propToProcess;
						target.imageBackgroundOrigin = source.imageBackgroundOrigin;
						return;
					case MonoAppearancePropFlags.ImageHAlign:
						target.nonDefaultSettings |= propToProcess;
						target.imageHAlign = source.imageHAlign;
						return;
					case MonoAppearancePropFlags.ImageVAlign:
						target.nonDefaultSettings |= propToProcess;
						target.imageVAlign = source.imageVAlign;
						return;
					case MonoAppearancePropFlags.TextHAlign:
						target.nonDefaultSettings |= propToProcess;
						target.textHAlign = source.textHAlign;
						return;
					case MonoAppearancePropFlags.TextVAlign:
						target.nonDefaultSettings |= propToProcess;
						target.textVAlign = source.textVAlign;
						return;					         
					case MonoAppearancePropFlags.FontName:

						if( source.HasFontData == false )
							return;

						target.FontData.Name = source.FontData.Name;
						return;
					case MonoAppearancePropFlags.BackColor:
						target.nonDefaultSettings |= propToProcess;
						target.backColor = source.backColor;
						return;
					case MonoAppearancePropFlags.ForeColor:
						target.nonDefaultSettings |= propToProcess;
						target.foreColor = source.foreColor;
						return;
					case MonoAppearancePropFlags.BorderColor:
						target.nonDefaultSettings |= propToProcess;
						target.borderColor = source.borderColor;
						return;
				}
            }			

            /// <summary>
			/// Method for handling property by property transferal. Note that the developer is responsible for
			/// evaluating whether to apply the new Merge method or continue to use this method.
			/// </summary>
			/// <param name="target"></param>
			/// <param name="source"></param>
			/// <param name="requestedProps"></param>
			[EditorBrowsable(EditorBrowsableState.Never), Obsolete("OPTIMIZATION - When merging an MonoAppearance object into an AppearanceData structure use the new 'MergeData' method on the MonoAppearance object. Use the new static 'AppearanceData.Merge' method if merging 2 AppearanceData structures.", false)]
			public static void MergeAppearance(ref MonoAppearanceData target, MonoAppearanceData source, ref MonoAppearancePropFlags requestedProps)
            {
                // Forwards to Merge. The source is passed by value, so Merge works on a local
                // copy.
                Merge(ref target, ref source, ref requestedProps);
            }
            #endregion static private methods MergeSinglePropHelper, MergeAppearance
            #endregion Static Methods
            #region Methods

            #region Font methods - CreateFont, IsSameFont

            /// <summary>Creates a new .NET Font object which reflects the baseFont character with modifications specified in the
            /// font modification properties of this object.</summary>
            /// <param name="baseFont">The source font from which attributes not specified in this object are drawn from.</param>
            /// <returns>The new Font object using new characteristics specified in this object, and inherited values from the
            /// source.</returns>
            public System.Drawing.Font CreateFont(System.Drawing.Font baseFont)
            {
                // No serializable font data means nothing overrides baseFont. The null result
                // tells the caller to use baseFont as is.
                if (!this.HasFontData)
                    return null;
                else
                    return fontData.CreateFont(baseFont);
            }

            /// <summary>Creates a new .NET Font object which reflects the baseFont character with modifications specified in the
            /// font modification properties of this object.</summary>
            /// <param name="baseFont">The source font from which attributes not specified in this object are drawn from.</param>
            /// <param name="scalingFactor">Used to create a Font object for printing that is equivalent to an onscreen Font object.</param>
            /// <returns>The new Font object using new characteristics specified in this object, and inherited values from the
            /// source.</returns>
            public System.Drawing.Font CreateFont(System.Drawing.Font baseFont, float scalingFactor)
            {
                // Without font data and with a scaling factor of exactly 1 there is nothing to
                // change, so null tells the caller to keep using baseFont. Any other factor goes
                // through FontData, which creates an empty MonoFontData on first access and
                // notifies the owner.
                if (!this.HasFontData && scalingFactor == 1d)
                    return null;
                else
                    return this.FontData.CreateFont(baseFont, scalingFactor);
            }

            /// <summary>Compares the font used for the AppearanceData passed as a parameter for a faster result than IsSameFont(Font) or IsSameFont(Font, float).</summary>
            /// <param name="appData">AppearanceData with which to compare fonts.</param>
            /// <returns>True if the fonts are equal, otherwise false.</returns>
            public bool IsSameFont(ref MonoAppearanceData appData)
            {
                bool hasFontData = this.HasFontData;
                bool paramHasFontData = appData.HasFontData;

                if (hasFontData != paramHasFontData)
                    return false;

                // Both sides lack font data, so both fall back to the same base font. The FontData
                // getter is not reached, so this comparison never creates font data.
                if (!hasFontData && !paramHasFontData)
                    return true;

                return this.FontData.IsSameFont(appData.FontData);
            }

            /// <summary>
            /// Determines whether two specified Font objects represent the same font, so you can determine whether you should create 
            /// a new font based on characteristics set in an MonoAppearanceData object.
            /// </summary>
            ///<param name="baseFont">The base font which describes font attribute defaults.</param>
            /// <param name="font">.Net Framework font object to compare with.</param>
            /// <returns>True if the font represented by the MonoAppearanceData object match the specified .Net Framework Font object.</returns>
            public bool IsSameFont(System.Drawing.Font baseFont, System.Drawing.Font font)
            {
                return this.IsSameFont(baseFont, font, 1.0f);
            }

            /// <summary>
            /// Determines whether two specified Font objects represent the same font, so you can determine whether you should create 
            /// a new, scaled font based on characteristics set in an MonoAppearanceData object.
            /// </summary>
            ///<param name="baseFont">The base font which describes font attribute defaults.</param>
            /// <param name="font">.Net Framework font object to compare with.</param>
            /// <param name="scalingFactor">Used when scaling for printing operations.</param>
            /// <returns>True if the font represented by the MonoAppearanceData object match the specified .Net Framework Font object.</returns>
            public bool IsSameFont(System.Drawing.Font baseFont, System.Drawing.Font font, float scalingFactor)
            {
                // Without font data and unscaled, the only font this record describes is baseFont
                // itself, so the test is reference identity and not a value comparison.
                if (!this.HasFontData && scalingFactor == 1.0f)
                    return object.ReferenceEquals(baseFont, font);
                else
                    return this.FontData.IsSameFont(baseFont, font, scalingFactor);
            }
						
						/// <summary>Compares the font used for the AppearanceData passed as a parameter, taking the base font into account.</summary>
						/// <param name="baseFont">The base font which describes font attribute defaults.</param>
						/// <param name="appData">AppearanceData with which to compare fonts.</param>
						/// <returns>True if the fonts are equal, otherwise false.</returns>
						public bool IsSameFont(System.Drawing.Font baseFont,ref MonoAppearanceData appData)
						{
							bool hasFontData = this.HasFontData;
							bool paramHasFontData = appData.HasFontData;

							if (!hasFontData && !paramHasFontData)
								return true;

							if (hasFontData == paramHasFontData)
								return this.FontData.IsSameFont(baseFont, appData.FontData);

							// Only one side has font data here. The two match when that side's
							// settings leave baseFont unchanged, because the side without font
							// data renders baseFont as is.
							if (hasFontData)
								return this.FontData.IsFontDifferentThanBase(baseFont) == false;
							else
								return appData.FontData.IsFontDifferentThanBase(baseFont) == false;
						}
            #endregion Font methods - CreateFont, IsSameFont
            #region internal method ResetFontData

            /// <summary>Resets the settings on the object's FontData if it has been instantiated.</summary>
            public void ResetFontData()
            {
                // Font data that was never created is left null, so resetting it does not create
                // one or notify the owner.
                if (null == fontData)
                    return;

                fontData.Reset();
            }
            #endregion internal method ResetFontData
            #region internal method DeserializeFontData
            
            internal void DeserializeFontData(MonoFontData fontData)
            {
                // Assigns the font data without notifying the owner, unlike InitializeFontData.
                this.fontData = fontData;
            }
            #endregion internal method DeserializeFontData
            #region Appearance members - GetBackColor(bool), GetBackColor2(bool), GetForeColor(bool), GetImage, GetImageBackground(bool)

            /// <summary>Returns the appropriate color to be used for the background color according to the (control) state.</summary>
            /// <param name="enabled">If the owner of the MonoAppearance object is in an enabled state.</param>
            /// <returns>The Color to use for the background color.</returns>
            public System.Drawing.Color GetBackColor(bool enabled)
            {
                // The disabled colour is used only when it was explicitly set. Otherwise the
                // enabled BackColor is returned even for a disabled control.
                if (!enabled && this.HasPropertyBeenSet(MonoAppearancePropFlags.BackColorDisabled))
                    return this.BackColorDisabled;

                return this.BackColor;
            }

            /// <summary>Returns the appropriate color to be used for the secondary background color according to the (control) state.</summary>
            /// <param name="enabled">If the owner of the MonoAppearance object is in an enabled state.</param>
            /// <returns>The Color to use for the background color.</returns>
            public System.Drawing.Color GetBackColor2(bool enabled)
            {
                // Order matters. An explicit disabled secondary colour wins first. Without
                // BackColor2, the primary colour for the same state is used, so a one-colour
                // gradient fills evenly.
                if (!enabled && this.HasPropertyBeenSet(MonoAppearancePropFlags.BackColorDisabled2))
                    return this.BackColorDisabled2;

                if (!this.HasPropertyBeenSet(MonoAppearancePropFlags.BackColor2))
                    return GetBackColor(enabled);

                return this.BackColor2;
            }

            /// <summary>Returns the appropriate color to be used for the foreground color according to the owning (control) state.</summary>
            /// <param name="enabled">If the owner of the MonoAppearance object is in an enabled state.</param>
            /// <returns>The Color to use for the foreground.</returns>
            public System.Drawing.Color GetForeColor(bool enabled)
            {
                if (enabled)
                    return this.ForeColor;

                if (this.HasPropertyBeenSet(MonoAppearancePropFlags.ForeColorDisabled))
                    return this.ForeColorDisabled;

                // With no explicit disabled foreground, disabled text falls back to the system
                // grey text colour, not ForeColor.
                return System.Drawing.SystemColors.GrayText;
            }

            /// <summary>Returns the image being used, looking it up in an MonoImageList
            /// if a key or index has been specified.</summary>
            /// <param name="imageList">An MonoImageList to use if a key or index is set as the Image.</param>
            /// <returns>Returns the actual Image being used.</returns>
            public System.Drawing.Image GetImage(MonoImageList imageList)
            {
                return GetImageFromImageList(this.image, imageList);
            }

            /// <summary>Resolves an image, a string key or an index into an Image, using the image list where needed.</summary>
            /// <param name="image">An Image, a string key or a value convertible to an index.</param>
            /// <param name="imageList">The image list used to look up keys and indexes.</param>
            /// <returns>The resolved Image, or null if none was found.</returns>
            internal static System.Drawing.Image GetImageFromImageList(object image, MonoImageList imageList)
            {
                if (image == null)
                    return null;
                
                System.Drawing.Image newImage = image as System.Drawing.Image;
                
                // An Image instance is returned directly. Without an image list, a key or index
                // cannot be resolved, so the result is null.
                if (newImage != null || imageList == null)
                    return newImage;
                
                int nImageID = -1;
                System.Type imageType = image.GetType();

                // Key could be int or string, in which case, look it up.
                if (image is string)
                {
                    // When the string key is not found, execution falls through. A string is
                    // IConvertible, so a numeric string such as "3" is then tried as index 3.
                    newImage = imageList.Images[image as string];
                    if (newImage != null)
                        return newImage;
                }

                // If we are using an int, store it.
                if (image is IConvertible)
                {
                    // A value that cannot be turned into an int leaves nImageID at -1 and resolves
                    // to null instead of throwing. OverflowException is not caught here, so an
                    // out-of-range value such as a large long still throws.
                    try
                    {
                        nImageID = System.Convert.ToInt32(image);
                    }
                    catch (System.InvalidCastException)
                    {
                    }
                    catch (System.FormatException)
                    {
                    }
                }
                else
                {
                    TypeConverter imageConverter = TypeDescriptor.GetConverter(imageType);
                    if (imageConverter.CanConvertTo(typeof(int)))
                        nImageID = (int)imageConverter.ConvertTo(image, typeof(int));
                }

                // If we received an Image ID, store it.
                if (nImageID > -1 && nImageID < imageList.Images.Count)
                    newImage = imageList.Images[nImageID];

                return newImage;
            }

            /// <summary>Returns the appropriate image to be used for the background image according to the (control) state.
            /// (enabled or disabled.)</summary>
            /// <param name="enabled">Whether the owner of the MonoAppearance object is in an enabled state.</param>
            /// <returns></returns>
            public System.Drawing.Image GetImageBackground(bool enabled)
            {
                // A disabled background image is used only for a disabled control. With no
                // disabled image, the enabled image is shown in both states.
                if (!enabled && this.imageBackgroundDisabled != null)
                    return this.imageBackgroundDisabled;

                return this.imageBackground;
            }

            /// <summary>Returns the appropriate image to be used for the background image according to the (control) state
            /// (enabled or disabled.)</summary>
            /// <param name="enabled">Whether the owner of the MonoAppearance object is in an enabled state.</param>
            /// <param name="imageBackground">The enabled background image.</param>
            /// <param name="imageBackgroundDisabled">The disabled background image.</param>
            /// <returns>The appropriate image to be used as the background from the values passed in.</returns>
            internal static System.Drawing.Image GetImageBackground(bool enabled, 
                System.Drawing.Image imageBackground, 
                System.Drawing.Image imageBackgroundDisabled)
            {
                if (!enabled && imageBackgroundDisabled != null)
                    return imageBackgroundDisabled;

                return imageBackground;
            }
						#endregion Appearance members - GetBackColor, GetBackColor2, GetForeColor, GetImage, GetImageBackground

						#region Initialization methods - InitializeFontData
						
            internal void InitializeFontData(MonoFontData fontData)
            {
                // The owner is notified only when the new font data is not null. Assigning null
                // clears the font data without notice.
                this.fontData = fontData;
                if (null == fontData)
                    return;

                if (this.owner != null)
                    this.owner.OnFontDataCreated();
            }
            #endregion Initialization methods - InitializeFontData
            #region Appearance members - HasPropertyBeenSet, HavePropertiesBeenSet
            /// <summary>
            /// Determines whether the object has had a property set.
            /// </summary>
            /// <param name="requestedProp">MonoAppearancePropFlags.</param>
            public bool HasPropertyBeenSet(MonoAppearancePropFlags requestedProp)
            {
                // The test includes the font flags through NonDefaultSettings. When several flags
                // are passed, any one of them being set returns true.
                return 0 != (NonDefaultSettings & requestedProp);
            }


            /// <summary>Returns true if one of the properties listed has been set.</summary>
            /// <param name="propertiesToCheck">MonoAppearancePropFlags describing properties to check for non default values.</param>
            /// <returns>Returns True if at least one of the listed properties has a non default value assigned.</returns>
            public bool HavePropertiesBeenSet(MonoAppearancePropFlags propertiesToCheck)
            {
                return 0 != (propertiesToCheck & NonDefaultSettings);
            }
            #endregion Appearance members - HasPropertyBeenSet, HavePropertiesBeenSet
            #region internal method AppendNonDefaultPropertyCount

            internal void AppendNonDefaultPropertyCount(System.Text.StringBuilder sb, bool prefixAdded)
            {
                int nonDefaultSettingsCount = 0;
                long bitShifter = 1;
                long nonDefaults = (long)NonDefaultSettings;

                if (nonDefaults == 0)
                    return;

                // Counts the set bits in the flags by walking single bits from the lowest upward.
                // Each found bit is cleared, so the loop ends once no set bits remain. For flags
                // 0b1011 the count is 3.
                while (nonDefaults != 0)
                {
                    long propFlag = bitShifter;
                    if (0 != (nonDefaults & propFlag))
                    {
                        nonDefaultSettingsCount += 1;
                        nonDefaults -= (nonDefaults & propFlag);
                    }

                    bitShifter <<= 1;
                }

                if (prefixAdded)
                    sb.Append(" - ");

                string localizedString = "PropertiesModifiedLiteral";
                // A format string with a bad placeholder only drops the count text from the
                // description; it is never allowed to throw.
                try
                {
                    sb.Append(string.Format(localizedString, nonDefaultSettingsCount.ToString()));
                }
                catch (FormatException)
                {
                }
            }
            #endregion internal method AppendNonDefaultPropertyCount
            #region internal method InternalSetOwner

            internal void InternalSetOwner(MonoAppearance owner)
            {
                // Sets the owner without the same-owner check or the font-data notification that
                // the Owner setter performs.
                this.owner = owner;
            }
            #endregion internal method InternalSetOwner
            #region Private methods - MaintainNonDefaultFlags

            /// <summary>
            /// Keeps nonDefaultSettings matching the values. The flag is cleared on a default value
            /// and set otherwise, and HasPropertyBeenSet, Merge and the serializer rely on it.
            /// </summary>
            private void MaintainNonDefaultFlags(MonoAppearancePropFlags propFlag, bool isDefault)
            {
                if (isDefault)
                    this.nonDefaultSettings &= ~propFlag;
                else
                    this.nonDefaultSettings |= propFlag;
            }
        #endregion Private methods - MaintainNonDefaultFlags
            #region public method Clone

            public MonoAppearanceData Clone()
            {
                // Passing this by reference avoids one extra copy of this large struct before the
                // constructor copies it.
                return new MonoAppearanceData(ref this);
            }

            #endregion
            #endregion Methods
        }
}
