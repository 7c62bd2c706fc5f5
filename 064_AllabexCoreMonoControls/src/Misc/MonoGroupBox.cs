using System;
using System.ComponentModel;
using System.Drawing;
using Allabex.Core.MonoControls.Dock;
using Allabex.Core.MonoControls.Shared;
using Gtk;
using Allabex.Core.MonoControls.AppStyling;

namespace Allabex.Core.MonoControls.Misc
{
    /// <summary>
    /// A control which creates a border and a title with the supplied text around the edges of a collection of controls.
    /// </summary>
    /// <remarks>
    /// <p class="body">The <b>MonoGroupBox</b> creates a border and places a title at the top of the panel. The title is
    /// taken from the Text property. Basically, you use a <b>MonoGroupBox</b> to organize a collection of controls into
    /// groups of related controls (for example, a group of buttons which select an option). The group itself can optionally
    /// have a title.</p>
    /// <p class="body"><b>MonoGroupBox</b> exposes the Controls collection, which allows you to manage the list of child
    /// controls contained by the <b>MonoGroupBox</b>.</p>
    /// </remarks>
    [DefaultProperty("ViewStyle")]
    public class MonoGroupBox : MonoControlBase, ISupportInitialize
    {
        #region Class Constants

        private const MonoGroupBoxHeaderPosition headerPosition = MonoGroupBoxHeaderPosition.Default;

        private const bool suppressExpansionEvents = false;

        #endregion Class Constants

        #region Class Fields

        private bool useMnemonic = true;

        private bool wrapText = true;

        private MonoAppearanceHolder appearanceHolder;

        private MonoGroupBoxCaptionAlignment captionAlignment;

        private Color backColorInternal = Color.Empty;

        private MonoAppearanceHolder contentAreaAppearanceHolder;

        private MonoGroupBoxBorderStyle contentAreaBorderStyle;

        private readonly Margins contentPadding = new Margins(0, 0, 0, 0);

        private MonoAppearanceHolder headerAppearanceHolder;

        private MonoUIElementBorderStyle headerBorderStyle;

        private bool isInitializing;

        private bool isResizing;

        private bool isDocking;

        private SubObjectPropChangeEventHandler subObjectPropChangeHandler;

        private MonoGroupBoxVerticalTextOrientation verticalTextOrientation;

        internal MonoContainerControl container;

        #endregion Class Fields

        #region Class Overrides Properties

        /// <summary>
        /// Returns or sets a reference to an <see cref="MonoAppearanceBase"/> instance that contains the
        /// appearance settings for the <b>MonoGroupBox</b>.
        /// </summary>
        /// <value>A reference to an <see cref="MonoAppearanceBase"/> object.</value>
        /// <remarks>
        /// <p class="body">The appearance holder is created on first access.</p>
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public MonoAppearanceBase Appearance
        {
            get
            {
                // The holder is created lazily on first get or set. Reading Appearance therefore
                // allocates a holder, while HasAppearance does not.
                if (this.appearanceHolder != null)
                    return this.appearanceHolder.Appearance;

                this.appearanceHolder = new MonoAppearanceHolder();
                this.appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                return this.appearanceHolder.Appearance;
            }
            set
            {
                if (this.appearanceHolder != null)
                    this.appearanceHolder.Appearance = value;
                else
                {
                    this.appearanceHolder = new MonoAppearanceHolder();
                    this.appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                    this.appearanceHolder.Appearance = value;
                }
            }
        }

        /// <summary>
        /// Returns a value indicating if the <b>MonoGroupBox</b> has an <see cref="MonoAppearanceBase"/>
        /// instance setup.
        /// </summary>
        /// <returns>True if the <b>MonoGroupBox</b> contains an appearance with data values defined; otherwise, false.</returns>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasAppearance
        {
            get
            {
                // No holder means no appearance. HasAppearance never creates a holder, so callers
                // can check it without side effects.
                if (this.appearanceHolder != null)
                    return this.appearanceHolder.HasAppearance;

                return false;
            }
        }

        /// <summary>
        /// The background image of the control. This property is <b>not</b> supported and always returns null.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Drawing.Image BackgroundImage
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Returns or sets a value indicating how the border of a <b>MonoGroupBox</b> is drawn.
        /// </summary>
        [DefaultValue(MonoGroupBoxBorderStyle.Default)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public MonoGroupBoxBorderStyle BorderStyle
        {
            get => this.contentAreaBorderStyle;

            set
            {
                if (this.contentAreaBorderStyle == value)
                    return;

                this.contentAreaBorderStyle = value;
            }
        }

        /// <summary>
        /// Returns the resolved border style. If the unresolved border style is not <b>Default</b> it is returned;
        /// otherwise a border style based upon the resolved view style is returned.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual MonoGroupBoxBorderStyle BorderStyleResolved
        {
            get
            {
                // An explicit style is returned as is. With Default, the style comes from the view
                // style. A view style with no case here leaves the result at Default.
                MonoGroupBoxBorderStyle borderStyleUnresolved = this.BorderStyleUnresolved;

                if (borderStyleUnresolved != MonoGroupBoxBorderStyle.Default)
                    return borderStyleUnresolved;

                // ViewStyleResolved always returns Default, so no case matches and the resolved
                // border style stays Default for now.
                switch (this.ViewStyleResolved)
                {
                    case MonoGroupBoxViewStyle.Office2000:
                        borderStyleUnresolved = MonoGroupBoxBorderStyle.Rectangular3D;
                        break;
                    case MonoGroupBoxViewStyle.Office2003:
                    case MonoGroupBoxViewStyle.VisualStudio2005:
                        borderStyleUnresolved = MonoGroupBoxBorderStyle.RectangularSolid;
                        break;
                    case MonoGroupBoxViewStyle.Office2007:
                    case MonoGroupBoxViewStyle.XP:
                        borderStyleUnresolved = MonoGroupBoxBorderStyle.Rounded;
                        break;
                }
                return borderStyleUnresolved;
            }
        }

        /// <summary>
        /// Returns or sets the horizontal alignment of the caption text.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(MonoGroupBoxCaptionAlignment.Default)]
        public MonoGroupBoxCaptionAlignment CaptionAlignment
        {
            get => this.captionAlignment;

            set
            {
                if (this.captionAlignment == value)
                    return;

                this.captionAlignment = value;
            }
        }

        /// <summary>
        /// Returns or sets a reference to an <see cref="MonoAppearanceBase"/> instance that contains the
        /// appearance settings for the content area of the <b>MonoGroupBox</b>.
        /// </summary>
        /// <value>A reference to an <see cref="MonoAppearanceBase"/> object.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public MonoAppearanceBase ContentAreaAppearance
        {
            // Same lazy creation as Appearance, written as a null-coalescing assignment.
            get => (this.contentAreaAppearanceHolder ?? (this.contentAreaAppearanceHolder = this.CreateAppearanceHolder())).Appearance;

            set => (this.contentAreaAppearanceHolder ?? (this.contentAreaAppearanceHolder = this.CreateAppearanceHolder())).Appearance = value;
        }

        /// <summary>
        /// Returns a value indicating if the content area has an <see cref="MonoAppearanceBase"/> instance setup.
        /// </summary>
        /// <returns>True if the content area contains an appearance with data values defined; otherwise, false.</returns>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasContentAreaAppearance => this.contentAreaAppearanceHolder != null && this.contentAreaAppearanceHolder.HasAppearance;

        /// <summary>
        /// Returns or sets the distance between the <b>ContentArea</b> and the controls within that area. This property is
        /// <b>not</b> supported.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Margins ContentPadding => this.contentPadding;

        /// <summary>
        /// Represents the display space of the control. This property is <b>not</b> supported and always returns an
        /// empty rectangle.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override Rectangle DisplayRectangle => Rectangle.Empty;

        /// <summary>
        /// Returns or sets whether the object's displays as a flat element. This property is intended for backwards compatibility
        /// only.
        /// </summary>
        /// <remarks>
        /// <p class="body">Please use <b>UseFlatMode</b> instead of this property.</p>
        /// </remarks>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool FlatMode
        {
            get => this.UseFlatMode == MonoDefaultableBoolean.True;

            set => this.UseFlatMode = value ? MonoDefaultableBoolean.True : MonoDefaultableBoolean.False;
        }

        /// <summary>
        /// Returns or sets whether the object's display flat or with dimension.
        /// </summary>
        /// <value>True for flat; False or Default for other.</value>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new MonoDefaultableBoolean UseFlatMode
        {
            get => base.UseFlatMode;
            set => base.UseFlatMode = value;
        }

        /// <summary>
        /// Returns or sets a reference to an <see cref="MonoAppearanceBase"/> instance that contains the
        /// appearance settings for the header of the <b>MonoGroupBox</b>.
        /// </summary>
        /// <value>A reference to an <see cref="MonoAppearanceBase"/> object.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public MonoAppearanceBase HeaderAppearance
        {
            // Same lazy creation as Appearance, written as a null-coalescing assignment.
            get => (this.headerAppearanceHolder ?? (this.headerAppearanceHolder = this.CreateAppearanceHolder())).Appearance;

            set => (this.headerAppearanceHolder ?? (this.headerAppearanceHolder = this.CreateAppearanceHolder())).Appearance = value;
        }

        /// <summary>
        /// Returns a value indicating if the header has an <see cref="MonoAppearanceBase"/> instance setup.
        /// </summary>
        /// <returns>True if the header contains an appearance with data values defined; otherwise, false.</returns>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasHeaderAppearance => this.headerAppearanceHolder != null && this.headerAppearanceHolder.HasAppearance;

        /// <summary>
        /// Returns or sets the border style used to draw the header area. This property is <b>not</b> supported.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(MonoUIElementBorderStyle.Default)]
        public MonoUIElementBorderStyle HeaderBorderStyle
        {
            get => this.headerBorderStyle;

            set
            {
                if (this.headerBorderStyle == value)
                    return;

                this.headerBorderStyle = value;

                // The new value is stored even while initializing. Only the layout pass is
                // deferred.
                if (this.isInitializing)
                    return;

                this.PerformLayout();
            }
        }

        /// <summary>
        /// This property is <b>not</b> supported.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public MonoUIElementBorderStyle HeaderBorderStyleResolved => MonoUIElementBorderStyle.Default;

        /// <summary>
        /// Returns or sets an enumeration which indicates where the header area is placed within the UI element.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// This property is <b>not</b> supported; it always returns <b>Default</b>.
        /// </para>
        /// </remarks>
        [DefaultValue(headerPosition)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public MonoGroupBoxHeaderPosition HeaderPosition
        {
            // The getter always returns the constant Default, and the setter discards its value.
            // Only the layout side effect remains, and it is skipped while initializing.
            get => headerPosition;
            set
            {
                if (this.isInitializing)
                    return;

                this.PerformLayout();
            }
        }

        /// <summary>
        /// Returns the resolved header position. If the unresolved header position is not <b>Default</b> it is returned;
        /// otherwise a header position based upon the resolved view style is returned.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual MonoGroupBoxHeaderPosition HeaderPositionResolved
        {
            get
            {
                // An explicit header position is returned as is. Otherwise the position comes from
                // the view style, and an unmatched view style leaves Default.
                MonoGroupBoxHeaderPosition headerPositionUnresolved = this.HeaderPositionUnresolved;

                if (headerPositionUnresolved != MonoGroupBoxHeaderPosition.Default)
                    return headerPositionUnresolved;

                switch (this.ViewStyleResolved)
                {
                    case MonoGroupBoxViewStyle.Office2000:
                    case MonoGroupBoxViewStyle.Office2003:
                    case MonoGroupBoxViewStyle.VisualStudio2005:
                    case MonoGroupBoxViewStyle.XP:
                        headerPositionUnresolved = MonoGroupBoxHeaderPosition.TopOnBorder;
                        break;
                    case MonoGroupBoxViewStyle.Office2007:
                        headerPositionUnresolved = MonoGroupBoxHeaderPosition.TopInsideBorder;
                        break;
                }

                return headerPositionUnresolved;
            }
        }

        /// <summary>
        /// Indicates whether the control have a native MonoTheme look. This property is <b>not</b> supported.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool SupportThemes
        {
            get{ return false; }
            set{ }
        }

        /// <summary>
        /// Returns the UI element associated with the MonoGroupBox control. Always returns null.
        /// </summary>
        protected override object ControlUIElement => null;

        /// <summary>
        /// Returns or sets a value which controls the behavior of the <b>MonoGroupBox</b> when the user attempts to select
        /// it.
        /// </summary>
        /// <remarks>
        /// <p class="body">When <b>TabStop</b> is true, an end user will be able to select the <b>MonoGroupBox</b> with the
        /// mouse or by pressing the TAB key if the group box is positioned adjacent to a selectable control. This is
        /// desirable only when the group box has its own selectable controls.</p>
        /// </remarks>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(false)]
        public new bool TabStop
        {
            get
            {
                return base.TabStop;
            }

            set
            {
                base.TabStop = value;
            }
        }

        /// <summary>
        /// Returns or sets the caption text for the group box.
        /// </summary>
        /// <remarks>
        /// <p class="body">The default value of the <b>Text</b> property is an empty string ("").</p>
        /// </remarks>
        public override string Text
        {
            get { return base.Text; }
            set
            {
                // The setter compares against the current Text, so assigning the same caption does
                // no layout work.
                if (value == this.Text)
                    return;

                base.Text = value;

                // Layout only runs after initialization and only when a UI element exists. With
                // the base ControlUIElement always null, a text change never lays out here.
                if (!this.isInitializing
                && this.UIElement != null)
                {
                    PerformLayout();
                }
            }
        }

        /// <summary>
        /// Returns a reference to the <see cref="MonoUIElement"/> associated with the <b>MonoGroupBox</b>
        /// control, or null if there is none.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public MonoUIElement UIElement => this.ControlUIElement as MonoUIElement;

        /// <summary>
        /// Returns or sets whether display mnemonics
        /// </summary>
        [DefaultValue(true)]
        public bool UseMnemonic
        {
            get => this.useMnemonic;

            set
            {
                if (this.useMnemonic == value)
                    return;

                this.useMnemonic = value;
            }
        }

        /// <summary>
        /// Indicates whether the control uses Xp controls style. This property is <b>not</b> supported.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public MonoDefaultableBoolean UseOsThemes
        {
            get{ return MonoDefaultableBoolean.Default; }
            set{}
        }

        /// <summary>
        /// Returns or sets the orientation of the caption text when the header is placed vertically.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(MonoGroupBoxVerticalTextOrientation.Default)]
        public MonoGroupBoxVerticalTextOrientation VerticalTextOrientation
        {
            get => this.verticalTextOrientation;

            set
            {
                if (this.verticalTextOrientation == value)
                    return;

                this.verticalTextOrientation = value;
            }
        }

        /// <summary>
        /// Returns or sets a value indicating the container control's display style.
        /// </summary>
        [DefaultValue(MonoGroupBoxViewStyle.Default)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public virtual MonoGroupBoxViewStyle ViewStyle { get; set; }

        /// <summary>
        /// Returns or sets whether the caption text should be displayed in wrapped format.
        /// </summary>
        [DefaultValue(true)]
        public bool WrapText
        {
            get { return wrapText; }
            set
            {
                if(wrapText == value)
                    return;

                wrapText = value;
            }
        }

        /// <summary>
        /// Returns the resolved display style. Always returns <b>Default</b>.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public MonoGroupBoxViewStyle ViewStyleResolved => MonoGroupBoxViewStyle.Default;

        /// <summary>
        /// Returns the resolved caption alignment. Always returns <b>Default</b>.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public MonoGroupBoxCaptionAlignment CaptionAlignmentResolved => MonoGroupBoxCaptionAlignment.Default;

        /// <summary>
        /// Returns or sets the background color for the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override Color BackColor
        {
            get
            {
                // The back color lives on the inner container, so `container` must exist before
                // this property is read. The constructor ensures that.
                return this.container.BackColor;
            }

            set
            {
                // Equal colors end the setter early, which stops the assignment from repainting
                // again when DrawGroupBox copies the parent's color on every paint.
                if (this.container.BackColor == value)
                    return;

                this.container.BackColor = value;
                // Setting BackColorInternal calls SyncBackColor, so the base control's color is
                // reset to white after every real change.
                this.BackColorInternal = value;

             }
         }

        /// <summary>
        /// This member supports the .NET Framework infrastructure and is not intended to be used directly from your code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(typeof(Color), "")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(false)]
        public Color BackColorInternal
        {
            get { return this.backColorInternal; }
            set
            {
                if (value == this.backColorInternal)
                    return;

                this.backColorInternal = value;

                this.SyncBackColor();
            }
        }

        /// <summary>
        /// Returns or sets how the control is attached to its parent and how it resizes with its parent. Set this property to sticky to an edge or to fill if you want the control to resize itself when the parent's size changes.
        /// Set to the other styles if you want the control to move itself rather than resizing to keep it attached to the side specified.
        /// If you are setting multiple control objects on a container to use this property make sure that they do not overlap each other.
        /// </summary>
        public override MonoDockStyle Dock
        {
            get => base.Dock;

            set
            {
                // The previous flag is saved and restored in finally, so nested Dock changes
                // during layout do not clear an outer flag early. The flag is restored even if
                // base.Dock throws.
                bool oldDocking = this.isDocking;

                try
                {
                    this.isDocking = true;
                    base.Dock = value;
                }
                finally
                {
                    this.isDocking = oldDocking;
                }
            }
        }

        #endregion Class Overrides Properties

        #region Overridden

        /// <summary>
        /// Gets the default size of the control.
        /// </summary>
        protected override Size DefaultSize => new Size(200, 110);

        /// <summary>
        /// Returns whether the expansion indicator has been displayed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual bool HasExpansionIndicator => false;

        /// <summary>
        /// Returns a cached instance of the SubObjectPropChangeEventHandler.
        /// </summary>
        protected SubObjectPropChangeEventHandler SubObjectPropChangeHandler => this.subObjectPropChangeHandler ?? (this.subObjectPropChangeHandler = new SubObjectPropChangeEventHandler(this.OnSubObjectPropChanged));

        /// <summary>
        /// Creates an appearance holder whose changes are routed to OnSubObjectPropChanged.
        /// </summary>
        private MonoAppearanceHolder CreateAppearanceHolder()
        {
            var holder = new MonoAppearanceHolder();
            holder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
            return holder;
        }

        /// <summary>
        /// Returns whether to suppress the expansion events.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool SuppressExpansionEvents { get => suppressExpansionEvents; }

        /// <summary>
        /// Retrieves a value indicating if header borders are drawn from the value of <b>BorderStyleResolved</b> (the resolved
        /// value).
        /// </summary>
        internal bool BordersAreHeaderOnly
        {
            get
            {
                MonoGroupBoxBorderStyle resolvedBorderStyle = this.BorderStyleResolved;

                // Only the three header-only styles count. Default and every other style give
                // false.
                switch (resolvedBorderStyle)
                {
                    case MonoGroupBoxBorderStyle.Header3D:
                    case MonoGroupBoxBorderStyle.HeaderDoubleSolid:
                        return true;

                    case MonoGroupBoxBorderStyle.HeaderSolid:
                        return true;

                    default:
                        return false;
                }
            }
        }

        #endregion Overridden

        #region Properties

        /// <summary>
        /// Retrieves a value indicating if parallel borders are drawn from the value of <b>BorderStyleResolved</b> (the resolved
        /// value).
        /// </summary>
        internal bool BordersAreParallel
        {
            get
            {
                MonoGroupBoxBorderStyle resolvedBorderStyle = this.BorderStyleResolved;

                switch (resolvedBorderStyle)
                {
                    case MonoGroupBoxBorderStyle.Parallel3D:
                    case MonoGroupBoxBorderStyle.ParallelDoubleSolid:
                        return true;

                    case MonoGroupBoxBorderStyle.ParallelSolid:
                        return true;

                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Retrieves a value indicating if rectangular borders are drawn from the value of <b>BorderStyleResolved</b> (the resolved
        /// value).
        /// </summary>
        internal bool BordersAreRectangular
        {
            get
            {
                MonoGroupBoxBorderStyle resolvedBorderStyle = this.BorderStyleResolved;

                switch (resolvedBorderStyle)
                {
                    case MonoGroupBoxBorderStyle.Rectangular3D:
                    case MonoGroupBoxBorderStyle.RectangularDoubleSolid:
                    case MonoGroupBoxBorderStyle.RectangularInset:
                    case MonoGroupBoxBorderStyle.RectangularRaised:
                    case MonoGroupBoxBorderStyle.RectangularSolid:
                        return true;

                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Returns a value indicating whether rounded borders are drawn for expanded element.
        /// </summary>
        internal bool BordersAreRoundedWhenExpanded => MonoGroupBoxBorderStyle.Rounded == this.BorderStyleResolved;

        /// <summary>
        /// Retrieves the border width of the element in pixels.
        /// </summary>
        internal int BorderWidth
        {
            get
            {
                int width = 0;

                // Border width in pixels per resolved style: 1 for solid, 2 for 3D, inset, raised
                // and rounded, 3 for double solid. Default and any style not listed give 0.
                switch (this.BorderStyleResolved)
                {
                    case MonoGroupBoxBorderStyle.Header3D:
                        width = 2;
                        break;
                    case MonoGroupBoxBorderStyle.HeaderDoubleSolid:
                        width = 3;
                        break;
                    case MonoGroupBoxBorderStyle.HeaderSolid:
                        width = 1;
                        break;
                    case MonoGroupBoxBorderStyle.None:
                        width = 0;
                        break;
                    case MonoGroupBoxBorderStyle.Parallel3D:
                        width = 2;
                        break;
                    case MonoGroupBoxBorderStyle.ParallelDoubleSolid:
                        width = 3;
                        break;
                    case MonoGroupBoxBorderStyle.ParallelSolid:
                        width = 1;
                        break;
                    case MonoGroupBoxBorderStyle.Rectangular3D:
                        width = 2;
                        break;
                    case MonoGroupBoxBorderStyle.RectangularDoubleSolid:
                        width = 3;
                        break;
                    case MonoGroupBoxBorderStyle.RectangularInset:
                    case MonoGroupBoxBorderStyle.RectangularRaised:
                        width = 2;
                        break;
                    case MonoGroupBoxBorderStyle.RectangularSolid:
                        width = 1;
                        break;
                    case MonoGroupBoxBorderStyle.Rounded:
                        width = 2;
                        break;
                }

                return width;
            }
        }

        /// <summary>
        /// Gets the expansion indicator's offset from the border used to draw this element.
        /// </summary>
        internal int ExpansionIndicatorOffsetFromBorder => !BordersAreRoundedWhenExpanded ? 2 : 0;

        /// <summary>
        /// Gets the expansion indicator's offset from the caption text.
        /// </summary>
        internal int ExpansionIndicatorOffsetFromCaption => 2;

        /// <summary>
        /// Gets the size necessary to draw the expansion indicator.
        /// </summary>
        internal Size ExpansionIndicatorSize
        {
            get
            {
                // A view style not listed, including Default, falls back to a 13x16 indicator.
                switch (this.ViewStyleResolved)
                {
                    case MonoGroupBoxViewStyle.Office2000:
                    case MonoGroupBoxViewStyle.XP:
                        return new Size(17, 17);
                    case MonoGroupBoxViewStyle.Office2003:
                    case MonoGroupBoxViewStyle.Office2007:
                        return new Size(18, 18);
                    default:
                        return new Size(13, 16);
                }
            }
        }

        /// <summary>
        /// Returns a value indicating whether the caption text has been specified.
        /// </summary>
        internal bool HasCaptionText => this.Text != null && this.Text.Trim().Length > 0;

        /// <summary>
        /// Gets the resolved value of the image vertical alignment.
        /// </summary>
        internal MonoVAlign HeaderImageVAlignResolved
        {
            get
            {
                // A horizontal header always centers its image. Vertical headers align to the top
                // unless the text orientation moves the image to the bottom.
                if (this.HeaderIsHorizontal)
                    return MonoVAlign.Middle;

                MonoVAlign resolvedVAlign = MonoVAlign.Top;

                // A left header goes to the bottom for any orientation except TopToBottom, Default
                // included. A right header goes to the bottom only for an explicit BottomToTop.
                if ( this.HeaderIsOnLeft && MonoGroupBoxVerticalTextOrientation.TopToBottom != this.VerticalTextOrientationUnresolved )
                    resolvedVAlign = MonoVAlign.Bottom;

                if ( this.HeaderIsOnRight && MonoGroupBoxVerticalTextOrientation.BottomToTop == this.VerticalTextOrientationUnresolved )
                    resolvedVAlign = MonoVAlign.Bottom;

                return resolvedVAlign;
            }
        }

        /// <summary>
        /// Gets the offset from the inside border where the header will be placed.
        /// </summary>
        internal int HeaderInsideBorderOffset
        {
            get
            {
                MonoGroupBoxViewStyle resolvedViewStyle = this.ViewStyleResolved;
                bool is2003OrVSLike = resolvedViewStyle == MonoGroupBoxViewStyle.Office2003 || resolvedViewStyle == MonoGroupBoxViewStyle.VisualStudio2005;

                // The order matters. No border gives 0 before any view style test. Rounded gives
                // 3, or 0 for the 2003-like and VS-like styles. A solid rectangle in those styles
                // gives 1. Everything else gives 3 when the header is vertical and 2 when it is
                // horizontal.
                if (this.BorderStyleResolved == MonoGroupBoxBorderStyle.None)
                    return 0;
                else if (this.BorderStyleResolved == MonoGroupBoxBorderStyle.Rounded)
                {
                    return !is2003OrVSLike ? 3 : 0;
                }
                else if (is2003OrVSLike && this.BorderStyleResolved == MonoGroupBoxBorderStyle.RectangularSolid)
                    return 1;

                return this.HeaderIsVertical ? 3 : 2;
            }
        }

        /// <summary>
        /// Gets a value indicating if the header is horizontal.
        /// </summary>
        internal bool HeaderIsHorizontal => this.HeaderIsOnBottom || this.HeaderIsOnTop;

        /// <summary>
        /// Gets a value indicating whether the header is displayed inside the border.
        /// </summary>
        internal bool HeaderIsInsideBorder
        {
            get
            {
                MonoGroupBoxHeaderPosition resolvedHeaderPlacement = this.HeaderPositionResolved;

                switch (resolvedHeaderPlacement)
                {
                    case MonoGroupBoxHeaderPosition.RightInsideBorder:
                    case MonoGroupBoxHeaderPosition.BottomInsideBorder:
                    case MonoGroupBoxHeaderPosition.LeftInsideBorder:
                    case MonoGroupBoxHeaderPosition.TopInsideBorder:
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Returns a value indicating whether the header is placed on the border.
        /// </summary>
        internal bool HeaderIsOnBorder
        {
            get
            {
                MonoGroupBoxHeaderPosition resolvedHeaderPlacement = this.HeaderPositionResolved;

                switch (resolvedHeaderPlacement)
                {
                    case MonoGroupBoxHeaderPosition.RightOnBorder:
                    case MonoGroupBoxHeaderPosition.BottomOnBorder:
                    case MonoGroupBoxHeaderPosition.LeftOnBorder:
                    case MonoGroupBoxHeaderPosition.TopOnBorder:
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Returns a value indicating whether the header is placed on the bottom.
        /// </summary>
        internal bool HeaderIsOnBottom
        {
            get
            {
                MonoGroupBoxHeaderPosition resolvedHeaderPlacement = this.HeaderPositionResolved;

                switch (resolvedHeaderPlacement)
                {
                    case MonoGroupBoxHeaderPosition.BottomOnBorder:
                    case MonoGroupBoxHeaderPosition.BottomInsideBorder:
                    case MonoGroupBoxHeaderPosition.BottomOutsideBorder:
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets a vale indicating whether the header is on the left.
        /// </summary>
        internal bool HeaderIsOnLeft
        {
            get
            {
                MonoGroupBoxHeaderPosition resolvedHeaderPlacement = this.HeaderPositionResolved;

                switch (resolvedHeaderPlacement)
                {
                    case MonoGroupBoxHeaderPosition.LeftOnBorder:
                    case MonoGroupBoxHeaderPosition.LeftInsideBorder:
                    case MonoGroupBoxHeaderPosition.LeftOutsideBorder:
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Returns a value indicating whether the header is on the right.
        /// </summary>
        internal bool HeaderIsOnRight
        {
            get
            {
                MonoGroupBoxHeaderPosition resolvedHeaderPlacement = this.HeaderPositionResolved;

                switch (resolvedHeaderPlacement)
                {
                    case MonoGroupBoxHeaderPosition.RightOnBorder:
                    case MonoGroupBoxHeaderPosition.RightInsideBorder:
                    case MonoGroupBoxHeaderPosition.RightOutsideBorder:
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the header is positioned on the top edge of the control.
        /// </summary>
        internal bool HeaderIsOnTop
        {
            get
            {
                MonoGroupBoxHeaderPosition resolvedHeaderPlacement = this.HeaderPositionResolved;

                switch (resolvedHeaderPlacement)
                {
                    case MonoGroupBoxHeaderPosition.TopOnBorder:
                    case MonoGroupBoxHeaderPosition.TopInsideBorder:
                    case MonoGroupBoxHeaderPosition.TopOutsideBorder:
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Returns a value indicating whether the header is placed outside the border.
        /// </summary>
        internal bool HeaderIsOutsideBorder
        {
            get
            {
                MonoGroupBoxHeaderPosition resolvedHeaderPlacement = this.HeaderPositionResolved;

                switch (resolvedHeaderPlacement)
                {
                    case MonoGroupBoxHeaderPosition.RightOutsideBorder:
                    case MonoGroupBoxHeaderPosition.BottomOutsideBorder:
                    case MonoGroupBoxHeaderPosition.LeftOutsideBorder:
                    case MonoGroupBoxHeaderPosition.TopOutsideBorder:
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether header is placed vertically.
        /// </summary>
        internal bool HeaderIsVertical => !HeaderIsHorizontal;

        /// <summary>
        /// Gets the offset from the border where the header will be placed when the header is outside the border.
        /// </summary>
        internal int HeaderOutsideBorderOffset => 2;

        /// <summary>
        /// Gets a value indicating whether the header spans the entire length of the content area.
        /// </summary>
        internal bool HeaderSpansEntireContentArea => !this.BordersAreRoundedWhenExpanded || this.ViewStyleResolved == MonoGroupBoxViewStyle.Office2003 || this.ViewStyleResolved == MonoGroupBoxViewStyle.VisualStudio2005 || this.ViewStyleResolved == MonoGroupBoxViewStyle.Office2007;

        /// <summary>
        /// Gets the padding between the edge of the header and the caption text when the caption text is inside the border.
        /// </summary>
        internal int InsideHeaderCaptionPadding => 0;

        /// <summary>
        /// Gets a value indicating whether the element is expanded or collapsed.
        /// </summary>
        internal bool IsExpanded => false;

        /// <summary>
        /// Gets whether the control is in design mode. Always returns false.
        /// </summary>
        internal bool IsDesignMode => false;

        /// <summary>
        /// Gets or sets whether the container control is initializing.
        /// </summary>
        internal bool IsInitializing { get => this.isInitializing; set => this.isInitializing = value; }

        /// <summary>
        /// Gets the space insert between the element and another adjacent element in a manner that would emulate a spring layout.
        /// </summary>
        internal int OutsideHeaderSpacing => 0;

        #endregion Properties

        #region Internal Properties

        internal MonoGroupBoxBorderStyle BorderStyleUnresolved => MonoGroupBoxBorderStyle.Default;

        internal MonoGroupBoxHeaderPosition HeaderPositionUnresolved => MonoGroupBoxHeaderPosition.Default;

        internal MonoUIElementBorderStyle HeaderBorderStyleUnresolved => MonoUIElementBorderStyle.Default;

        internal MonoGroupBoxVerticalTextOrientation VerticalTextOrientationUnresolved => MonoGroupBoxVerticalTextOrientation.Default;

        #endregion Internal Properties

        #region Constructor

        /// <summary>
        /// Intializes a new <see cref="MonoGroupBox"/> instance.
        /// </summary>
        public MonoGroupBox()
        {
            // The inner container hosts the children and paints the frame. Its Bin widget is the
            // only widget added directly to this control. Every child added later is moved into
            // this container by OnControlAdded.
            this.container = new MonoContainerControl();
            this.container.Paint += new PaintEventHandler(container_Paint);

            this.Add(this.container.Bin);

            this.TabStop = false;
        }

        private void container_Paint(object sender, PaintEventArgs e)
        {
            this.DrawGroupBox(e);
        }

        /// <summary>
        /// Gets called when a control is added to the controls collection.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnControlAdded(MonoControlEventArgs e)
        {
            base.OnControlAdded(e);

            // Each added control is also placed in the inner container, because only that
            // container is the visible host.
            this.container.Controls.Add(e.Control);
        }

        /// <summary>
        /// Gets called when the control is removed from the controls collection.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnControlRemoved(MonoControlEventArgs e)
        {
            // The control is taken out of the container before the base removal runs, which is the
            // reverse of the order used when adding.
            this.container.Controls.Remove(e.Control);
            base.OnControlRemoved(e);
        }

        #endregion Constructor

        #region MethodsShouldSerialize/Reset

        /// <summary>
        /// Routine used by the serialization infrastructure in the .NET Framework to determine when the Appearance property needs to be serialized.
        /// </summary>
        /// <returns>Returns True if the property needs to be serialized otherwise returns false, where the default value would be used.</returns>
        protected bool ShouldSerializeAppearance() => false;

        /// <summary>
        /// Reset the property to its default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetAppearance()
        {
            // Reset only happens when an appearance with data exists, so it never creates a
            // holder. The panel is refreshed after the reset.
            if (!HasAppearance)
                return;

            this.appearanceHolder.Reset();

            this.RefreshPanel();
        }

        /// <summary>
        /// Routine used by the serialization infrastructure in the .NET Framework to determine when the ContentAreaAppearance property needs to be serialized.
        /// </summary>
        /// <returns>Returns True if the property needs to be serialized otherwise returns false, where the default value would be used.</returns>
        protected bool ShouldSerializeContentAreaAppearance() => false;

        /// <summary>
        /// Reset the property to its default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetContentAreaAppearance()
        {
            if(!HasContentAreaAppearance)
                return;

            this.contentAreaAppearanceHolder.Reset();

            this.RefreshPanel();
        }

        /// <summary>
        /// Routine used by the serialization infrastructure in the .NET Framework to determine when the ContentPadding property needs to be serialized.
        /// </summary>
        /// <returns>Returns True if the property needs to be serialized otherwise returns false, where the default value would be used.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeContentPadding() => false;

        /// <summary>
        /// Reset the property to its default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public virtual void ResetContentPadding()
        {
        }

        /// <summary>
        /// Routine used by the serialization infrastructure in the .NET Framework to determine when the HeaderAppearance property needs to be serialized.
        /// </summary>
        /// <returns>Returns True if the property needs to be serialized otherwise returns false, where the default value would be used.</returns>
        protected bool ShouldSerializeHeaderAppearance() => false;

        /// <summary>
        /// Reset the property to its default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetHeaderAppearance()
        {
            if (!HasHeaderAppearance)
                return;

            // Unlike the other two reset methods, this one does not refresh the panel after
            // resetting.
            this.headerAppearanceHolder.Reset();
        }

        #endregion MethodsShouldSerialize/Reset

        #region NotificationsCreate/Dispose

        /// <summary>
        /// Notification that the view style value has changed.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        internal virtual void OnViewStyleChanged(MonoGroupBoxViewStyle newValue)
        {
        }

        #endregion NotificationsCreate/Dispose

        #region Methods
        /// <summary>
        /// Returns the preferred size the control needs to display its contents.
        /// </summary>
        /// <param name="contentSize">The size of the content within the control.</param>
        /// <returns>The preferred size of the control; currently the content size itself.</returns>
        public Size GetPreferredControlSize(Size contentSize) => contentSize;

        /// <summary>
        /// Routine used to clean up resources allocated to this instance of the control.
        /// </summary>
        /// <param name="disposing">Flag to indiciate if the instance is currently being Disposed.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Each holder is unhooked from the cached handler before being dropped. The same
                // cached delegate instance is needed for the unsubscribe to match.
                if (this.appearanceHolder != null)
                {
                    this.appearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
                    this.appearanceHolder = null;
                }

                if (this.contentAreaAppearanceHolder != null)
                {
                    this.contentAreaAppearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
                    this.contentAreaAppearanceHolder = null;
                }

                if (this.headerAppearanceHolder != null)
                {
                    this.headerAppearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
                    this.headerAppearanceHolder = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Routine that is called when the control is resized.
        /// </summary>
        /// <param name="e">The Event args.</param>
        protected override void OnResize( EventArgs e )
        {
            // Like Dock, the resizing flag is restored rather than just cleared, so it stays
            // correct when a resize is nested in another.
            bool oldResizing = this.isResizing;

            try
            {
                this.isResizing = true;
                base.OnResize( e );
            }
            finally
            {
                this.isResizing = oldResizing;
            }
        }

        /// <summary>
        /// Called when an appearance object's property has been modified.
        /// </summary>
        /// <param name="propChangeInfo">Information about the change</param>
        protected virtual void OnSubObjectPropChanged(PropChangeInfo propChangeInfo)
        {
            // While initializing, only the panel refresh is skipped. The back color is still
            // synced and the property change is still forwarded to listeners.
            if (!this.IsInitializing)
            {
                if (propChangeInfo.Source is MonoAppearanceBase)
                    RefreshPanel();
            }

            // keep the back color in sync when an appearance has changed
            if (propChangeInfo.Source is MonoAppearanceBase)
                this.SyncBackColor();

            // The change is forwarded for every source, including sources that are not
            // appearances.
            NotifyPropChange(propChangeInfo.PropId, propChangeInfo.Trigger);
        }

        /// <summary>
        /// Called by the form to see if the control supports mnemonics and to determine if the charcode is the mnemonic for the control.
        /// </summary>
        /// <param name="charCode">The Mnemonic Char code.</param>
        /// <returns>true if the control uses mnemonics and the char code is a mnemonic for the control.</returns>
        protected bool ProcessMnemonic(char charCode)
        {
            // A disabled or hidden box, or one with mnemonics turned off, never consumes the key,
            // so the key can reach other controls.
            if (!this.UseMnemonic || !this.Enabled || !this.Visible)
                return false;
            if (!MonoControl.IsMnemonic(charCode, this.Text))
                return false;

            try
            {
                // Focus moves to the next control after this one in tab order, with wrap-around.
                // The group box itself is not selected.
                this.SelectNextControl(this, true, false, true, false);
            }
            catch (System.Security.SecurityException)
            {
            }

            // True is returned even when selection fails, so the mnemonic is not processed again
            // elsewhere.
            return true;
        }

        /// <summary>
        /// Refreshes the size of the elements that comprise the panel UI.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected void RefreshControlSize()
        {
        }

        /// <summary>
        /// Called after some change has taken place that would require the panel to be redisplayed (example a color or font change).
        /// </summary>
        protected virtual void RefreshPanel()
        {
        }

        /// <summary>
        /// Creates the component role used for styling. No role is used.
        /// </summary>
        protected override MonoComponentRole CreateComponentRole() => null;

        /// <summary>
        /// Handle the OnOffice2007ColorSchemeChanged and redraws the MonoGroupBox.
        /// </summary>
        protected override void OnOffice2007ColorSchemeChanged()
        {
            // Only the Office2007 view style redraws on a color scheme change. ViewStyleResolved
            // is Default, so this currently always returns.
            if (this.ViewStyleResolved != MonoGroupBoxViewStyle.Office2007)
                return;

            this.Invalidate();
        }

        /// <summary>
        /// Called when the MonoAppStyling property has changed.
        /// <para><i><b>Note</b>: When overriding User Interface elements should be redisplayed.</i></para>
        /// </summary>
        protected internal virtual void OnAppStyleChanged()
        {
            // The color is synced before the control is marked dirty, so any redisplay uses the
            // synced color.
            this.SyncBackColor();

            this.DirtyControl();
        }

        /// <summary>
        /// Applies the gradient colors and gradient style matching the header orientation to those requested
        /// appearance properties that have not been set explicitly.
        /// </summary>
        internal void AdjustAppearanceForHeaderOrientation(Color topColor, Color bottomColor, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
        {
            MonoGradientStyle newGradientStyle = MonoGradientStyle.None;
            Color newBackColor = topColor;
            Color newBackColor2 = bottomColor;

            // Both colors start as top/bottom, so a Default position (no case matched) keeps that
            // order but with gradient style None.
            switch (this.HeaderPositionResolved)
            {
                case MonoGroupBoxHeaderPosition.TopOnBorder:
                case MonoGroupBoxHeaderPosition.TopInsideBorder:
                case MonoGroupBoxHeaderPosition.TopOutsideBorder:
                    newGradientStyle = MonoGradientStyle.Vertical;
                    newBackColor = topColor;
                    newBackColor2 = bottomColor;
                    break;
                case MonoGroupBoxHeaderPosition.RightOnBorder:
                case MonoGroupBoxHeaderPosition.RightInsideBorder:
                case MonoGroupBoxHeaderPosition.RightOutsideBorder:
                    newGradientStyle = MonoGradientStyle.Horizontal;
                    // Right and bottom headers swap the colors, so the gradient starts from the
                    // side the header sits on.
                    newBackColor = bottomColor;
                    newBackColor2 = topColor;
                    break;
                case MonoGroupBoxHeaderPosition.BottomOnBorder:
                case MonoGroupBoxHeaderPosition.BottomInsideBorder:
                case MonoGroupBoxHeaderPosition.BottomOutsideBorder:
                    newGradientStyle = MonoGradientStyle.Vertical;
                    newBackColor = bottomColor;
                    newBackColor2 = topColor;
                    break;
                case MonoGroupBoxHeaderPosition.LeftOnBorder:
                case MonoGroupBoxHeaderPosition.LeftInsideBorder:
                case MonoGroupBoxHeaderPosition.LeftOutsideBorder:
                    newGradientStyle = MonoGradientStyle.Horizontal;
                    newBackColor = topColor;
                    newBackColor2 = bottomColor;
                    break;
            }

            // now set our gradient properties to the one matching our header position
            //
            if ((requestedProps & MonoAppearancePropFlags.BackColor) == MonoAppearancePropFlags.BackColor && !appearance.HasPropertyBeenSet(MonoAppearancePropFlags.BackColor))
            {
                appearance.BackColor = newBackColor;
                requestedProps &= ~MonoAppearancePropFlags.BackColor;
            }

            if ((requestedProps & MonoAppearancePropFlags.BackColor2) == MonoAppearancePropFlags.BackColor2 && !appearance.HasPropertyBeenSet(MonoAppearancePropFlags.BackColor2))
            {
                appearance.BackColor2 = newBackColor2;
                requestedProps &= ~MonoAppearancePropFlags.BackColor2;
            }

            if ((requestedProps & MonoAppearancePropFlags.BackGradientStyle) == MonoAppearancePropFlags.BackGradientStyle && !appearance.HasPropertyBeenSet(MonoAppearancePropFlags.BackGradientStyle))
            {
                appearance.BackGradientStyle = newGradientStyle;
                requestedProps &= ~MonoAppearancePropFlags.BackGradientStyle;
            }
        }

        /// <summary>
        /// Implementation MonoTheme: Determines the appearance properties of the control.
        /// </summary>
        /// <param name="appearance">The MonoAppearance struct contain all the information of the instance.</param>
        /// <param name="requestedProps">The properties need to resolve.</param>
        public void ResolveAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
        {
            // Each of these resolvers only overwrites the request with AllRender and never fills
            // the appearance, so every render property stays unresolved for later resolvers.
            requestedProps = MonoAppearancePropFlags.AllRender;
        }

        /// <summary>
        /// Implementation MonoTheme: Determines the properties of MonoAppearance for the content area.
        /// </summary>
        /// <param name="appearance">The MonoAppearance struct contain all the information of the instance.</param>
        /// <param name="requestedProps">The properties need to resolve.</param>
        public void ResolveContentAreaAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
        {
            requestedProps = MonoAppearancePropFlags.AllRender;
        }

        /// <summary>
        /// Implementation MonoTheme: Determines the properties of HeaderAppearance.
        /// </summary>
        /// <param name="appearance">MonoAppearanceData instance that holds the resolved properties.</param>
        /// <param name="requestedProps">Flags that specify the properties that were requested to be resolved.</param>
        internal virtual void ResolveHeaderAppearanceInternal(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
        {
            requestedProps = MonoAppearancePropFlags.AllRender;
        }

        /// <summary>
        /// Implementation MonoTheme: Resolves the header appearance properties.
        /// </summary>
        /// <param name="appearance">MonoAppearanceData instance that holds the resolved properties.</param>
        /// <param name="requestedProps">Flags that specify the properties that were requested to be resolved.</param>
        public void ResolveHeaderAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
        {
            this.ResolveHeaderAppearanceInternal(ref appearance, ref requestedProps);
        }

        internal bool ShouldHonorHeaderTextHAlign( ref MonoAppearanceData appData )
        {
            // Vertical headers always keep the horizontal text alignment. Horizontal headers with
            // bold text keep it only when the font is at least 12 points. Non-bold text always
            // keeps it.
            if ( this.HeaderIsVertical )
                return true;

            bool honorTextAlignment = appData.FontData.Bold == MonoDefaultableBoolean.True || this.Font.Bold;

            // The large-font test passes if either the appearance font size or the control font
            // size reaches 12.
            bool largeFont =    appData.FontData.SizeInPoints >= 12 ||
                                this.Font.Size >= 12;

            if ( honorTextAlignment )
                return largeFont;

            return true;
        }

        /// <summary>
        /// Marks the control dirty. Currently performs no work.
        /// </summary>
        internal void DirtyControl()
        {
            DirtyControl( true, true, true );
        }

        /// <summary>
        /// Marks the control dirty. Currently performs no work.
        /// </summary>
        internal void DirtyControl( bool refreshPanel, bool refreshControlSize, bool performLayout )
        {
        }

        internal static Margins CreateDefaultContentPadding()
        {
            return new Margins( 0, 0, 0, 0 );
        }

        internal void ResolveOffice2003ContentAreaAppearance( ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps )
        {
        }

        internal void ResolveOffice2000ContentAreaAppearance( ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps )
        {
        }

        internal void ResolveVisualStudio2005ContentAreaAppearance( ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps )
        {
        }

        internal void ResolveXPContentAreaAppearance( ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps )
        {
        }

        internal void ResolveOffice2007ContentAreaAppearance( ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps )
        {
        }

        #endregion Methods

        #region Private Methods

        private void SyncBackColor()
        {
            // Forces the control's own background to white whatever the appearances say. The color
            // the user sees comes from the inner container, not from this base value.
            base.BackColor = Color.White;
        }

        #endregion Private Methods

        #region ISupportInitialize Members

        #region BeginInit

        void ISupportInitialize.BeginInit()
        {
            // The flag is raised before OnBeginInit, so overrides already run in initializing
            // mode. Text, HeaderBorderStyle and HeaderPosition then skip layout.
            this.IsInitializing = true;
            this.OnBeginInit();
        }

        /// <summary>
        /// Indicates that has entered in the BeginInit state.
        /// </summary>
        protected virtual void OnBeginInit()
        {
        }

        #endregion BeginInit

        #region EndInit

        void ISupportInitialize.EndInit()
        {
            // The size refresh is only attempted when a UI element exists. ControlUIElement is
            // always null here, so this step is skipped unless a subclass supplies one.
            if ( this.UIElement != null )
                this.RefreshControlSize();

            // The initializing flag is cleared before the color sync and OnEndInit, so overrides
            // see normal, non-initializing state.
            this.IsInitializing = false;
            this.SyncBackColor();

            this.OnEndInit();
        }

        /// <summary>
        /// Indicates that has exit the BeginInit state.
        /// </summary>
        protected virtual void OnEndInit()
        {
        }

        #endregion EndInit

        #endregion ISupportInitialize Members

        #region AccessibilityObject

        /// <summary>
        /// Creates the AccessibilityObject for this group box.
        /// </summary>
        /// <returns></returns>
        protected object CreateAccessibilityInstance()
        {
            return new GroupBoxAccessibleObject(this);
        }

        /// <summary>
        /// Specialized accessibility object for MonoGroupBox.
        /// </summary>
        protected class GroupBoxAccessibleObject
        {
            #region Private Members

            private MonoGroupBox groupBox = null;

            private string m_Name;

            private MonoAccessibleRole m_Role;

            #endregion Private Members

            /// <summary>
            /// Accessible object name.
            /// </summary>
            public string Name
            {
                get => m_Name;
                set => m_Name = value;
            }

            /// <summary>
            /// Role of the accessible object.
            /// </summary>
            public MonoAccessibleRole Role
            {
                get => m_Role;
                set => m_Role = value;
            }

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="groupBox"></param>
            public GroupBoxAccessibleObject(MonoGroupBox groupBox) => this.groupBox = groupBox;
        }
        #endregion // AccessibilityObject

        #region OnPaint

        /// <summary>
        /// Routine that draws the visual elements onto the display.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            this.DrawGroupBox(e);
        }

        /// <summary>
        /// Paints the frame and caption and then refreshes every child. It runs from both OnPaint
        /// and the inner container's Paint event, so one redraw can pass through it twice.
        /// </summary>
        private void DrawGroupBox(PaintEventArgs e)
        {
            // Copies the parent's back color onto this control before drawing. This goes through
            // the BackColor setter, so the inner container takes the color and BackColorInternal
            // is updated. It throws if the control has no parent, so painting assumes the group
            // box is already parented.
            this.BackColor = this.Parent.BackColor;

            //Get graphic class
            Graphics g = e.Graphics;

            //Enable antialiasing
            g.SmoothingMode=System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            //Create rectangle
            Rectangle rect=ClientRectangle;

            //Make a pen
            Color color=this.DisabledColor;
            Pen light = new Pen(MonoControlPaint.Light(color, 1));
            Pen dark = new Pen(MonoControlPaint.Dark(color, 0));
            
            // Indents the caption 8 pixels from each side. For example, a 200-wide client area
            // leaves a text box of x=8 and width 184.
            rect.X+=8;
            rect.Width-=16;

            Size textSize;
            int longx, topEdge;

            try
            {
                //Create a brush to write with
                using (Brush brush = new SolidBrush(Color.Black))
                {
                    //Create a string format object
                    using (StringFormat drawFormat = new StringFormat())
                    {
                        textSize = FontUtils.GetTextSize(this.Text, this.Font);
                        // If the indented width is less than 110% of the measured text, the box
                        // grows to that size so the caption is not clipped. For a 100-pixel
                        // caption the minimum is 110, so a width of 90 becomes 110.
                        if (rect.Width < textSize.Width + 0.1 * textSize.Width) // To make sure we have the right size
                        {
                            // The integer cast truncates the 10% margin. A 95-pixel caption gets
                            // 95 + 9 = 104, not 104.5.
                            rect.Width = textSize.Width + (int)(0.1 * textSize.Width); // If we don't have a caption width it the label size
                        }

                        g.DrawString(this.Text, this.Font, brush, rect, drawFormat);
                    }
                    //Make the shape
                    longx = System.Math.Min(8+textSize.Width, Width-6); // To make sure we don't get drawing errors on small window sizes
                    // The top border runs through the middle of the first text line, so the
                    // caption sits on the border. For a 16-pixel font that is y=8.
                    topEdge = Font.Height/2;
                    // Four quarter arcs form the rounded corners, and the straight edges below
                    // join them. Their offsets (4, 6, -2) are tied to the arc sizes of about 7 to
                    // 10 pixels, so change them together.
                    g.DrawArc(dark,0,topEdge-1,10,8,180,90);
                    g.DrawArc(dark,Width-10+1,topEdge-1,7,7,270,90);
                    g.DrawArc(dark,Width-10+1,Height-10+1,7,7,0,90);
                    g.DrawArc(dark,0,Height-10+1,7,7,90,90);

                    g.DrawLine(dark,0,topEdge+4,0,Height-6);
                    g.DrawLine(dark,4,Height-2,Width-6,Height-2);
                    // The top edge is only drawn to the right of the caption. Nothing is drawn
                    // between the top-left arc and the caption, which leaves a gap in the border
                    // there.
                    g.DrawLine(dark,longx-4,topEdge-1,Width-6,topEdge-1);
                    g.DrawLine(dark,Width-2,topEdge+3,Width-2,Height-6);
                }
            }
            finally
            {
                // The pens are disposed in finally so they are freed even if measuring or drawing
                // the text throws.
                light.Dispose();
                dark.Dispose();
            }

            // Each child's widget is refreshed after the frame is drawn, so the children draw over
            // the border area rather than under it.
            foreach (MonoControl child in this.Controls)
            {
                child.Bin.Refresh();
            }
        }
        #endregion
    }
}
