/*
 * Holds one nullable override for every visual setting of a MonoHostContainer and layers such sets
 * on top of each other. The constructor first calls Reset, which gives nearly every property a
 * built-in value, and then applies a few overrides chosen by the FrameType. MergeWith runs the
 * base merge and then copies each value the other style has set (non-null) onto this instance,
 * leaving the rest untouched, so the order of merges decides which value wins. The instance is
 * changed in place and also returned.
 */
using System;
using System.Drawing;

using Allabex.Core.MonoControls;
using static Allabex.Core.MonoViews.Abstract.BaseControls.RoundedGroupBox;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.HostContainer.Style;

namespace Allabex.Core.MonoViews.Abstract.MonoHostContainer
{
	/// <summary>
	/// Контейнер стиля для элемента управления <see cref="MonoHostContainer"/>.
	/// Все свойства, предназначенные для работы со стилями являются Nullable, не использовать непосредственно в <see cref="MonoHostContainer"/>.
	/// Значения стилей которые не были заданы явно, равны null. В таком случае <see cref="MonoHostContainer"/> будет использовать дефолтное значение из этого класса.
	/// </summary>
	public class MonoHostContainerStyle : HostContainerStyle
	{
		#region Fields

		/// <summary>
		/// Every style field is either a nullable value type or a reference type, so null uniformly
		/// means "not set here" and MergeWith skips it.
		/// </summary>
		private MonoAppearanceBase m_appearance;
		private bool? m_textVisible;
		private Color? m_textColor;
		/// <summary>
		/// Reset leaves the font null when PlatformSpecificFont is null, and MergeWith never copies
		/// a null font.
		/// </summary>
		private Font m_textFont;
		private MonoHAlign? m_textHAlign;
		private MonoVAlign? m_textVAlign;
		private MonoHostContainer.ControlBoxVisibilityEnum? m_controlBoxVisibility;
		private Color? m_controlBoxBorderColor;
		private float? m_controlBoxBorderWidth;
		private bool? m_controlBoxBorderVisible;
		private GroupBoxCorners? m_controlBoxCorners;
		private int? m_controlBoxCornerRadius;
		private int? m_controlBoxDropShadowThickness;
		private bool? m_controlBoxDropShadowVisible;
		private Color? m_controlBoxBackgroundColor;
		private Color? m_controlBoxBackgroundColorGradient;
		private GroupBoxGradientMode? m_controlBoxBackgroundGradientMode;
		private string m_caption;
		private CaptionAlignmentEnum? m_captionAlignment;
		/// <summary>
		/// These three header fields back CaptionBackColor, CaptionHeight and CaptionVisible.
		/// </summary>
		private Color? m_headerBackColor;
		private int? m_headerHeight;
		private bool? m_headerVisible;
		/// <summary>
		/// Reset loads an image through ResourceProvider.LoadImage, and the constructor replaces it
		/// for some frame types; a null image counts as unset in MergeWith.
		/// </summary>
		private Image m_image;
		private MonoScaleImage? m_scaleImage;
		private bool? m_imageAutoSize;
		private Size? m_sizeImage;
		private bool? m_imageVisible;
		private MonoHostContainer.ImageLayoutEnum? m_imageLayout;
		/// <summary>
		/// Reset sets all three button appearances to null, so they stay unset until a merged style
		/// supplies them.
		/// </summary>
		private MonoAppearanceBase m_buttonAppearance;
		private MonoAppearanceBase m_buttonHotTrackAppearance;
		private MonoAppearanceBase m_buttonPressedAppearance;
		private MonoAlpha? m_fogAlpha;
		private short? m_fogAlphaLevel;
		private bool? m_isFogAnimationEnabled;
		private short? m_fogAlphaLevelStep;

		#endregion // Fields


		#region Properties

		/// <summary>
		/// Получает или задает внешний вид рамки контейнера. <see cref="MonoBorderAppearance"/>
		/// </summary>
		public MonoAppearanceBase Appearance { get { return m_appearance; } set { m_appearance = value; } }
		/// <summary>
		/// Получает или задает логическое значение, определяющее отображение текста в контейнере.
		/// </summary>
		public bool? TextVisible { get { return m_textVisible; } set { m_textVisible = value; } }
		/// <summary>
		/// Получает или задает цвет текста.
		/// </summary>
		public Color? TextColor { get { return m_textColor; } set { m_textColor = value; } }

		/// <summary>
		/// Получает или задает шрифт для отображения текста <see cref="Font"/>
		/// </summary>
		public Font TextFont { get { return m_textFont; } set { m_textFont = value; } }

		/// <summary>
		/// Получает или задает выравнивание текста по горизонтали.
		/// </summary>
		public MonoHAlign? TextHAlign { get { return m_textHAlign; } set { m_textHAlign = value; } }


		/// <summary>
		/// Получает или задает выравнивание текста по вертикали.
		/// </summary>
		public MonoVAlign? TextVAlign { get { return m_textVAlign; } set { m_textVAlign = value; } }

		/// <summary>
		/// These control box properties work like the rest: null means unset, and Reset gives each
		/// of them a non-null value.
		/// </summary>
		public MonoHostContainer.ControlBoxVisibilityEnum? ControlBoxVisibility { get { return m_controlBoxVisibility; } set { m_controlBoxVisibility = value; } }

		public Color? ControlBoxBorderColor { get { return m_controlBoxBorderColor; } set { m_controlBoxBorderColor = value; } }
		public float? ControlBoxBorderWidth { get { return m_controlBoxBorderWidth; } set { m_controlBoxBorderWidth = value; } }
		public bool? ControlBoxBorderVisible { get { return m_controlBoxBorderVisible; } set { m_controlBoxBorderVisible = value; } }
		public GroupBoxCorners? ControlBoxCorners { get { return m_controlBoxCorners; } set { m_controlBoxCorners = value; } }
		public int? ControlBoxCornerRadius { get { return m_controlBoxCornerRadius; } set { m_controlBoxCornerRadius = value; } }
		public int? ControlBoxDropShadowThickness { get { return m_controlBoxDropShadowThickness; } set { m_controlBoxDropShadowThickness = value; } }
		public bool? ControlBoxDropShadowVisible { get { return m_controlBoxDropShadowVisible; } set { m_controlBoxDropShadowVisible = value; } }
		public Color? ControlBoxBackgroundColor { get { return m_controlBoxBackgroundColor; } set { m_controlBoxBackgroundColor = value; } }
		public Color? ControlBoxBackgroundColorGradient { get { return m_controlBoxBackgroundColorGradient; } set { m_controlBoxBackgroundColorGradient = value; } }
		public GroupBoxGradientMode? ControlBoxBackgroundGradientMode { get { return m_controlBoxBackgroundGradientMode; } set { m_controlBoxBackgroundGradientMode = value; } }

		/// <summary>
		/// Получает или задает текст заголовка контейнера.
		/// </summary>
		public string Caption { get { return m_caption; } set { m_caption = value; } }

		/// <summary>
		/// Получает или задает выравнивание заголовка.
		/// </summary>
		public CaptionAlignmentEnum? CaptionAlignment { get { return m_captionAlignment; } set { m_captionAlignment = value; } }

		/// <summary>
		/// Получает или задает цвет фона заголовка контейнера.
		/// </summary>
		public Color? CaptionBackColor { get { return m_headerBackColor; } set { m_headerBackColor = value; } }

		/// <summary>
		/// Получает или задает высоту заголовка контейнера.
		/// </summary>
		public int? CaptionHeight { get { return m_headerHeight; } set { m_headerHeight = value; } }

		/// <summary>
		/// Получает или задает значение, указывающее видимость заголовка контейнера.
		/// </summary>
		public bool? CaptionVisible { get { return m_headerVisible; } set { m_headerVisible = value; } }

		/// <summary>
		/// Получает или задает изображение контейнера.
		/// </summary>
		public Image Image { get { return m_image; } set { m_image = value; } }

		/// <summary>
		/// Получает или задает тип изменения масштаба изображения.
		/// </summary>
		public MonoScaleImage? ScaleImage { get { return m_scaleImage; } set { m_scaleImage = value; } }

		/// <summary>
		/// Получает или задает значение, указывающее автоматическую установку размера изображения.
		/// </summary>
		public bool? ImageAutoSize { get { return m_imageAutoSize; } set { m_imageAutoSize = value; } }

		/// <summary>
		/// Получает или задает размер изображения контейнера. 
		/// </summary>
		public Size? ImageSize { get { return m_sizeImage; } set { m_sizeImage = value; } }

		/// <summary>
		/// Получает или задает значение, определяющее видимость изображения.
		/// </summary>
		public bool? ImageVisible { get { return m_imageVisible; } set { m_imageVisible = value; } }

		/// <summary>
		/// Получает или задает тип расположения элементов содержимого контейнера.
		/// </summary>
		public MonoHostContainer.ImageLayoutEnum? ImageLayout { get { return m_imageLayout; } set { m_imageLayout = value; } }

		/// <summary>
		/// Получает или задает внешний вид кнопки контейнера.
		/// </summary>
		public MonoAppearanceBase ButtonAppearance { get { return m_buttonAppearance; } set { m_buttonAppearance = value; } }

		/// <summary>
		/// Получает или задает внешний вид кнопки контейнера при наведении на нее указателя мыши.
		/// </summary>
		public MonoAppearanceBase ButtonHotTrackAppearance { get { return m_buttonHotTrackAppearance; } set { m_buttonHotTrackAppearance = value; } }

		/// <summary>
		/// Получает или задает внешний вид кнопки контейнера при нажатии на нее кнопки мыши.
		/// </summary>
		public MonoAppearanceBase ButtonPressedAppearance { get { return m_buttonPressedAppearance; } set { m_buttonPressedAppearance = value; } }

		/// <summary>
		/// The getter returns the stored nullable value unchanged; null means the fog alpha has not
		/// been set.
		/// </summary>
		public MonoAlpha? FogAlpha
		{
			get { return m_fogAlpha; }
			set { m_fogAlpha = value; }
		}

		/// <summary>
		/// Stored as given with no range check; Reset starts it at 80.
		/// </summary>
		public short? FogAlphaLevel
		{
			get { return m_fogAlphaLevel; }
			set { m_fogAlphaLevel = value; }
		}

		public bool? IsFogAnimationEnabled
		{
			get { return m_isFogAnimationEnabled; }
			set { m_isFogAnimationEnabled = value; }
		}

		public short? FogAlphaLevelStep
		{
			get { return m_fogAlphaLevelStep; }
			set { m_fogAlphaLevelStep = value; }
		}

		#endregion // Properties


		#region HostContainerStyleBase Members

		/// <summary>
		/// Reset runs first so that the assignments in the switch overwrite its defaults; in the
		/// opposite order Reset would wipe them out. Window_Content and any frame type without a
		/// case keep the plain Reset defaults.
		/// </summary>
		public MonoHostContainerStyle(FrameType frameType)
			: base()
		{
			this.Reset();
			switch (frameType)
			{
				#region case FrameType.Window_Plains

				// These four frame types share one set of overrides: no gradient on the control
				// box, a different loader image with auto-sizing off, and the image placed at the
				// top instead of the bottom. Caption, text and fog settings stay as Reset left
				// them.
				case FrameType.CommonFog_Plains:
				case FrameType.LDM_Process:
				case FrameType.LDM_SqueezeText:
				case FrameType.Print_Schedule_Main:
					this.ControlBoxBackgroundGradientMode = GroupBoxGradientMode.None;
					// LoadImage has already run once in Reset, so constructing one of these styles
					// loads two images and keeps only this one.
					this.Image = ResourceProvider.ResourceProvider.LoadImage("ajax-loader3.gif");
					this.ImageAutoSize = false;
					this.ImageLayout = MonoHostContainer.ImageLayoutEnum.Top;
					break;

				#endregion // case FrameType.Window_Plains

				#region case FrameType.Window_Content

				// The explicit empty case behaves exactly like a frame type with no case at all.
				case FrameType.Window_Content: break;

				#endregion // case FrameType.Window_Content
			}
		}

		/// <summary>
		/// Set values win. For example, if this style has TextColor ControlText and the argument
		/// has TextColor null, ControlText stays; if the argument has Red, this style becomes Red.
		/// A style built with the constructor has nearly every value filled in by Reset, so merging
		/// such a style overwrites almost everything except the button appearances and possibly
		/// TextFont.
		/// </summary>
		public override HostContainerStyle MergeWith(HostContainerStyle mergingHostContainerStyle)
		{
			// The base members are merged first, whatever the argument's runtime type.
			base.MergeWith(mergingHostContainerStyle);
			// If the argument is null or another kind of HostContainerStyle, the cast yields null,
			// so only the base merge applies.
			MonoHostContainerStyle winMergingHostContainerStyle = mergingHostContainerStyle as MonoHostContainerStyle;
			if (winMergingHostContainerStyle != null)
			{
				// Reference-typed members (Appearance, TextFont, Caption, Image and the three
				// button appearances) are tested with Equals(x, null) and assigned by reference,
				// so after the merge both styles share the same object.
				if (!Equals(winMergingHostContainerStyle.Appearance, null))
				{
					this.Appearance = winMergingHostContainerStyle.Appearance;
				}
				// For nullable value members, != null is true only when a value is present, and
				// the whole nullable is assigned.
				if (winMergingHostContainerStyle.TextVisible != null)
				{
					this.TextVisible = winMergingHostContainerStyle.TextVisible;
				}
				if (winMergingHostContainerStyle.TextColor != null)
				{
					this.TextColor = winMergingHostContainerStyle.TextColor;
				}
				if (!Equals(winMergingHostContainerStyle.TextFont, null))
				{
					this.TextFont = winMergingHostContainerStyle.TextFont;
				}
				if (winMergingHostContainerStyle.TextHAlign != null)
				{
					this.TextHAlign = winMergingHostContainerStyle.TextHAlign;
				}
				if (winMergingHostContainerStyle.TextVAlign != null)
				{
					this.TextVAlign = winMergingHostContainerStyle.TextVAlign;
				}
				if (winMergingHostContainerStyle.ControlBoxVisibility != null)
				{
					this.ControlBoxVisibility = winMergingHostContainerStyle.ControlBoxVisibility;
				}
				if (winMergingHostContainerStyle.ControlBoxBorderColor != null)
				{
					this.ControlBoxBorderColor = winMergingHostContainerStyle.ControlBoxBorderColor;
				}
				if (winMergingHostContainerStyle.ControlBoxBorderWidth != null)
				{
					this.ControlBoxBorderWidth = winMergingHostContainerStyle.ControlBoxBorderWidth;
				}
				if (winMergingHostContainerStyle.ControlBoxBorderVisible != null)
				{
					this.ControlBoxBorderVisible = winMergingHostContainerStyle.ControlBoxBorderVisible;
				}
				if (winMergingHostContainerStyle.ControlBoxCorners != null)
				{
					this.ControlBoxCorners = winMergingHostContainerStyle.ControlBoxCorners;
				}
				if (winMergingHostContainerStyle.ControlBoxCornerRadius != null)
				{
					this.ControlBoxCornerRadius = winMergingHostContainerStyle.ControlBoxCornerRadius;
				}
				if (winMergingHostContainerStyle.ControlBoxDropShadowThickness != null)
				{
					this.ControlBoxDropShadowThickness = winMergingHostContainerStyle.ControlBoxDropShadowThickness;
				}
				if (winMergingHostContainerStyle.ControlBoxDropShadowVisible != null)
				{
					this.ControlBoxDropShadowVisible = winMergingHostContainerStyle.ControlBoxDropShadowVisible;
				}
				if (winMergingHostContainerStyle.ControlBoxBackgroundColor != null)
				{
					this.ControlBoxBackgroundColor = winMergingHostContainerStyle.ControlBoxBackgroundColor;
				}
				if (winMergingHostContainerStyle.ControlBoxBackgroundColorGradient != null)
				{
					this.ControlBoxBackgroundColorGradient = winMergingHostContainerStyle.ControlBoxBackgroundColorGradient;
				}
				if (winMergingHostContainerStyle.ControlBoxBackgroundGradientMode != null)
				{
					this.ControlBoxBackgroundGradientMode = winMergingHostContainerStyle.ControlBoxBackgroundGradientMode;
				}
				
				// Only null counts as unset here: an empty string from the merging style replaces
				// the current caption.
				if (!Equals(winMergingHostContainerStyle.Caption, null))
				{
					this.Caption = winMergingHostContainerStyle.Caption;
				}
				if (winMergingHostContainerStyle.CaptionAlignment != null)
				{
					this.CaptionAlignment = winMergingHostContainerStyle.CaptionAlignment;
				}
				if (winMergingHostContainerStyle.CaptionBackColor != null)
				{
					this.CaptionBackColor = winMergingHostContainerStyle.CaptionBackColor;
				}
				if (winMergingHostContainerStyle.CaptionHeight != null)
				{
					this.CaptionHeight = winMergingHostContainerStyle.CaptionHeight;
				}
				if (winMergingHostContainerStyle.CaptionVisible != null)
				{
					this.CaptionVisible = winMergingHostContainerStyle.CaptionVisible;
				}
				
				if (!Equals(winMergingHostContainerStyle.Image, null))
				{
					this.Image = winMergingHostContainerStyle.Image;
				}
				if (winMergingHostContainerStyle.ScaleImage != null)
				{
					this.ScaleImage = winMergingHostContainerStyle.ScaleImage;
				}
				if (winMergingHostContainerStyle.ImageAutoSize != null)
				{
					this.ImageAutoSize = winMergingHostContainerStyle.ImageAutoSize;
				}
				if (winMergingHostContainerStyle.ImageSize != null)
				{
					this.ImageSize = winMergingHostContainerStyle.ImageSize;
				}
				if (winMergingHostContainerStyle.ImageVisible != null)
				{
					this.ImageVisible = winMergingHostContainerStyle.ImageVisible;
				}
				if (winMergingHostContainerStyle.ImageLayout != null)
				{
					this.ImageLayout = winMergingHostContainerStyle.ImageLayout;
				}
				if (!Equals(winMergingHostContainerStyle.ButtonAppearance, null))
				{
					this.ButtonAppearance = winMergingHostContainerStyle.ButtonAppearance;
				}
				if (!Equals(winMergingHostContainerStyle.ButtonHotTrackAppearance, null))
				{
					this.ButtonHotTrackAppearance = winMergingHostContainerStyle.ButtonHotTrackAppearance;
				}
				if (!Equals(winMergingHostContainerStyle.ButtonPressedAppearance, null))
				{
					this.ButtonPressedAppearance = winMergingHostContainerStyle.ButtonPressedAppearance;
				}

				// Each fog value is merged on its own, so a style can override only the level and
				// keep this style's alpha and step.
				if (winMergingHostContainerStyle.FogAlpha != null)
				{
					this.FogAlpha = winMergingHostContainerStyle.FogAlpha;
				}
				if (winMergingHostContainerStyle.FogAlphaLevel != null)
				{
					this.FogAlphaLevel = winMergingHostContainerStyle.FogAlphaLevel;
				}
				if (winMergingHostContainerStyle.IsFogAnimationEnabled != null)
				{
					this.IsFogAnimationEnabled = winMergingHostContainerStyle.IsFogAnimationEnabled;
				}
				if (winMergingHostContainerStyle.FogAlphaLevelStep != null)
				{
					this.FogAlphaLevelStep = winMergingHostContainerStyle.FogAlphaLevelStep;
				}
			}
			// The method returns this instance rather than a new object, so every holder of this
			// instance sees the merged values.
			return this;
		}

        /// <summary>
        /// Puts every style property of this class back to its baseline and also sets DefaultText,
        /// ButtonsVisible and Buttons. The constructor is its only caller.
        /// </summary>
        private void Reset()
        {
            // Each call creates a new MonoAppearance, so styles built by the constructor do not
            // share an Appearance until MergeWith copies one across.
            Appearance = new MonoAppearance
            {
                AlphaLevel = 100,
                BackColor = Color.WhiteSmoke,
                BackColorAlpha = MonoAlpha.Opaque,
                BorderColor = Color.DarkGray,
                ForegroundAlpha = MonoAlpha.Opaque,
                ImageBackgroundStyle = MonoImageBackgroundStyle.NoStretch,
                ImageHAlign = MonoHAlign.Center,
                ImageVAlign = MonoVAlign.Center,
            };
            this.DefaultText = "Длительный процесс...";
            TextVisible = true;
            TextColor = SystemColors.ControlText;
            // The property is read once into a local; when it is null, TextFont is not assigned
            // and stays null, which MergeWith treats as unset.
            var platformSpecificFont = PlatformSpecificFont;
            if (platformSpecificFont != null)
                TextFont = new Font(platformSpecificFont, System.Drawing.FontStyle.Regular);
            TextHAlign = MonoHAlign.Center;
            TextVAlign = MonoVAlign.Center;
            ControlBoxVisibility = MonoHostContainer.ControlBoxVisibilityEnum.Text;
            ControlBoxBorderColor = Color.FromArgb(141, 178, 227);
            ControlBoxBorderWidth = 1F;
            // The border, drop shadow and caption start hidden, but their colors, widths and sizes
            // still get values, so a later merge that only switches visibility on finds the
            // related settings already set.
            ControlBoxBorderVisible = false;
            ControlBoxCorners = GroupBoxCorners.All;
            ControlBoxCornerRadius = 5;
            ControlBoxDropShadowThickness = 3;
            ControlBoxDropShadowVisible = false;
            ControlBoxBackgroundColor = Color.Transparent;
            ControlBoxBackgroundColorGradient = Color.FromArgb(227, 235, 246);
            ControlBoxBackgroundGradientMode = GroupBoxGradientMode.Vertical;
            
            Caption = "Пожалуйста, подождите";
            CaptionAlignment = CaptionAlignmentEnum.Center;
            CaptionBackColor = Color.FromArgb(194, 217, 240);
            CaptionHeight = 25;
            CaptionVisible = false;
            
            Image = ResourceProvider.ResourceProvider.LoadImage("loading3.gif");
            ScaleImage = MonoScaleImage.NoScale;
            ImageAutoSize = true;
            // ImageSize gets a value even though auto-size is on; for the four frame types where
            // the constructor turns auto-size off, this size is the one left in place.
            ImageSize = new Size(220, 19);
            ImageVisible = true;
            ImageLayout = MonoHostContainer.ImageLayoutEnum.Bottom;
            // With ButtonsVisible false and Buttons and all button appearances null, a default
            // style has no buttons configured.
            this.ButtonsVisible = false;
            ButtonAppearance = null;
            ButtonHotTrackAppearance = null;
            ButtonPressedAppearance = null;

            Buttons = null;


            // The fog starts transparent with animation off, yet the level and step still get
            // values, so a merge that only enables animation leaves them at 80 and 5.
            FogAlpha = MonoAlpha.Transparent;
            FogAlphaLevel = 80;
            IsFogAnimationEnabled = false;
            FogAlphaLevelStep = 5;
        }

        #endregion // HostContainerStyleBase Members
    }
}
