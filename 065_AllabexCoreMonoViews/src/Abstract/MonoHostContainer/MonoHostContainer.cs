/*
 * Shows a wait overlay over a hosted nested form while a background operation runs. The overlay is
 * a panel whose background is a snapshot of the form, drawn at a set alpha, with a centred rounded
 * box that holds a caption, a message, an optional animated image and a row of buttons. Callers
 * start it with SendToBackground, which sets the text, adjusts the cancel and retry buttons, fogs
 * the content and starts the image animation. When the operation ends they call BringToForeground
 * and ResetBackgroundHandler. Layout-affecting setters funnel into CalculateControlBoxLayout,
 * which sizes the box from measured text, image, caption and buttons and then recentres it. The
 * m_fogged, m_animated and m_fogAnimated flags make the fog, the image animation and the fog
 * animation start and stop only once each.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Allabex.Core.Events;
using Allabex.Core.Multithreading;
using Allabex.Core.Reflection;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.HostContainer;
using Allabex.Core.Views.Abstract.HostContainer.Style;
using Allabex.Core.Views.Multithreading;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.Abstract.BaseControls;
using Allabex.Core.MonoViews.Abstract.ButtonCollection;
using Allabex.Core.MonoViews.Abstract.Fog;
using Allabex.Core.MonoViews.Utils;

namespace Allabex.Core.MonoViews.Abstract.MonoHostContainer
{
    /// <summary>
    /// A user control that implements IHostContainer: hosted forms become its child controls, and
    /// waitPanel is layered above them while an operation is running.
    /// </summary>
    public class MonoHostContainer : MonoUserControl, IHostContainer
    {

        #region Painting

        #region Private fields

        private static readonly Action<MonoControl> m_updateZOrder = DynamicDelegateUtils.GetInstanceInvoker<Action<MonoControl>>(typeof(MonoControl), "UpdateZOrder");

        /// <summary>
        /// waitPanel fills the control and holds controlBox, which holds imageTextPanel, which in
        /// turn holds imagePanel (wrapping waitPictureBox), waitLabel and buttonPanel.
        /// </summary>
        private MonoPanel waitPanel;
        private RoundedGroupBox controlBox;
        private MonoPanel imageTextPanel;
        private MonoPanel buttonPanel;
        private MonoPanel imagePanel;
        private MonoPictureBox waitPictureBox;
        private MonoLabel waitLabel;

        /// <summary>
        /// IMAGE_MARGIN is counted on both sides of the picture in the box indents (2 * 10 = 20
        /// px), and TEXT_MARGIN is kept with the other layout constants.
        /// </summary>
        private const int IMAGE_MARGIN = 10;
        private const int TEXT_MARGIN = 5;
        /// <summary>
        /// Button geometry used by CalculateControlBoxButtonLayout: a 30 px panel, 75x23 buttons
        /// spaced 10 px apart, with 5 px kept clear on each side before buttons are shrunk.
        /// </summary>
        private const int BUTTON_PANEL_HEIGHT = 30;
        private const int BUTTON_WIDTH = 75;
        private const int BUTTON_HEIGHT = 23;
        private const int BUTTON_INTERVAL = 10;
        private const int BUTTON_MARGIN = 5;
        /// <summary>
        /// CalculateControlBoxVisibility treats a Text equal to this value as "no message", so in
        /// Text mode the box stays hidden while the label shows only the default.
        /// </summary>
        internal const string DEFAULT_TEXT = "Длительный процесс...";

        private const string cCatText = "Text";
        private const string cDescDefaultText = "Текст контейнера по умолчанию";
        /// <summary>
        /// Keys looked up in Buttons: DefaultButtonHandler maps them to cancel and retry, and
        /// SendToBackground and BringToForeground toggle their visibility.
        /// </summary>
        private const string cRetryButtonKey = "RETRY";
        private const string cCancelButtonKey = "CANCEL";
        private const string cCancelledTextValue = "Произошла отмена операции";

        /// <summary>
        /// Text used by Reset and by SendToBackground when no message is given; changing it does
        /// not touch the label by itself.
        /// </summary>
        private string m_defaultText;
        /// <summary>
        /// Lazily filled by the NestedForm property and cleared by DetachContent and Dispose, so
        /// the next read searches Controls again.
        /// </summary>
        private NestedForm m_nestedForm;
        /// <summary>
        /// True between Fog and Unfog or InitFog; it also gates the snapshot refresh in
        /// OnSizeChanged.
        /// </summary>
        private bool m_fogged;
        private bool m_animated;
        private ButtonCollection.ButtonCollection m_buttons;
        private bool m_buttonsVisible;
        private ButtonWrapper m_highlightedButton;
        private bool m_textVisible;
        private bool m_imageVisible;
        /// <summary>
        /// Drives ShouldSerializeImage; SetImage clears it only when the control is designer
        /// hosted, and ResetImage sets it again.
        /// </summary>
        private bool m_isDefaultImage;
        /// <summary>
        /// Backing delegate for ButtonClick; FireButtonHandler invokes it only for buttons not
        /// flagged as Default.
        /// </summary>
        private EventHandler<ButtonEventArgs> m_buttonClick;
        private MonoAppearanceBase m_appearance;
        private MonoAppearanceBase m_hotTrackAppearance;
        private MonoAppearanceBase m_pressedAppearance;
        private ControlBoxVisibilityEnum m_controlBoxVisibility;
        /// <summary>
        /// Chosen at construction; it selects the style in MonoHostContainerStylist and the style
        /// image that ResetImage uses.
        /// </summary>
        private readonly FrameType m_frameType;
        private bool m_fogAnimated;
        /// <summary>
        /// Built on demand by CachedFog and dropped by StopFogAnimation, so each fog animation
        /// starts from the current fog settings.
        /// </summary>
        private Fog.Fog m_cachedFog;
        private bool m_syncWithDefaultText;
        private IContainer components = null;
        private ImageLayoutEnum m_imageLayout = ImageLayoutEnum.Bottom;
        #endregion

        #region Private methods

        /// <summary>
        /// Explicit interface implementations route IHostContainer's Show, Hide and Refresh to the
        /// inherited control methods.
        /// </summary>
        void IHostContainer.Show()
        {
            base.Show();
        }

        void IHostContainer.Hide()
        {
            base.Hide();
        }

        void IHostContainer.Refresh()
        {
            base.Refresh();
        }



        #endregion

        #region Private classes

        #region SnapshotForm

        /// <summary>
        /// A borderless form kept off the taskbar; its CreateParams adds the no-activate extended
        /// style so that showing it does not steal focus.
        /// </summary>
        private class SnapshotForm : MonoForm
        {
            #region Constructors

            public SnapshotForm()
            {
                FormBorderStyle = MonoFormBorderStyle.None;
                ShowInTaskbar = false;
            }

            #endregion

            protected override MonoCreateParams CreateParams
            {
                get
                {
                    MonoCreateParams cp = base.CreateParams;
                    cp.ExStyle |= 0x08000000; // WS_EX_NOACTIVATE
                    return cp;
                }
            }
        }

        #endregion

        #endregion

        #endregion

        #region Nested Enums

        /// <summary>
        /// Evaluated by CalculateControlBoxVisibility: Always shows the box, Text needs visible,
        /// non-empty, non-default text, Image needs a visible non-null image, and TextOrImage
        /// accepts either.
        /// </summary>
        public enum ControlBoxVisibilityEnum { Always, Text, Image, TextOrImage }

        /// <summary>
        /// Where imagePanel docks inside imageTextPanel; Left adds the picture width to the box
        /// width instead of adding its height to the box height.
        /// </summary>
        public enum ImageLayoutEnum { Top, Left, Bottom }


        #endregion

        #region Constructors

        /// <summary>
        /// Uses the Standard frame type, so the stylist applies that style and ResetImage uses that
        /// style's image.
        /// </summary>
        public MonoHostContainer()
            : this(FrameType.Standard)
        { }

        /// <summary>
        /// The child controls must exist before the stylist touches them, so InitializeComponent
        /// runs first. The Resize hook keeps the box centred whenever waitPanel changes size. Reset
        /// then loads the default text, hides the picture box, and closes and detaches any hosted
        /// forms.
        /// </summary>
        public MonoHostContainer(FrameType frameType)
        {
            InitializeComponent();

            m_frameType = frameType;
            m_defaultText = DEFAULT_TEXT;
            m_textVisible = true;
            m_buttonsVisible = true;
            m_imageVisible = true;
            m_isDefaultImage = true;
            m_controlBoxVisibility = ControlBoxVisibilityEnum.Text;
            MonoHostContainerStylist.ApplyStyle(this, m_frameType);
            waitPanel.Resize += (s, args) => AdjustControlBoxLocation();
            Reset();
        }

        #endregion

        #region Text properties

        /// <summary>
        /// Reads and writes the label directly. The setter lays the box out again only when the
        /// value actually changes, so assigning the same string costs nothing.
        /// </summary>
        [Browsable(false)]
        public string Text
        {
            get { return waitLabel.Text; }
            set
            {
                if (waitLabel.Text != value)
                {
                    waitLabel.Text = value;
                    CalculateControlBoxLayout();
                }
            }
        }

        /// <summary>
        /// Setting this does not update the label; it takes effect on the next Reset, on a
        /// SendToBackground call without a message, or when SyncWithDefaultText is set to true.
        /// </summary>
        [Category(cCatText), Description(cDescDefaultText), DefaultValue(DEFAULT_TEXT)]
        public string DefaultText
        {
            get { return m_defaultText; }
            set { m_defaultText = value; }
        }


        /// <summary>
        /// Setting true copies DefaultText into Text at once; setting false leaves the current text
        /// as it is.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool SyncWithDefaultText
        {
            get { return m_syncWithDefaultText; }
            set
            {
                m_syncWithDefaultText = value;
                if (m_syncWithDefaultText)
                {
                    Text = m_defaultText;
                }
            }
        }

        /// <summary>
        /// Sets the flag and the label's visibility together, then lays the box out again so it
        /// shrinks to the image and buttons.
        /// </summary>
        [Category(cCatText), Description("Видимость текста"), DefaultValue(true)]
        public bool TextVisible
        {
            get { return m_textVisible; }
            set
            {
                waitLabel.Visible = m_textVisible = value;
                CalculateControlBoxLayout();
            }
        }

        /// <summary>
        /// Reads and writes the control box's ForeColor rather than the label's own colour.
        /// </summary>
        [Category(cCatText), Description("Цвет текста"), DefaultValue("SystemColors.ControlText")]
        public Color TextColor
        {
            get { return controlBox.ForeColor; }
            set { controlBox.ForeColor = value; }
        }

        /// <summary>
        /// The getter returns a new Font on each call: one built from the label appearance, or a
        /// clone of the label font when that yields null. Callers own it and must dispose it, as
        /// CalculateControlBoxLayoutInternal does. The setter does not lay the box out again.
        /// </summary>
        [Category(cCatText), Description("Шрифт текста")]
        public Font TextFont
        {
            get { return waitLabel.Appearance.CreateFont(waitLabel.Font) ?? (Font)waitLabel.Font.Clone(); }
            set { MonoHostContainerStylist.ApplyFont(value, waitLabel.Appearance.FontData); }
        }

        [Category("TextHAlign"), Description("Горизонтальное выравнивание текста"), DefaultValue(MonoHAlign.Center)]
        public MonoHAlign TextHAlign
        {
            get { return waitLabel.Appearance.TextHAlign; }
            set { waitLabel.Appearance.TextHAlign = value; }
        }

        [Category("TextVAlign"), Description("Вертикальное выравнивание текста"), DefaultValue(MonoVAlign.Middle)]
        public MonoVAlign TextVAlign
        {
            get { return waitLabel.Appearance.TextVAlign; }
            set { waitLabel.Appearance.TextVAlign = value; }
        }

        #endregion

        #region Appearance properties

        /// <summary>
        /// The wait panel's appearance; the fog alpha settings and CachedFog are written into and
        /// built from this same object.
        /// </summary>
        [Category("MonoAppearance"), Description("Внешний вид панели ожидания")]
        public MonoAppearanceBase Appearance
        {
            get { return waitPanel.Appearance; }
            set { waitPanel.Appearance = value; }
        }

        #endregion

        #region ControlBox properties

        /// <summary>
        /// The setter lays the box out again, which is also where the box is shown or hidden.
        /// </summary>
        [Category("ControlBox"), Description("This feature will allow you to change visibility of waiting box."), DefaultValue(ControlBoxVisibilityEnum.Text)]
        public ControlBoxVisibilityEnum ControlBoxVisibility
        {
            get { return m_controlBoxVisibility; }
            set
            {
                m_controlBoxVisibility = value;
                CalculateControlBoxLayout();
            }
        }

        /// <summary>
        /// These pass-throughs to controlBox do not lay the box out again. Border width and shadow
        /// thickness changes enter the size only at the next CalculateControlBoxLayout.
        /// </summary>
        [Category("ControlBox"), Description("This feature will allow you to change the color of the manager box's border."), DefaultValue(typeof(Color), "0x8d, 0xb2, 0xe3")]
        public Color ControlBoxBorderColor
        {
            get { return controlBox.BorderColor; }
            set { controlBox.BorderColor = value; }
        }

        [Category("ControlBox"), Description("This feature will allow you to set the manager box's border size."), DefaultValue(1f)]
        public float ControlBoxBorderWidth
        {
            get { return controlBox.BorderWidth; }
            set { controlBox.BorderWidth = value; }
        }

        [Category("ControlBox"), Description("This feature will turn on manager box bordering."), DefaultValue(true)]
        public bool ControlBoxBorderVisible
        {
            get { return controlBox.BorderVisible; }
            set { controlBox.BorderVisible = value; }
        }

        [Category("ControlBox"), DefaultValue(RoundedGroupBox.GroupBoxCorners.All)]
        public RoundedGroupBox.GroupBoxCorners ControlBoxCorners
        {
            get { return controlBox.Corners; }
            set { controlBox.Corners = value; }
        }

        [Category("ControlBox"), Description("This feature will round the corners of the manager box."), DefaultValue(5)]
        public int ControlBoxCornerRadius
        {
            get { return controlBox.CornerRadius; }
            set { controlBox.CornerRadius = value; }
        }

        [Category("ControlBox"), Description("This feature will change the size of the shadow border."), DefaultValue(3)]
        public int ControlBoxDropShadowThickness
        {
            get { return controlBox.DropShadowThickness; }
            set { controlBox.DropShadowThickness = value; }
        }

        [Category("ControlBox"), Description("This feature will turn on control shadowing."), DefaultValue(true)]
        public bool ControlBoxDropShadowVisible
        {
            get { return controlBox.DropShadowVisible; }
            set { controlBox.DropShadowVisible = value; }
        }

        [Category("ControlBox"), Description("This feature will change the manager box color. This color can also be used in combination with BackgroundColorGradient for a gradient paint."), DefaultValue(typeof(Color), "White")]
        public Color ControlBoxBackgroundColor
        {
            get { return controlBox.BackgroundColor; }
            set { controlBox.BackgroundColor = value; }
        }

        [Category("ControlBox"), Description("This feature can be used in combination with BackgroundColor to create a gradient background."), DefaultValue(typeof(Color), "0xe3, 0xeb, 0xf6")]
        public Color ControlBoxBackgroundColorGradient
        {
            get { return controlBox.BackgroundColorGradient; }
            set { controlBox.BackgroundColorGradient = value; }
        }

        [Category("ControlBox"), Description("This feature turns on background gradient painting."), DefaultValue(RoundedGroupBox.GroupBoxGradientMode.Vertical)]
        public RoundedGroupBox.GroupBoxGradientMode ControlBoxBackgroundGradientMode
        {
            get { return controlBox.BackgroundGradientMode; }
            set { controlBox.BackgroundGradientMode = value; }
        }

        #endregion

        #region Caption properties

        [Category("Caption"), Description("Заголовок"), DefaultValue("Пожалуйста, подождите")]
        public string Caption
        {
            get { return controlBox.Caption; }
            set { controlBox.Caption = value; }
        }

        [Category("Caption"), Description("Выравнивание заголовка"), DefaultValue(RoundedGroupBox.CaptionAlignmentEnum.Center)]
        public RoundedGroupBox.CaptionAlignmentEnum CaptionAlignment
        {
            get { return controlBox.CaptionAlignment; }
            set { controlBox.CaptionAlignment = value; }
        }

        [Category("Caption"), Description("Цвет фона заголовка"), DefaultValue(typeof(Color), "0xc2, 0xd9, 0xf0")]
        public Color CaptionBackColor
        {
            get { return controlBox.CaptionBackColor; }
            set { controlBox.CaptionBackColor = value; }
        }

        /// <summary>
        /// Caption height is part of heightIndent and of the imageTextPanel offset, so changing it
        /// lays the box out again.
        /// </summary>
        [Category("Caption"), Description("Высота заголовка"), DefaultValue(25)]
        public int CaptionHeight
        {
            get { return controlBox.CaptionHeight; }
            set
            {
                controlBox.CaptionHeight = value;
                CalculateControlBoxLayout();
            }
        }

        [Category("Caption"), Description("Видимость заголовка"), DefaultValue(true)]
        public bool CaptionVisible
        {
            get { return controlBox.CaptionVisible; }
            set
            {
                controlBox.CaptionVisible = value;
                CalculateControlBoxLayout();
            }
        }

        #endregion

        #region Image properties

        /// <summary>
        /// The setter goes through SetImage so a running animation moves its registration to the
        /// new image.
        /// </summary>
        [Category("Image"), Description("Изображение")]
        public Image Image
        {
            get { return waitPictureBox.Image; }
            set { SetImage(value); }
        }

        /// <summary>
        /// Walks the parent chain and returns true as soon as any ancestor's site is in design
        /// mode. It lets only designer edits mark the image as non-default.
        /// </summary>
        private bool IsDesignerHosted
        {
            get
            {
                for (MonoControl control = this; control != null; control = control.Parent)
                {
                    if (control.Site != null && control.Site.DesignMode)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The picture box size feeds the indents and the image panel size, so scaling, auto-size
        /// and size changes all lay the box out again.
        /// </summary>
        [Category("Image"), Description("Масштабирование изображения"), DefaultValue(MonoScaleImage.Always)]
        public MonoScaleImage ScaleImage
        {
            get { return waitPictureBox.ScaleImage; }
            set
            {
                waitPictureBox.ScaleImage = value;
                CalculateControlBoxLayout();
            }
        }

        [Category("Image"), Description("Автоматическое изменение размера изображения"), DefaultValue(true)]
        public bool ImageAutoSize
        {
            get { return waitPictureBox.AutoSize; }
            set
            {
                waitPictureBox.AutoSize = value;
                CalculateControlBoxLayout();
            }
        }

        [Category("Image"), Description("Размер изображения"), DefaultValue(typeof(Size), "220, 19")]
        public Size ImageSize
        {
            get { return waitPictureBox.Size; }
            set
            {
                waitPictureBox.Size = value;
                CalculateControlBoxLayout();
            }
        }

        /// <summary>
        /// Hides the whole imagePanel together with the flag, then lays the box out again.
        /// </summary>
        [Category("Image"), Description("Видимость изображения"), DefaultValue(true)]
        public bool ImageVisible
        {
            get { return m_imageVisible; }
            set
            {
                imagePanel.Visible = m_imageVisible = value;
                CalculateControlBoxLayout();
            }
        }

        [Category("Image"), Description("Вид расположения изображения"), DefaultValue(ImageLayoutEnum.Bottom)]
        public ImageLayoutEnum ImageLayout
        {
            get { return m_imageLayout; }
            set
            {
                m_imageLayout = value;
                CalculateControlBoxLayout();
            }
        }

        #endregion

        #region Button properties

        /// <summary>
        /// Raised only for buttons whose Default flag is false; default buttons are handled by
        /// DefaultButtonHandler instead.
        /// </summary>
        [Category("Action")]
        public event EventHandler<ButtonEventArgs> ButtonClick
        {
            add { m_buttonClick += value; }
            remove { m_buttonClick -= value; }
        }

        /// <summary>
        /// When false, the button panel height drops to 0, no buttons are placed, SendToBackground
        /// skips the cancel and retry toggles, and CanRetryBackgroundCommand returns false.
        /// </summary>
        [Category("Buttons"), Description("Видимость области кнопок"), DefaultValue(true)]
        public bool ButtonsVisible
        {
            get { return m_buttonsVisible; }
            set
            {
                m_buttonsVisible = value;
                CalculateControlBoxLayout();
            }
        }

        /// <summary>
        /// Created on first read with system control colours, and setting null makes the next read
        /// create a fresh default. Equals skips work when the same appearance is assigned again.
        /// </summary>
        [Description("Внешний вид"), Category("MonoAppearance")]
        public MonoAppearanceBase ButtonAppearance
        {
            get
            {
                return m_appearance ?? (m_appearance = new MonoAppearance { BackColor = SystemColors.Control, ForeColor = SystemColors.ControlText });
            }
            set
            {
                if (!Equals(m_appearance, value))
                {
                    m_appearance = value;
                    UpdateButtonAppearances();
                }
            }
        }

        [Description("Внешний вид кнопок при наведении"), Category("MonoAppearance")]
        public MonoAppearanceBase ButtonHotTrackAppearance
        {
            get
            {
                return m_hotTrackAppearance ?? (m_hotTrackAppearance = new MonoAppearance { BackColor = SystemColors.Control, ForeColor = SystemColors.ControlText });
            }
            set
            {
                if (!Equals(m_hotTrackAppearance, value))
                {
                    m_hotTrackAppearance = value;
                    UpdateButtonAppearances();
                }
            }
        }

        [Description("Внешний вид кнопок при нажатии"), Category("MonoAppearance")]
        public MonoAppearanceBase ButtonPressedAppearance
        {
            get
            {
                return m_pressedAppearance ?? (m_pressedAppearance = new MonoAppearance { BackColor = SystemColors.Control, ForeColor = SystemColors.ControlText });
            }
            set
            {
                if (!Equals(m_pressedAppearance, value))
                {
                    m_pressedAppearance = value;
                    UpdateButtonAppearances();
                }
            }
        }

        /// <summary>
        /// Created on first read and bound to buttonPanel, the three button appearances (reading
        /// them here creates their defaults), FireButtonHandler for clicks, and
        /// CalculateControlBoxLayoutInternal as the layout callback.
        /// </summary>
        [Category("Buttons"), Description("Кнопки на панели управления")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ButtonCollectionConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public ButtonCollection.ButtonCollection Buttons
        {
            get
            {
                return m_buttons ?? (m_buttons = new ButtonCollection.ButtonCollection(buttonPanel, ButtonAppearance, ButtonHotTrackAppearance, ButtonPressedAppearance, FireButtonHandler, CalculateControlBoxLayoutInternal));
            }
        }

        #endregion

        #region Nested form

        /// <summary>
        /// Caches the first NestedForm among the direct children. When none is found, null is not
        /// cached, so every later read searches Controls again until one appears.
        /// </summary>
        [Browsable(false)]
        public NestedForm NestedForm
        {
            get { return m_nestedForm ?? (m_nestedForm = Controls.OfType<NestedForm>().FirstOrDefault()); }
        }

        #endregion

        #region Fog properties

        /// <summary>
        /// The fog settings are read when CachedFog is built and by ShowFoggedWaitPanel and
        /// OnSizeChanged. Changes made while a fog animation runs reach it only after
        /// StopFogAnimation drops the cache.
        /// </summary>
        [Category("Fog"), Description("Какой альфа-уровень использовать для тумана"), DefaultValue(MonoAlpha.Default)]
        public MonoAlpha FogAlpha { get; set; }

        [Category("Fog"), Description("Альфа-уровень тумана"), DefaultValue(100)]
        public short FogAlphaLevel { get; set; }

        [Category("Fog"), Description("Признак включенной анимации тумана"), DefaultValue(false)]
        public bool IsFogAnimationEnabled { get; set; }

        [Category("Fog"), Description("Линейный шаг изменения альфа-уровня"), DefaultValue(5)]
        public short FogAlphaLevelStep { get; set; }

        /// <summary>
        /// Wraps waitPanel's appearance in Optimized blend mode with the current fog alpha, level
        /// and step. It lives until StopFogAnimation resets it.
        /// </summary>
        private Fog.Fog CachedFog
        {
            get
            {
                return m_cachedFog ?? (m_cachedFog = new Fog.Fog(waitPanel.Appearance, MonoAlphaBlendMode.Optimized, FogAlpha, FogAlphaLevel, FogAlphaLevelStep));
            }
        }

        #endregion

        #region Implementation of IHostContainer

        /// <summary>
        /// Set by SendToBackground and cleared by ResetBackgroundHandler after a successful run;
        /// the cancel and retry handling reads it.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IBackgroundHandler BackgroundHandler { get; set; }

        /// <summary>
        /// True only when the button area is visible and a RETRY key exists; reading Buttons
        /// creates the collection if it is missing.
        /// </summary>
        public bool CanRetryBackgroundCommand
        {
            get { return ButtonsVisible && Buttons.Contains(cRetryButtonKey); }
        }

        public IHostContainer ParentContainer
        {
            // This container reports no parent container and ignores assignments.
            get { return null; }
            set { }
        }

        /// <summary>
        /// Gets parent frame.
        /// </summary>
        public IFrame ParentFrame
        {
            // Delegates to the virtual GetParentFrame so subclasses can change the lookup.
            get { return GetParentFrame(); }
        }

        public bool IsFogged
        {
            get { return m_fogged; }
        }

        public bool IsAnimated
        {
            get { return m_animated; }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Builds the nesting waitPanel &gt; controlBox &gt; imageTextPanel &gt; {imagePanel &gt;
        /// waitPictureBox, waitLabel, buttonPanel}. The picture comes from the same resource key
        /// that ResetImage falls back to. The sizes and locations set here are placeholders that
        /// CalculateControlBoxLayout and AdjustControlBoxLocation overwrite.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(MonoHostContainer));
            waitPanel = new MonoPanel();
            controlBox = new RoundedGroupBox();
            imageTextPanel = new MonoPanel();
            waitLabel = new MonoLabel();
            imagePanel = new MonoPanel();
            waitPictureBox = new MonoPictureBox();
            buttonPanel = new MonoPanel();
            // 
            // waitPictureBox
            // 
            waitPictureBox.Dock = MonoDockStyle.Fill;
            waitPictureBox.BackColor = Color.White;
            waitPictureBox.Image = resources.GetObject("waitPictureBox.Image") as Image;
            waitPictureBox.Name = "waitPictureBox";
            waitPictureBox.TabIndex = 32;
            // 
            // imagePanel
            // 
            imagePanel.BackColor = Color.White;
            imagePanel.Controls.Add(waitPictureBox);
            imagePanel.Location = new Point(5, 5);
            imagePanel.Margin = new MonoPadding(0);
            imagePanel.Name = "imagePanel";
            imagePanel.TabIndex = 34;
            imagePanel.Anchor = MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            // 
            // waitLabel
            // 
            waitLabel.BackColor = Color.Transparent;
            waitLabel.ForeColor = Color.FromArgb(128, 128, 128);
            waitLabel.AutoSize = true;
            waitLabel.Text = DEFAULT_TEXT;
            waitLabel.Location = new Point(5, 25);
            waitLabel.Margin = new MonoPadding(0);
            waitLabel.Name = "waitLabel";
            waitLabel.TabIndex = 35;
            // 
            // buttonPanel
            // 
            buttonPanel.BackColor = Color.White;
            buttonPanel.Location = new Point(5, 45);
            buttonPanel.Margin = new MonoPadding(0);
            buttonPanel.Name = "buttonPanel";
            buttonPanel.TabIndex = 33;
            buttonPanel.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            // 
            // imageTextPanel
            // 
            imageTextPanel.BackColor = Color.White;
            imageTextPanel.Size = new Size(255, 60);
            imageTextPanel.Controls.Add(imagePanel);
            imageTextPanel.Controls.Add(waitLabel);
            imageTextPanel.Controls.Add(buttonPanel);
            imageTextPanel.Location = new Point(30, 30);
            imageTextPanel.Name = "imageTextPanel";
            imageTextPanel.TabIndex = 0;
            // 
            // controlBox
            // 
            controlBox.Size = new Size(255, 60);
            controlBox.Caption = "Пожалуйста, подождите";
            controlBox.Controls.Add(imageTextPanel);
            controlBox.DropShadowThickness = 5;
            controlBox.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            controlBox.Location = new Point(93, 104);
            controlBox.Name = "controlBox";
            controlBox.TabIndex = 0;
            // 
            // waitPanel
            // 
            waitPanel.BackColor = Color.White;
            waitPanel.Controls.Add(controlBox);
            waitPanel.Dock = MonoDockStyle.Fill;
            waitPanel.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            waitPanel.Location = new Point(0, 0);
            waitPanel.Name = "waitPanel";
            waitPanel.Size = new Size(487, 394);
            waitPanel.TabIndex = 14;
            // 
            // MonoHostContainer
            // 
            BackColor = Color.White;
            Controls.Add(waitPanel);
            Name = "MonoHostContainer";
            Size = new Size(487, 394);
        }

        #endregion

        #region Overrides of Control

        /// <summary>
        /// Raises the Load event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"></see> that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            // The platform-specific font is assigned before the layout pass so that the pass sees
            // it, and only then is the base Load event raised.
            controlBox.Font = HostContainerStyle.PlatformSpecificFont;
            CalculateControlBoxLayout();
            base.OnLoad(e);
        }

        /// <summary>
        /// Raises the ControlAdded event.
        /// </summary>
        /// <param name="e">A ControlEventArgs that contains the event data.</param>
        protected override void OnControlAdded(MonoControlEventArgs e)
        {
            // The base runs first. A NestedForm added while not capturing has its dialog buttons
            // hooked and OperationCompleted raised. A one-shot Shown subscription then calls
            // InitFog, which hides the wait panel once the form is displayed.
            base.OnControlAdded(e);
            var nestedForm = e.Control as NestedForm;
            if (nestedForm != null && !nestedForm.IsCapturing)
            {
                HookDialogButtons(nestedForm, true);
                if (OperationCompleted != null)
                {
                    OperationCompleted(this, new EventArgs());
                }
                EventHandlerUtils.SubscribeToOnceTriggered(
                  h => nestedForm.Shown += h,
                  (h, args) => nestedForm.Shown -= h,
                  (s, args) => InitFog());
            }
        }

        /// <summary>
        /// Raised synchronously each time a non-capturing NestedForm is added as a child.
        /// </summary>
        public event EventHandler<EventArgs> OperationCompleted;

        #region Button handling

        /// <summary>
        /// Gives buttons dialog behaviour inside a hosted form: a click on a button whose
        /// DialogResult is not None copies that result to its containing form and closes it. Being
        /// static, the one delegate instance can be removed again in HookDialogButtons.
        /// </summary>
        private static readonly EventHandler DialogButtonClick = (s, args) =>
        {
            var dialogButton = s as IMonoButtonControl;
            if (dialogButton != null && dialogButton.DialogResult != MonoDialogResult.None)
            {
                MonoForm form = ((MonoControl)dialogButton).FindForm();
                if (form != null)
                {
                    form.DialogResult = dialogButton.DialogResult;
                    form.Close();
                }
            }
        };

        /// <summary>
        /// Acts only when the nested form still has a MonoForm ancestor. It then attaches or
        /// detaches DialogButtonClick on every IMonoButtonControl found inside it.
        /// </summary>
        private static void HookDialogButtons(NestedForm nestedForm, bool hook)
        {
            //Found nestedForm in host's form (not already closed)   
            if (nestedForm.FindParent(c => c is MonoForm) != null)
            {
                foreach (var button in nestedForm.FindControls(c => c is IMonoButtonControl))
                {
                    if (hook)
                    {
                        ((MonoControl)((IMonoButtonControl)button)).Click += DialogButtonClick;
                    }
                    else
                    {
                        ((MonoControl)((IMonoButtonControl)button)).Click -= DialogButtonClick;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Finalization calls Dispose(false), which skips the managed cleanup branch and only runs
        /// the base disposal.
        /// </summary>
        ~MonoHostContainer()
        {
            Dispose(false);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the control and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The base disposal sits in finally, so it runs even if a managed cleanup step throws.
            try
            {
                if (disposing)
                {
                    // Going through the setters resets each appearance to null, so a later read
                    // would build a new default.
                    ButtonAppearance = null;
                    ButtonHotTrackAppearance = null;
                    ButtonPressedAppearance = null;
                    if (m_buttons != null)
                    {
                        m_buttons.Clear();
                        m_buttons = null;
                    }
                    // The cache is cleared before unhooking, and the property may search Controls
                    // again when the cache is empty.
                    var nestedForm = NestedForm;
                    if (nestedForm != null)
                    {
                        m_nestedForm = null;
                        HookDialogButtons(nestedForm, false);
                    }
                    // Stopping both animations removes the Paint hooks and unregisters the
                    // ImageAnimator and FogAnimator callbacks on this control.
                    StopAnimation();
                    StopFogAnimation();
                    if (components != null) components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// While fogged, a size change recaptures the nested form so the fog background matches the
        /// new size. A nested form with an empty size is skipped, and
        /// SafeSetAppearanceImageBackground disposes the previous snapshot.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (m_fogged && NestedForm != null && !NestedForm.IsDisposed)
            {
                if (!NestedForm.Size.IsEmpty)
                {
                    waitPanel.Appearance.AlphaLevel = FogAlphaLevel;
                    waitPanel.Appearance.ImageBackgroundAlpha = FogAlpha;
                    SafeSetAppearanceImageBackground(waitPanel, CaptureBitmap(NestedForm));
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The designer serializes SyncWithDefaultText only when DefaultText differs from the
        /// built-in default.
        /// </summary>
        private bool ShouldSerializeSyncWithDefaultText()
        {
            return m_defaultText != DEFAULT_TEXT;
        }

        #endregion

        #region Implementation of IStylized

        public void ApplyStyle(HostContainerStyle hostContainerStyle)
        {
            MonoHostContainerStylist.ApplyStyle(this, hostContainerStyle);
        }

        #endregion

        #region Overrides of HostContainerBase

        /// <summary>
        /// Closing a form can remove it from Controls, so a copy of the collection is iterated.
        /// DetachContent then removes whatever other children remain, apart from waitPanel.
        /// </summary>
        public void Reset()
        {
            waitLabel.Text = DefaultText;
            waitLabel.Show();
            waitPictureBox.Hide();
            foreach (var form in new ArrayList(Controls).OfType<MonoForm>())
            {
                form.Close();
            }
            DetachContent();
        }

        /// <summary>
        /// Works on a copied list so that Remove does not change the collection being enumerated;
        /// clearing the cache makes the next NestedForm read search again.
        /// </summary>
        public void DetachContent()
        {
            foreach (var control in new ArrayList(Controls).OfType<MonoControl>().Where(control => control != waitPanel))
            {
                Controls.Remove(control);
            }
            m_nestedForm = null;
        }

        /// <summary>
        /// Runs only once per fogged period. The box stays hidden while the snapshot panel is
        /// shown, then its visibility is recomputed from ControlBoxVisibility and the panel
        /// repaints synchronously. The fog animation starts only after m_fogged is set.
        /// </summary>
        public void Fog()
        {
            if (m_fogged) return;
            controlBox.Hide();
            ShowFoggedWaitPanel();
            controlBox.Visible = CalculateControlBoxVisibility();
            RefreshControlBox();
            m_fogged = true;
            StartFogAnimation();
        }

        /// <summary>
        /// Runs only while fogged. It stops the fog animation and takes waitPanel out of Controls;
        /// ShowWaitPanel adds it back on the next Fog.
        /// </summary>
        public void Unfog()
        {
            if (!m_fogged) return;
            StopFogAnimation();
            waitPanel.Hide();
            Controls.Remove(waitPanel);
            m_fogged = false;
        }

        /// <summary>
        /// Runs only once until StopAnimation. Each repaint of the picture box advances the frames,
        /// and the ImageAnimator callback invalidates it when a new frame is due.
        /// </summary>
        public void StartAnimation()
        {
            if (m_animated) return;
            waitPictureBox.Paint += UpdateAnimatedImage;
            ImageAnimator.Animate(waitPictureBox.Image, OnAnimateImage);
            waitPictureBox.Show();
            m_animated = true;
        }

        public void StopAnimation()
        {
            if (!m_animated) return;
            // The picture box is hidden before the animator is unregistered.
            waitPictureBox.Hide();
            // Stopping must use the same image and handler as Animate. Changing Image while
            // animated moves the registration to the new image.
            ImageAnimator.StopAnimate(waitPictureBox.Image, OnAnimateImage);
            waitPictureBox.Paint -= UpdateAnimatedImage;
            m_animated = false;
        }

        /// <summary>
        /// Sets the handler and text, adjusts the cancel and retry buttons, then shows the control,
        /// fogs it and starts the animation. Finally it invokes asyncAction with the final message
        /// and returns its IAsyncResult, or null when no action is given. Example: message null and
        /// DefaultText "Loading" gives Text = "Loading" and asyncAction("Loading").
        /// </summary>
        public IAsyncResult SendToBackground(IBackgroundHandlerInViewContext bghandler, string message, Func<string, IAsyncResult> asyncAction)
        {
            BackgroundHandler = bghandler;
            System.Diagnostics.Debug.WriteLine("[{0}].SendToBackground", this.GetHashCode());
            if (string.IsNullOrEmpty(message))
            {
                message = DefaultText;
            }
            // When DefaultText is empty as well, the previous Text is kept.
            if (!string.IsNullOrEmpty(message))
            {
                Text = message;
            }
            if (ButtonsVisible)
            {
                if (Buttons.Contains(cCancelButtonKey))
                {
                    // Cancel is offered only when a handler exists and its CancelPolicy is not
                    // Disabled; retry stays hidden until a failure.
                    Buttons[cCancelButtonKey].Visible = (bghandler != null && bghandler.CancelPolicy != CancelPolicy.Disabled);
                }
                if (Buttons.Contains(cRetryButtonKey))
                {
                    Buttons[cRetryButtonKey].Visible = false;
                }
            }
            Show();
            Fog();
            StartAnimation();
            return asyncAction != null ? asyncAction(message) : null;
        }

        /// <summary>
        /// Returns true when the result can be shown, meaning no error or no retry available; in
        /// that case the fog is lifted if a nested form exists. Otherwise it shows retry and cancel
        /// over the fog and returns false. Example: error set, buttons visible and a RETRY key
        /// present gives false with both buttons shown. A disposed control returns true.
        /// </summary>
        public bool BringToForeground(Exception error, bool cancelled)
        {
            StopAnimation();
            Refresh();
            if (!IsDisposed)
            {
                var visibleStatus = error == null || !CanRetryBackgroundCommand;
                if (visibleStatus)
                {
                    if (NestedForm != null)
                    {
                        Unfog();
                    }
                }
                else
                {
                    if (Buttons.Contains(cRetryButtonKey))
                    {
                        Buttons[cRetryButtonKey].Visible = true;
                    }
                    if (Buttons.Contains(cCancelButtonKey))
                    {
                        Buttons[cCancelButtonKey].Visible = true;
                    }
                }
                // The cancelled text is set in either branch, so it can appear beside the retry
                // buttons.
                if (cancelled)
                {
                    SetCancelOperationText();
                }
                return visibleStatus;
            }
            return true;
        }

        /// <summary>
        /// Clears the handler only after a run without error, so a failed run keeps it for
        /// RetryOperation from the RETRY button.
        /// </summary>
        public void ResetBackgroundHandler(Exception error, bool cancelled)
        {
            if (!IsDisposed)
            {
                if (error == null)
                {
                    BackgroundHandler = null;
                    System.Diagnostics.Debug.WriteLine("[{0}].ResetBackgroundHandler", this.GetHashCode());
                }
            }
        }

        #endregion

        /// <summary>
        /// FontData's NonDefaultSettings is a bitmask; any set bit means the text font differs from
        /// the default and must be serialized.
        /// </summary>
        private bool ShouldSerializeTextFont()
        {
            return waitLabel.Appearance.FontData.NonDefaultSettings != 0L;
        }

        /// <summary>
        /// Reached by the designer's Reset command for TextFont.
        /// </summary>
        private void ResetTextFont()
        {
            waitLabel.Appearance.FontData.Reset();
        }

        private bool ShouldSerializeImage()
        {
            return !m_isDefaultImage;
        }

        /// <summary>
        /// Designer edits mark the image as custom so it gets serialized. A running animation is
        /// unregistered from the old image and registered on the new one, so StopAnimation later
        /// matches the right image. The box is then laid out again for the new picture size.
        /// </summary>
        private void SetImage(Image image)
        {
            if (IsDesignerHosted)
            {
                m_isDefaultImage = false;
            }
            if (m_animated) ImageAnimator.StopAnimate(waitPictureBox.Image, OnAnimateImage);
            waitPictureBox.Image = image;
            if (m_animated) ImageAnimator.Animate(waitPictureBox.Image, OnAnimateImage);
            CalculateControlBoxLayout();
        }

        /// <summary>
        /// Uses the current frame style's image via ImageUtils.Clone2 when one is set, otherwise
        /// the embedded resource that InitializeComponent also loads, and marks the image as
        /// default again.
        /// </summary>
        private void ResetImage()
        {
            var style = MonoHostContainerStylist.Styles[m_frameType];
            waitPictureBox.Image = style.Image == null
              ? new ComponentResourceManager(typeof(MonoHostContainer)).GetObject("waitPictureBox.Image") as Image
              : ImageUtils.Clone2(style.Image);
            m_isDefaultImage = true;
        }

        /// <summary>
        /// Returns the Frame of the nearest MonoFrameHostContainer ancestor, or null when there is
        /// none.
        /// </summary>
        protected virtual IFrame GetParentFrame()
        {
            var frameContainer = this.FindParent(c => c is MonoFrameHostContainer) as MonoFrameHostContainer;
            return frameContainer == null ? null : frameContainer.Frame;
        }

        /// <summary>
        /// Dispatches on the button key: CANCEL cancels the operation and RETRY asks the background
        /// handler to retry. Null buttons, null keys and other keys are ignored.
        /// </summary>
        public void DefaultButtonHandler(object sender, ButtonEventArgs args)
        {
            var button = args.Button;
            if (button != null)
            {
                var patched = button.Key;
                if (patched != null)
                {
                    switch (patched)
                    {
                        case cCancelButtonKey:
                            CancelOperation();
                            break;
                        case cRetryButtonKey:
                            BackgroundHandler.RetryOperation();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// A busy handler is only asked to cancel, and the fog stays until the operation reports
        /// back. An idle handler is disposed and the fog is lifted at once. Null or disposed
        /// handlers are ignored.
        /// </summary>
        protected virtual void CancelOperation()
        {
            var bghandler = BackgroundHandler;
            if (bghandler != null && !bghandler.IsDisposed)
            {
                if (bghandler.IsBusy)
                {
                    bghandler.CancelOperation();
                }
                else
                {
                    bghandler.Dispose();
                    Unfog();
                }
            }
        }

        /// <summary>
        /// Goes through the Text setter, so the box is laid out again for the new message.
        /// </summary>
        protected virtual void SetCancelOperationText()
        {
            Text = cCancelledTextValue;
        }

        /// <summary>
        /// Passes a snapshot array of the buttons, or null when the collection was never created,
        /// so a layout pass does not create the collection.
        /// </summary>
        public void CalculateControlBoxLayout()
        {
            CalculateControlBoxLayoutInternal(m_buttons == null ? null : m_buttons.ToArray());
        }

        /// <summary>
        /// Centres the box by halving the spare space with &gt;&gt; 1. Example: a 487x394 panel and
        /// a 255x60 box give (116, 167). A box larger than the panel gets negative coordinates,
        /// because -5 &gt;&gt; 1 is -3.
        /// </summary>
        private void AdjustControlBoxLocation()
        {
            controlBox.Location = new Point((waitPanel.Width - controlBox.Width) >> 1, (waitPanel.Height - controlBox.Height) >> 1);
        }

        /// <summary>
        /// In TextOrImage, &amp;&amp; binds tighter than ||, so the expression reads as (text
        /// condition) || (image condition).
        /// </summary>
        private bool CalculateControlBoxVisibility()
        {
            bool visibility = false;
            switch (ControlBoxVisibility)
            {
                case ControlBoxVisibilityEnum.Always:
                    visibility = true;
                    break;
                case ControlBoxVisibilityEnum.Text:
                    visibility = TextVisible && !string.IsNullOrEmpty(Text) && Text != DEFAULT_TEXT;
                    break;
                case ControlBoxVisibilityEnum.Image:
                    visibility = ImageVisible && Image != null;
                    break;
                case ControlBoxVisibilityEnum.TextOrImage:
                    visibility = TextVisible && !string.IsNullOrEmpty(Text) && Text != DEFAULT_TEXT || ImageVisible && Image != null;
                    break;
            }
            return visibility;
        }

        /// <summary>
        /// Returns without work while controlBox has no parent. A hidden box gets no further
        /// layout. For a visible box it computes the indents, measures the label, sizes controlBox
        /// and imageTextPanel, docks the image and buttons, and recentres.
        /// </summary>
        private void CalculateControlBoxLayoutInternal(ButtonWrapper[] buttons)
        {
            var parent = controlBox.Parent;
            if (parent == null)
            {
                return;
            }
            try
            {
                bool visibility = CalculateControlBoxVisibility();
                controlBox.Visible = visibility;
                if (!visibility) return;

                var borderWidth = controlBox.BorderWidth;
                // Half the border width, used with a 3 px gap to place imageTextPanel just inside
                // the drawn border.
                var borderOffset = borderWidth / 2f;

                int buttonPanelHeight;
                buttonPanel.Height = buttonPanelHeight = CalculateButtonPanelHeight(buttons);

                // Example: shadow 3 visible and border 1 give 4. With a Left layout and a 220 px
                // wide picture, widthIndent is 220 + 20 + 4 = 244; otherwise it is just 4.
                int shadowAndBorder = (!controlBox.DropShadowVisible ? 0 : controlBox.DropShadowThickness) + (int)borderWidth;
                int widthIndent = (ImageLayout == ImageLayoutEnum.Left ? waitPictureBox.Width + 2 * IMAGE_MARGIN : 0) + shadowAndBorder;

                // Example for a Bottom layout: caption 25 + (19 + 20) + buttons 30 + 4 gives
                // heightIndent 98.
                int heightIndent =
                    (!CaptionVisible ? 0 : CaptionHeight) +
                      (ImageLayout == ImageLayoutEnum.Left ? 0 : waitPictureBox.Height + 2 * IMAGE_MARGIN) +
                        buttonPanelHeight + shadowAndBorder;


                double labelWidth = 0;
                double labelHeight = 0;
                // Hidden or empty text leaves the label size at 0, so the box is just the indents.
                if (TextVisible && !string.IsNullOrEmpty(waitLabel.Text))
                {
                    // Text containing Environment.NewLine keeps its own line breaks: each part is
                    // measured and the label takes the widest part and the summed heights.
                    bool multiline = waitLabel.Text.Contains(Environment.NewLine);
                    var font = TextFont;
                    try
                    {
                        if (multiline)
                        {
                            var textResultSize = MeasureMultiLineText(waitLabel, font, new[] { Environment.NewLine });
                            labelWidth = textResultSize.Width;
                            labelHeight = textResultSize.Height;
                        }
                        else
                        {
                            // With null separators, String.Split breaks on whitespace, so this
                            // measures every word as its own stacked line. The second call
                            // measures the whole text unwrapped.
                            var textSize = MeasureMultiLineText(waitLabel, font, null);
                            var textSizeSingleLine = MeasureSingleLineText(waitLabel, font);

                            //textSize - Size label with words wrapping with default waitLabel.ClientWidth
                            //textSizeSingleLine - Size label with disabling words wrapping

                            double lenPhi = ((Math.Sqrt(5) + 1) / 2);
                            int currentSquare = textSize.Width * textSize.Height;
                            int singleLineSquare = textSizeSingleLine.Width * textSizeSingleLine.Height;

                            // The area to fit is the smaller of the word-stacked and single-line
                            // rectangles.
                            double intelegentConst = Math.Min(currentSquare, singleLineSquare);
                            double equalSquareFactor = (widthIndent / lenPhi - heightIndent);
                            // This is the positive root of h² − (widthIndent/φ − heightIndent)·h −
                            // A/φ = 0. With w = A/h, it makes (w + widthIndent) = φ·(h +
                            // heightIndent), so the whole box has the golden ratio. Example: A =
                            // 10250, widthIndent 4, heightIndent 98 give h ≈ 45.06, w ≈ 227.5, and
                            // 231.5 / 143.06 ≈ 1.618.
                            double resultHeight = (equalSquareFactor + Math.Sqrt(Math.Pow(equalSquareFactor, 2) + (4 * intelegentConst / lenPhi))) / 2;

                            double resultWidth = intelegentConst / resultHeight;

                            var labelLength = waitLabel.Text.Length;

                            var measureAverageCharWidth = (textSizeSingleLine.Width - 10) / (labelLength == 0 ? 1 : labelLength);

                            var measureNormalizeHeight = textSizeSingleLine.Height - 10;

                            labelWidth = resultWidth + measureAverageCharWidth;
                            labelHeight = resultHeight + measureNormalizeHeight;
                        }
                    }
                    finally
                    {
                        // TextFont returns a new Font on each read, so it is disposed here.
                        if (font != null) font.Dispose();
                    }
                }

                // Rounded up so the measured text is never cut off. Example: 237.5 + 4 and 60.06 +
                // 98 give a 242x159 box.
                controlBox.Width = (int)Math.Ceiling(labelWidth + widthIndent);
                controlBox.Height = (int)Math.Ceiling(labelHeight + heightIndent);
                // The inner panel starts 3 px inside half the border and below the caption. It is
                // 6 px narrower and shorter than the space left by the shadow, border and caption.
                imageTextPanel.Location =
                  new Point((int)borderOffset + 3, (!controlBox.CaptionVisible ? 0 : controlBox.CaptionHeight) + (int)borderOffset + 3);
                imageTextPanel.Size = new Size(controlBox.Width - shadowAndBorder - 6, controlBox.Height - shadowAndBorder - (!controlBox.CaptionVisible ? 0 : controlBox.CaptionHeight) - 6);


                // The docking step runs first because the button layout reads buttonPanel.Width,
                // which docking to the bottom sets to the inner panel width.
                CalculateControlBoxImageLayout();
                CalculateControlBoxButtonLayout(buttons);

                AdjustControlBoxLocation();

            }
            finally
            {
            }
        }

        #region Infinity

        /// <summary>
        /// Measures with an unbounded layout rectangle, so nothing wraps, and trailing spaces are
        /// counted. Bounds are rounded up, and the returned regions are disposed even if GetBounds
        /// throws. Empty text gives Size.Empty.
        /// </summary>
        private Size MeasureText(Graphics graphics, string text, Font font)
        {
            if (string.IsNullOrEmpty(text)) return Size.Empty;
            var layoutRectangle = new RectangleF(0, 0, float.MaxValue, float.MaxValue);
            using (var stringFormat = new StringFormat(StringFormat.GenericDefault))
            {
                var characterRanges = new[] { new CharacterRange(0, text.Length) };
                stringFormat.SetMeasurableCharacterRanges(characterRanges);
                stringFormat.FormatFlags = StringFormatFlags.MeasureTrailingSpaces;
                var regions = graphics.MeasureCharacterRanges(text, font, layoutRectangle, stringFormat);
                try
                {
                    layoutRectangle = regions[0].GetBounds(graphics);
                }
                finally
                {
                    foreach (var region in regions) region.Dispose();
                }
                return new Size((int)Math.Ceiling(layoutRectangle.Width), (int)Math.Ceiling(layoutRectangle.Height));
            }
        }



        /// <summary>
        /// Falls back to the control's font when none is given, and adds 10 px padding in each
        /// dimension.
        /// </summary>
        private Size MeasureSingleLineText(MonoControl control, Font proposedFont)
        {
            var font = proposedFont ?? control.Font;
            using (var g = control.CreateGraphics())
            {
                return Size.Add(MeasureText(g, control.Text, font), new Size(10, 10));
            }
        }

        /// <summary>
        /// Empty parts come from adjacent separators and each adds the height of ".". Example:
        /// "A\r\n\r\nB" gives three parts whose heights are summed, with the width of the wider of
        /// "A" and "B". The result gets 10 px padding in each dimension.
        /// </summary>
        private Size MeasureMultiLineText(MonoControl control, Font proposedFont, string[] separators)
        {
            var font = proposedFont ?? control.Font;
            using (var g = control.CreateGraphics())
            {
                var textParts = control.Text.Split(separators, StringSplitOptions.None);
                var separatorHeight = MeasureText(g, ".", font).Height;
                var maxTextPartWidth = 0;
                var allPartsHeight = 0;
                foreach (var textPart in textParts)
                {
                    if (string.IsNullOrEmpty(textPart))
                    {
                        allPartsHeight += separatorHeight;
                    }
                    else
                    {
                        var textPartSize = MeasureText(g, textPart, font);
                        if (textPartSize.Width > maxTextPartWidth)
                        {
                            maxTextPartWidth = textPartSize.Width;
                        }
                        allPartsHeight += textPartSize.Height;
                    }
                }
                return Size.Add(new Size(maxTextPartWidth, allPartsHeight), new Size(10, 10));
            }
        }

        #endregion


        /// <summary>
        /// 30 px when the button area is visible and at least one button is visible, otherwise 0,
        /// which takes the panel out of the box height.
        /// </summary>
        private int CalculateButtonPanelHeight(IEnumerable<ButtonWrapper> buttons)
        {
            return buttons != null && ButtonsVisible && buttons.Any(bw => bw.Visible) ? BUTTON_PANEL_HEIGHT : 0;
        }

        /// <summary>
        /// Clears the panel and adds back only the visible buttons, centred in one row. When they
        /// don't fit, each is shrunk equally. Example: three buttons need 245 + 10 px; a 200 px
        /// panel gives width (200 − 20 − 10) / 3 = 56, total 188, start x = 6, y = (30 − 23) / 2 =
        /// 3.
        /// </summary>
        private void CalculateControlBoxButtonLayout(IEnumerable<ButtonWrapper> buttons)
        {
            var visibleButtons = buttons != null && ButtonsVisible ? buttons.Where(bw => bw.Visible).ToArray() : null;
            int panelHeight = CalculateButtonPanelHeight(buttons);

            // Hidden buttons stay detached after this, because only visible ones are parented back
            // to the panel.
            buttonPanel.Controls.Clear();
            if (visibleButtons != null && panelHeight > 0)
            {
                int visibleButtonCount = visibleButtons.Length;
                int totalButtonWidth = visibleButtonCount * BUTTON_WIDTH + (visibleButtonCount - 1) * BUTTON_INTERVAL;
                int buttonWidth = BUTTON_WIDTH;
                if (buttonPanel.Width < totalButtonWidth + 2 * BUTTON_MARGIN)
                {
                    buttonWidth = (buttonPanel.Width - (visibleButtonCount - 1) * BUTTON_INTERVAL - 2 * BUTTON_MARGIN) / visibleButtonCount;
                    totalButtonWidth = visibleButtonCount * buttonWidth + (visibleButtonCount - 1) * BUTTON_INTERVAL;
                }
                int x = (buttonPanel.Width - totalButtonWidth) / 2;
                foreach (ButtonWrapper bw in visibleButtons)
                {
                    MonoButton button = bw.Button;
                    button.Width = buttonWidth;
                    button.Location = new Point(x, (panelHeight - BUTTON_HEIGHT) / 2);
                    button.Parent = buttonPanel;
                    x += buttonWidth + BUTTON_INTERVAL;
                }
            }
        }

        /// <summary>
        /// The label and button panel are undocked first. Then the image panel is docked to its
        /// side, the buttons to the bottom and the label to Fill, so the label takes whatever space
        /// remains. A hidden image keeps its previous dock.
        /// </summary>
        private void CalculateControlBoxImageLayout()
        {
            if (TextVisible)
            {
                waitLabel.Dock = MonoDockStyle.None;

            }
            if (ButtonsVisible)
            {
                buttonPanel.Dock = MonoDockStyle.None;
            }
            if (ImageVisible)
            {
                imagePanel.Dock = MonoDockStyle.None;
                imagePanel.Size = waitPictureBox.Size;
                switch (ImageLayout)
                {
                    case ImageLayoutEnum.Top:
                        imagePanel.Dock = MonoDockStyle.Top;
                        // Top and Bottom centre the picture horizontally, 10 px below the panel's
                        // top edge. Left puts it 10 px from the left edge, centred vertically.
                        waitPictureBox.Left = (imagePanel.Width - waitPictureBox.Width) >> 1;
                        waitPictureBox.Top = IMAGE_MARGIN;
                        break;
                    case ImageLayoutEnum.Left:
                        imagePanel.Dock = MonoDockStyle.Left;
                        waitPictureBox.Left = IMAGE_MARGIN;
                        waitPictureBox.Top = (imagePanel.Height - waitPictureBox.Height) >> 1;
                        break;
                    case ImageLayoutEnum.Bottom:
                        imagePanel.Dock = MonoDockStyle.Bottom;
                        waitPictureBox.Left = (imagePanel.Width - waitPictureBox.Width) >> 1;
                        waitPictureBox.Top = IMAGE_MARGIN;
                        break;
                }
            }

            if (ButtonsVisible)
            {
                buttonPanel.Dock = MonoDockStyle.Bottom;
            }
            if (TextVisible)
            {
                waitLabel.Dock = MonoDockStyle.Fill;
            }
        }

        #region Event handlers

        /// <summary>
        /// Buttons flagged Default go to DefaultButtonHandler; the rest raise ButtonClick when
        /// someone has subscribed.
        /// </summary>
        private void FireButtonHandler(ButtonWrapper buttonWrapper)
        {
            if (buttonWrapper.Default) DefaultButtonHandler(this, new ButtonEventArgs(buttonWrapper));
            else if (m_buttonClick != null)
            {
                m_buttonClick(this, new ButtonEventArgs(buttonWrapper));
            }
        }

        /// <summary>
        /// Advances the animated image to its current frame just before each repaint.
        /// </summary>
        private void UpdateAnimatedImage(object sender, PaintEventArgs args)
        {
            ImageAnimator.UpdateFrames(waitPictureBox.Image);
        }

        /// <summary>
        /// Ignores calls before the handle exists and calls for an image that is no longer shown,
        /// so a stale registration only invalidates the current picture.
        /// </summary>
        private void OnAnimateImage(object sender, EventArgs e)
        {
            if (IsHandleCreated)
            {
                var image = (Image)sender;
                if (image == waitPictureBox.Image)
                {
                    waitPictureBox.Invalidate();
                }
            }
        }

        #endregion

        private void UpdateButtonAppearances()
        {
            if (m_buttons != null)
            {
                foreach (var wrapper in m_buttons)
                {
                }
            }
        }

        #region Fog

        /// <summary>
        /// Runs once when the nested form is first shown: the overlay is hidden and the control
        /// counts as not fogged.
        /// </summary>
        private void InitFog()
        {
            waitPanel.Hide();
            m_fogged = false;
        }

        private void ResetCachedFog()
        {
            m_cachedFog = null;
        }

        /// <summary>
        /// Advances the fog's alpha level on each repaint of the wait panel.
        /// </summary>
        private void UpdateAnimatedFog(object sender, PaintEventArgs paintEventArgs)
        {
            FogAnimator.UpdateAlphaLevel(CachedFog);
        }

        /// <summary>
        /// Starts only when not already running, when animation is enabled and when there is a
        /// nested form to fog over.
        /// </summary>
        private void StartFogAnimation()
        {
            if (!m_fogAnimated && IsFogAnimationEnabled && NestedForm != null)
            {
                waitPanel.Paint += UpdateAnimatedFog;
                FogAnimator.Animate(CachedFog, OnAnimateFog);
                m_fogAnimated = true;
            }
        }

        /// <summary>
        /// Copies the fog's final alpha level and mode into the panel appearance before dropping
        /// the cache, so the panel keeps the last fog look.
        /// </summary>
        private void StopFogAnimation()
        {
            if (m_fogAnimated)
            {
                FogAnimator.StopAnimate(CachedFog, OnAnimateFog);
                waitPanel.Appearance.AlphaLevel = CachedFog.AlphaLevel;
                waitPanel.Appearance.ImageBackgroundAlpha = CachedFog.Alpha;
                ResetCachedFog();
                waitPanel.Paint -= UpdateAnimatedFog;
                m_fogAnimated = false;
            }
        }

        /// <summary>
        /// Invalidates the wait panel only when the handle exists and the callback belongs to the
        /// current cached fog.
        /// </summary>
        private void OnAnimateFog(object sender, EventArgs e)
        {
            if (IsHandleCreated)
            {
                var fog = (Fog.Fog)sender;
                if (Equals(fog, CachedFog))
                {
                    waitPanel.Invalidate();
                }
            }
        }

        #endregion

        #region ShowWaitPanel

        /// <summary>
        /// Adds waitPanel back if Unfog removed it and brings it in front of the hosted form, then
        /// repaints at once.
        /// </summary>
        private void ShowWaitPanel()
        {
            if (waitPanel.Parent == null) Controls.Add(waitPanel);
            waitPanel.BringToFront();
            waitPanel.Visible = true;
            RefreshControlBox();
        }

        /// <summary>
        /// Invalidate followed by Update forces a synchronous repaint instead of waiting for the
        /// next paint message.
        /// </summary>
        private void RefreshControlBox()
        {
            waitPanel.Invalidate();
            waitPanel.Update();
        }



        /// <summary>
        /// With a nested form of non-empty size, the snapshot becomes the panel background.
        /// Animation starts it at level 255 in transparent mode; otherwise the configured fog
        /// values are used. Unix uses level 0 in opaque mode. Without a nested form, the background
        /// is cleared and set opaque.
        /// </summary>
        private void ShowFoggedWaitPanel()
        {
            var nestedForm = NestedForm;
            if (nestedForm != null)
            {
                var emptyForm = nestedForm.Size.IsEmpty;
                //UNIX
                bool isUnix = Environment.OSVersion.Platform == PlatformID.Unix;
                var alphaLevelProposed = IsFogAnimationEnabled ? (short)255 : FogAlphaLevel;
                var alphaProposed = IsFogAnimationEnabled ? (MonoAlpha)MonoAlphaModes.AlphaTransparent : FogAlpha;
                if (!emptyForm)
                {

                    //Linux Specifics
                    waitPanel.Appearance.AlphaLevel = !isUnix ? alphaLevelProposed : (short)0; //AlphaLevel for waitPanel
                    waitPanel.Appearance.ImageBackgroundAlpha = !isUnix ? alphaProposed : (MonoAlpha)MonoAlphaModes.AlphaOpaque; //ImageBackgroundAlpha for waitPanel

                    #region Mono
                    SafeSetAppearanceImageBackground(waitPanel, CaptureBitmap(nestedForm));
                    #endregion
                }

                ShowWaitPanel();
            }
            else
            {
                waitPanel.Appearance.AlphaLevel = 0;
                waitPanel.Appearance.ImageBackgroundAlpha = (MonoAlpha)MonoAlphaModes.AlphaOpaque;
                waitPanel.Appearance.ImageBackground = null;
                ShowWaitPanel();
            }
        }

        /// <summary>
        /// Disposes the replaced background image unless it is the same object, so repeated
        /// snapshots don't pile up bitmaps.
        /// </summary>
        private static void SafeSetAppearanceImageBackground(MonoPanel panel, Image newImageBackground)
        {
            var oldImageBackground = panel.BackgroundImage;
            panel.BackgroundImage = newImageBackground;
            if (oldImageBackground != null && oldImageBackground != newImageBackground) oldImageBackground.Dispose();
        }

        /// <summary>
        /// The form is refreshed first so the captured bitmap shows its current contents.
        /// </summary>
        private static Bitmap CaptureBitmap(MonoForm nestedForm)
        {
            nestedForm.Refresh();

            return ControlUtils.CaptureBitmap(nestedForm);
        }



        #endregion WaitPanel void-members
    }
}
