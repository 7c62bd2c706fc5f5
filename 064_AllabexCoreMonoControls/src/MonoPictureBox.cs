/*
 * Shows a System.Drawing image inside a control by converting it into Gdk pixbufs for a Gtk.Image
 * child widget. GIF images are loaded through a memory stream into a PixbufAnimation, and other
 * formats become a still Pixbuf through ImageUtils. Most setters follow one pattern: return if the
 * value is unchanged, store it, then call NotifyPropChange with a MonoPictureBoxPropertyIds value.
 * Changes to properties that affect layout reset the cached preferred size and re-apply
 * auto-sizing, and OnSizeChanged re-applies SizeMode to the widget. Appearance lives in a lazily
 * created MonoAppearanceHolder whose sub-object changes are forwarded as Appearance changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Gdk;
using Gtk;
using Allabex.Core.MonoControls.AppStyling;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.Utils;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;

namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// The control is display only: the constructor turns off tab stop and selection, and the
    /// picture itself is drawn by the Gtk.Image child.
    /// </summary>
    [DefaultProperty("Image")]
    [DefaultBindingProperty("Image")]
    public class MonoPictureBox : MonoUltraControlBase, IMonoProvidesEmbeddableEditor, ISupportInitialize
    {
        /// <summary>
        /// The source image as the caller assigned it. The widget holds a converted pixbuf, so
        /// OnSizeChanged goes back to this field whenever it needs to rescale.
        /// </summary>
        private Image m_image;
        private bool m_drawBorderShadow = false;
        private Color m_borderShadowColor = Color.Empty;
        private byte m_borderShadowDepth = 5;
        private MonoUIElementBorderStyle m_borderStyle = MonoUIElementBorderStyle.Default;
        private bool m_maintainAspectRatio = true;
        private MonoScaleImage m_scaleImage = MonoScaleImage.OnlyWhenNeeded;
        private MonoAppearanceHolder m_appearanceHolder;
        private SubObjectPropChangeEventHandler m_subObjectPropChangeHandler;
        private bool m_autoSize;
        /// <summary>
        /// A (-1,-1) sentinel that marks m_preferredSize and m_nonAutoSize as not yet set. AutoSize
        /// restores m_nonAutoSize only when both components are non-negative.
        /// </summary>
        private static readonly Size UninitializedSize = new Size(-1, -1);
        private Size m_preferredSize = UninitializedSize;
        private Size m_nonAutoSize = UninitializedSize;
        private Color m_imageTransparentColor = Color.Empty;
        private Size m_padding = Size.Empty;
        private Image m_defaultImage;
        private object m_dataFilter = null;
        private Size m_savedSize;
        private MonoPictureBoxSizeMode m_sizeMode = MonoPictureBoxSizeMode.Normal;
        /// <summary>
        /// The child widget that does the drawing. It is created once in the constructor, and the
        /// Image setter and OnSizeChanged give it pixbufs.
        /// </summary>
        private readonly Gtk.Image m_imageWidget;

        protected override Size DefaultSize
        {
            get { return new Size(100, 50); }
        }


        /// <summary>
        /// The delegate is created on first use and cached, so the same instance is subscribed in
        /// Appearance and unsubscribed in Dispose.
        /// </summary>
        protected SubObjectPropChangeEventHandler SubObjectPropChangeHandler
        {
            get
            {
                if (this.m_subObjectPropChangeHandler == null)
                {
                    this.m_subObjectPropChangeHandler = new SubObjectPropChangeEventHandler(this.OnSubObjectPropChange);
                }
                return this.m_subObjectPropChangeHandler;
            }
        }

        /// <summary>
        /// Gets or sets the image that will be displayed in the <see cref="MonoPictureBox"/>
        /// </summary>
        /// <remarks>
        /// <para class="body">GIF images are shown as animations; all other images are shown as still pictures.</para>
        /// </remarks>
        [DefaultValue(null)]
        [Bindable(true)]
        public Image Image
        {
            get
            {
                return this.m_image;
            }

            set
            {

                // Compares by reference, so assigning the same Image object again does nothing,
                // even if its pixels were changed in place.
                if (!ReferenceEquals(this.m_image, value))
                {
                    this.m_image = value;

                    // Both notifications are raised before the widget is updated, so handlers
                    // still see the previous pixbuf on the widget.
                    this.NotifyPropChange(MonoPictureBoxPropertyIds.Image);

                    this.OnImageChanged(EventArgs.Empty);
                    if (value == null)
                    {
                        // Clears both the animation and the still pixbuf of the widget.
                        this.m_imageWidget.PixbufAnimation = null;
                        this.m_imageWidget.Pixbuf = null;
                    }
                    else if (ImageFormat.Gif.Equals(value.RawFormat))
                    {
                        // RawFormat is the format the image was decoded from. Only GIFs take this
                        // path, and they are re-encoded as GIF so that Gdk can read every frame.
                        using (var stream=new MemoryStream())
                        {
                            value.Save(stream, value.RawFormat);
                            // Without rewinding, the loader would start reading at the end of the
                            // data just written.
                            stream.Position = 0;
                            this.m_imageWidget.PixbufAnimation = new PixbufAnimation(stream);
                        }
                    }
                    else
                    {
                        // Drops any earlier animation before setting the still picture; the
                        // conversion is asked for with PNG as its format.
                        this.m_imageWidget.PixbufAnimation = null;
                        this.m_imageWidget.Pixbuf = ImageUtils.ImageToPixbuf(m_image, ImageFormat.Png);    
                    }
                    
                    // Schedules a repaint of the widget instead of drawing immediately.
                    this.m_imageWidget.QueueDraw();
                }
            }
        }

        /// <summary>
        /// An alias for Image, so setting it runs the whole Image setter, including the conversion
        /// and the ImageChanged event.
        /// </summary>
        public override Image BackgroundImage
        {
            get { return Image; }
            set { Image = value; }
        }

        /// <summary>
        /// Returns Image, or DefaultImage when Image is null, and null when both are unset.
        /// </summary>
        internal object ImageResolved
        {
            get { return Image ?? DefaultImage; }
        }

        /// <summary>
        /// Determines if the border has a shadow.
        /// </summary>
        [DefaultValue(false)]
        public bool DrawBorderShadow
        {
            get { return this.m_drawBorderShadow; }
            set
            {
                if (this.m_drawBorderShadow == value)
                    return;

                this.m_drawBorderShadow = value;

                this.NotifyPropChange(MonoPictureBoxPropertyIds.DrawBorderShadow);
            }
        }

        /// <summary>
        /// Gets or sets the color of the border shadow.
        /// </summary>
        /// <remarks>
        /// Returns or sets a color value which specifies the shadow color that
        /// is displayed when the border has a shadow. This property uses an Color
        /// to represent the completely customizable color. By default Empty.
        /// </remarks>
        [DefaultValue(typeof(Color), null)]
        public Color BorderShadowColor
        {
            get { return this.m_borderShadowColor; }
            set
            {
                if (this.m_borderShadowColor == value)
                    return;

                this.m_borderShadowColor = value;

                this.NotifyPropChange(MonoPictureBoxPropertyIds.BorderShadowColor);
            }
        }

        /// <summary>
        /// Gets or sets the shadow depth of the border.
        /// </summary>
        /// <remarks>
        /// Returns or sets an integer value which gets or sets the depth of the shadow form
        /// for the border. By default 5.
        /// </remarks>
        [DefaultValue((byte)5)]
        public byte BorderShadowDepth
        {
            get { return this.m_borderShadowDepth; }
            set
            {
                if (this.m_borderShadowDepth == value)
                    return;

                this.m_borderShadowDepth = value;

                this.NotifyPropChange(MonoPictureBoxPropertyIds.BorderShadowDepth);
            }
        }

        /// <summary>
        /// Controls whether the picture box will attempt to maintain the aspect ratio of the image
        /// when it is displayed.
        /// </summary>
        /// <seealso cref="ScaleImage"/>
        /// <seealso cref="Image"/>
        [DefaultValue(true)]
        public bool MaintainAspectRatio
        {
            get
            {
                return this.m_maintainAspectRatio;
            }

            set
            {
                if (this.m_maintainAspectRatio == value) return;

                this.m_maintainAspectRatio = value;

                this.NotifyPropChange(MonoPictureBoxPropertyIds.MaintainAspectRatio);
            }
        }

        /// <summary>
        /// Returns or sets a value that determines whether/when the image will be stretched to fill the PictureBox.
        /// </summary>
        [DefaultValue(MonoScaleImage.OnlyWhenNeeded)]
        public MonoScaleImage ScaleImage
        {
            get
            {
                return m_scaleImage;
            }

            set
            {
                if (this.m_scaleImage == value)
                    return;

                // Only declared members pass. For example, (MonoScaleImage)99 throws
                // InvalidEnumArgumentException unless 99 is a declared value; the equality check
                // runs first, so assigning the current value never throws.
                if (!Enum.IsDefined(typeof(MonoScaleImage), value))
                    throw new InvalidEnumArgumentException("ScaleImage", (int)value, typeof(MonoScaleImage));

                this.m_scaleImage = value;

                this.NotifyPropChange(MonoPictureBoxPropertyIds.ScaleImage);

            }
        }

        /// <summary>
        /// Gets/Sets the <see cref="MonoUIElementBorderStyle"/> that will be applied to the control.
        /// </summary>
        /// <value>The border style to be applied to the control.</value>
        [DefaultValue(MonoUIElementBorderStyle.Default)]
        public MonoUIElementBorderStyle BorderStyle
        {
            get
            {
                return m_borderStyle;
            }

            set
            {
                if (m_borderStyle == value)
                    return;

                // The same rule as ScaleImage: the value is checked against the declared
                // MonoUIElementBorderStyle members after the unchanged-value check.
                if (!Enum.IsDefined(typeof(MonoUIElementBorderStyle), value))
                    throw new InvalidEnumArgumentException("BorderStyle", (int)value, typeof(MonoUIElementBorderStyle));

                m_borderStyle = value;

                NotifyPropChange(MonoPictureBoxPropertyIds.BorderStyle);
            }
        }


        /// <summary>
        /// Returns the resolved border style, which is always Default.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MonoUIElementBorderStyle BorderStyleResolved
        {
            get
            {
                return MonoUIElementBorderStyle.Default;
            }
        }

        /// <summary>
        /// Returns or sets the <see cref="MonoAppearanceBase"/> object associated with the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public MonoAppearanceBase Appearance
        {
            // Reading the property creates the holder and subscribes to its change events as a
            // side effect, so even a plain read leaves a holder attached.
            get
            {
                if (this.m_appearanceHolder == null)
                {
                    this.m_appearanceHolder = new MonoAppearanceHolder();
                    this.m_appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }

                return this.m_appearanceHolder.Appearance;
            }

            set
            {
                // Returns early only when an appearance is already held and the same object is
                // assigned again. Any other assignment goes through and raises the notification.
                if (this.m_appearanceHolder != null && this.m_appearanceHolder.HasAppearance && value == this.m_appearanceHolder.Appearance)
                    return;

                if (this.m_appearanceHolder == null)
                {
                    this.m_appearanceHolder = new MonoAppearanceHolder();
                    this.m_appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }

                this.m_appearanceHolder.Appearance = value;

                NotifyPropChange(MonoPictureBoxPropertyIds.Appearance);
            }
        }

        /// <summary>
        /// Returns true if the 'Appearance' property has been set.
        /// </summary>
        /// <seealso cref="Appearance"/>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasAppearance
        {
            get
            {
                // False when no holder exists, so checking this never creates one, unlike reading
                // Appearance.
                return this.m_appearanceHolder != null && this.m_appearanceHolder.HasAppearance == true;
            }
        }

        [DefaultValue(false)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override bool AutoSize
        {
            get
            {
                return m_autoSize;
            }
            // The FixedHeight and FixedWidth styles follow the flag. Turning AutoSize on saves the
            // current Size, and turning it off restores it: a control sized 120x80 that is
            // switched on and then off is set back to 120x80.
            set
            {
                if (m_autoSize == value)
                    return;

                m_autoSize = value;

                SetStyle(MonoControlStyles.FixedHeight, value);
                SetStyle(MonoControlStyles.FixedWidth, value);

                if (value)
                    m_nonAutoSize = Size;
                else if ((m_nonAutoSize.Width >= 0) && (m_nonAutoSize.Height >= 0))
                    Size = m_nonAutoSize;

                NotifyPropChange(MonoPictureBoxPropertyIds.AutoSize);
            }
        }
        [DefaultValue(typeof(Color), "")]
        public Color ImageTransparentColor
        {
            get
            {
                return m_imageTransparentColor;
            }
            set
            {
                if (m_imageTransparentColor == value)
                    return;

                m_imageTransparentColor = value;

                NotifyPropChange(MonoPictureBoxPropertyIds.ImageTransparentColor);
            }
        }

        /// <summary>
        /// The control exposes no UI element of its own.
        /// </summary>
        protected override object ControlUIElement
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Padding is stored as a Size, not as per-edge margins. A change resets the preferred size
        /// through OnPropertyChanged.
        /// </summary>
        [DefaultValue(typeof(Size), "0,0")]
        public Size Padding
        {
            get { return m_padding; }
            set
            {
                if (m_padding == value)
                    return;

                m_padding = value;

                NotifyPropChange(MonoPictureBoxPropertyIds.Padding);
            }
        }

        [DefaultValue(null)]
        public Image DefaultImage
        {
            get
            {
                return m_defaultImage;
            }
            set
            {
                if (m_defaultImage == value)
                    return;

                m_defaultImage = value;

                NotifyPropChange(MonoPictureBoxPropertyIds.DefaultImage);
            }
        }

        protected MonoImeMode DefaultImeMode
        {
            get { return MonoImeMode.Disable; }
        }

        /// <summary>
        /// Always Color.Transparent, whatever ImageTransparentColor holds.
        /// </summary>
        internal Color ImageTransparentColorResolved
        {
            get 
            { 
                return Color.Transparent; 
            }
        }

        #region MonoPictureBox-specific members

        /// <summary>
        /// Only stored; setting it raises no property-change notification.
        /// </summary>
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object DataFilter
        {
            get => this.m_dataFilter;
            set => this.m_dataFilter = value;
        }

        #endregion //MonoPictureBox-specific members
        #region Events

        /// <summary>
        /// Occurs after the <i>Image</i> property has been changed.
        /// </summary>
        public event EventHandler ImageChanged
        {
            // Handlers are kept in the base Events list under EVENT_IMAGECHANGED, not in a field,
            // and OnImageChanged invokes them.
            add
            {
                Events.AddHandler(EVENT_IMAGECHANGED, value);
            }

            remove
            {
                Events.RemoveHandler(EVENT_IMAGECHANGED, value);
            }
        }

        #endregion Events
        /// <summary>
        /// The styles are set before the child widget exists. The Gtk.Image is centred with Xalign
        /// and Yalign of 0.5, so an image smaller than the control sits in the middle.
        /// </summary>
        public MonoPictureBox()
        {
            // Initialize the TabStop value through the base
            this.TabStop = false;

            // MonoPictureBox controls do not get focus
            this.SetStyle(MonoControlStyles.Selectable, false);

            // ResizeRedraw asks for a repaint after each resize. Double buffering is off, while
            // user painting and transparent back colours are enabled.
            this.SetStyle(MonoControlStyles.ResizeRedraw, true);
            this.SetStyle(MonoControlStyles.OptimizedDoubleBuffer, false);

            this.SetStyle(MonoControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(MonoControlStyles.UserPaint, true);
            this.SetStyle(MonoControlStyles.SupportsTransparentBackColor, true);
            m_savedSize = Size;
            this.m_imageWidget = new Gtk.Image { Visible = true, Xalign = 0.5f, Yalign = 0.5f };
            this.Add(this.m_imageWidget);
        }

        /// <summary>
        /// The setter only stores the mode. It reaches the widget the next time OnSizeChanged runs,
        /// so changing it does not rescale the current picture by itself.
        /// </summary>
        public MonoPictureBoxSizeMode SizeMode
        {
            get
            {
                return m_sizeMode;
            }
            set
            {
                if (this.m_sizeMode != value)
                {
                    this.m_sizeMode = value;
                }
            }
        }

        /// <summary>
        /// By the ShouldSerialize convention, returning false keeps Appearance out of
        /// designer-generated code even when one is set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeAppearance()
        {
            return false;
        }

        /// <summary>
        /// Resets the <see cref="Appearance"/> property to its default value.
        /// </summary>
        /// <seealso cref="Appearance"/>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetAppearance()
        {
            // Does nothing when no appearance is set, so no notification is raised in that case.
            if (this.HasAppearance)
            {
                this.m_appearanceHolder.Reset();
                this.NotifyPropChange(MonoPictureBoxPropertyIds.Appearance);
            }
        }

        /// <summary>
        /// Forwards only changes whose source is the holder's RootAppearance and passes the
        /// received info along; changes from any other source are ignored.
        /// </summary>
        protected virtual void OnSubObjectPropChange(PropChangeInfo propChangeInfo)
        {
            if (this.HasAppearance)
                if (propChangeInfo.Source == this.m_appearanceHolder.RootAppearance)
                    this.NotifyPropChange(MonoPictureBoxPropertyIds.Appearance, propChangeInfo);
        }

        /// <summary>
        /// Unsubscribes the cached handler before dropping the holder, so the holder no longer
        /// calls back into this control. This happens only on the disposing path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.m_appearanceHolder != null)
                {
                    this.m_appearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
                    this.m_appearanceHolder = null;
                }
            }

            base.Dispose(disposing);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void SetBoundsCore(int x, int y, int width, int height, MonoBoundsSpecified specified)
        {
            base.SetBoundsCore(x, y, width, height, specified);
        }

        /// <summary>
        /// Resets the cached preferred size to (-1,-1) and re-applies auto-sizing right away.
        /// </summary>
        private void DirtyPreferredSize()
        {
            m_preferredSize = UninitializedSize;

            ApplyAutoSize();
        }


        /// <summary>
        /// Resizes to PreferredSize when AutoSize is on and Image or DefaultImage is set. Otherwise
        /// the current Size is kept.
        /// </summary>
        private void ApplyAutoSize()
        {
            // Returns early when AutoSize is off or when neither Image nor DefaultImage is set, so
            // an empty auto-sized box keeps its current Size.
            if (!AutoSize || (this.Image == null && this.DefaultImage == null))
                return;

            Size = PreferredSize;
        }

        /// <summary>
        /// The base creation runs first, so the control exists before any auto-size resize is
        /// applied.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            if (!AutoSize)
                return;

            ApplyAutoSize();
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Matches the exact PropertyName strings of the layout-affecting properties; any other
            // name, including a differently spelled one, falls to default and changes nothing.
            switch (e.PropertyName)
            {
                case "Image":
                case "DrawBorderShadow":
                case "BorderStyle":
                case "BorderShadowDepth":
                case "AutoSize":
                case "Padding":
                case "DefaultImage":
                    DirtyPreferredSize();

                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Ignores proposedSize and returns the cached m_preferredSize as it is.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            return m_preferredSize;
        }

        // MonoPictureBox does not have children, so it should never need a component role.
        // The component role determines how theme properties are applied.
        protected override MonoComponentRole CreateComponentRole()
        {
            return null;
        }

        #region ImageChanged
        /// <summary>
        /// A static object used only as the key into Events, shared by all instances.
        /// </summary>
        private static readonly object EVENT_IMAGECHANGED = new object();

        protected virtual void OnImageChanged(EventArgs e)
        {
            // Reads the handler out of the list once, then checks it for null and calls it.
            EventHandler eventHandler = (EventHandler)this.Events[EVENT_IMAGECHANGED];
            if (eventHandler != null)
                eventHandler(this, e);

        }

        #endregion //ImageChanged

        /// <summary>
        /// The base runs first so Size holds the new value. Without an Image nothing happens, even
        /// if DefaultImage is set. StretchImage converts m_image again on every resize and scales
        /// it to exactly Width x Height, ignoring MaintainAspectRatio: a 40x20 image in a 100x50
        /// control becomes 100x50. Because scaling always starts from the source image, repeated
        /// resizes don't compound the loss.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (this.m_image != null)
            {
   
                switch (this.SizeMode)
                {
                    case MonoPictureBoxSizeMode.StretchImage:
                    this.m_imageWidget.Pixbuf = ImageUtils.ImageToPixbuf(m_image, ImageFormat.Png).ScaleSimple(this.Size.Width, this.Size.Height, InterpType.Bilinear);
                        break;
                    // Sets the same 0.5 alignment the constructor applies; every other mode leaves
                    // the widget as it is.
                    case MonoPictureBoxSizeMode.CenterImage:
                        this.m_imageWidget.Xalign = 0.5f;
                        this.m_imageWidget.Yalign = 0.5f;
                        break;
                    default:     
                        break;
                }
            }

        }

        /// <summary>
        /// The control supplies no embeddable editor.
        /// </summary>
        object IMonoProvidesEmbeddableEditor.Editor { get { return null; } }

        #region ISupportInitialize
        /// <summary>
        /// Both initialization brackets are empty, so properties set between BeginInit and EndInit
        /// take effect immediately.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        #endregion //ISupportInitialize
    }
}
