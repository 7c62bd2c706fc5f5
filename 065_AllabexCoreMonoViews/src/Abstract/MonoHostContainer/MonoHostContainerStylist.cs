/*
 * Builds and applies the look of MonoHostContainer controls, one style per FrameType. A lazily
 * created static collection holds these styles, and they are shared by every caller.
 * SetDefaultStyles gives each style in it the same loading image and text, a white control box,
 * fog animation and Cancel/Retry buttons. ApplyStyle then copies a style onto a container,
 * overwriting only the values the style actually sets and keeping the container's own value
 * wherever the style holds null. Any edit made to the shared collection affects every later
 * ApplyStyle call for that frame type.
 */
using System.Collections.Generic;
using System.Drawing;
using Allabex.Core.MonoControls;
using static Allabex.Core.MonoViews.Abstract.BaseControls.RoundedGroupBox;
using Allabex.Core.MonoViews.Abstract.ButtonCollection;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.HostContainer.Style;

namespace Allabex.Core.MonoViews.Abstract.MonoHostContainer
{
    public static class MonoHostContainerStylist
    {
        /// <summary>
        /// Backing field for Styles; it stays null until Styles is first read.
        /// </summary>
        private static MonoHostContainerStylesCollection m_styles;
        public static MonoHostContainerStylesCollection Styles
        {
            get
            {
                // The collection is created on first access, and the same instance is returned
                // after that.
                return m_styles ?? (m_styles = new MonoHostContainerStylesCollection());
            }
        }

        /// <summary>
        /// Overwrites these properties on every style in the collection, so earlier custom values
        /// for them are lost. Buttons are only added when missing, but button appearances are
        /// always replaced by AddCancelRetryButtons.
        /// </summary>
        public static void SetDefaultStyles()
        {
            foreach (MonoHostContainerStyle monoStyle in Styles)
            {
                monoStyle.Image = ResourceProvider.ResourceProvider.LoadImage("ajax-loader3.gif");
                monoStyle.ImageVisible = true;
                monoStyle.ImageAutoSize = false;
                // Auto-size is turned off just above, so this explicit 32x32 size is the one the
                // style carries.
                monoStyle.ImageSize = new Size(32, 32);
                monoStyle.ImageLayout = MonoHostContainer.ImageLayoutEnum.Top;
                monoStyle.DefaultText = "Загрузка...";
                monoStyle.TextFont = SystemFonts.DefaultFont;
                monoStyle.TextColor = Color.Gray;
                monoStyle.TextVisible = true;
                monoStyle.CaptionVisible = false;
                monoStyle.ControlBoxBorderVisible = true;
                monoStyle.ControlBoxDropShadowVisible = false;
                monoStyle.ControlBoxBackgroundColor = Color.White;
                monoStyle.ControlBoxBackgroundGradientMode =
                    GroupBoxGradientMode.None;
                monoStyle.Appearance.BackColor = Color.White;
                monoStyle.ButtonsVisible = true;
                monoStyle.IsFogAnimationEnabled = true;
                monoStyle.FogAlphaLevelStep = 5;
                // Runs last, so each default style also gets the Cancel/Retry buttons and the
                // three button appearances.
                AddCancelRetryButtons(monoStyle);
            }
        }

        /// <summary>
        /// Looks up the shared style for the frame type and delegates to the overload below. What
        /// the collection indexer does for a frame type with no entry is decided by the collection.
        /// </summary>
        public static void ApplyStyle(this MonoHostContainer hostContainer, FrameType frameType)
        {
            hostContainer.ApplyStyle(Styles[frameType]);
        }

        /// <summary>
        /// Every nullable style value is applied with ??, so null means "keep the container's
        /// current value". Appearances are cloned before they are assigned, so the container never
        /// holds the same appearance object as the style, and one style can be applied to many
        /// containers.
        /// </summary>
        public static void ApplyStyle(this MonoHostContainer hostContainer, HostContainerStyle hostContainerStyle)
        {
            hostContainer.DefaultText = hostContainerStyle.DefaultText ?? hostContainer.DefaultText;
            hostContainer.ButtonsVisible = hostContainerStyle.ButtonsVisible ?? hostContainer.ButtonsVisible;

            // A null button list leaves the container's buttons untouched. A non-null but empty
            // list clears them all.
            if (hostContainerStyle.Buttons != null)
            {
                hostContainer.Buttons.Clear();
                if (hostContainerStyle.Buttons.Count > 0)
                {
                    foreach (HostContainerButton button in hostContainerStyle.Buttons)
                    {
                        // Each button is copied field by field into a new ButtonWrapper, so later
                        // changes to the style's list do not reach the container.
                        hostContainer.Buttons.Add(new ButtonWrapper
                                                      {
                                                          Key = button.Key,
                                                          Text = button.Text,
                                                          Visible = button.Visible,
                                                          Default = button.Default,
                                                          Location = button.Location,
                                                          Width = button.Width

                                                      });
                    }
                }
            }

            // The preset maps to a fog level and alpha mode: WeakBright gives 0 and Transparent,
            // StrongDark gives 100 and Opaque, Medium gives 50 and UseAlphaLevel. Any value not
            // matched here leaves the fog unchanged.
            if (hostContainerStyle.SnapshotTransparency.HasValue)
            {
                switch (hostContainerStyle.SnapshotTransparency.Value)
                {
                    case AlphaChannelTransparency.WeakBright:
                        hostContainer.FogAlphaLevel = 0;
                        hostContainer.FogAlpha = MonoAlpha.Transparent;
                        break;
                    case AlphaChannelTransparency.StrongDark:
                        hostContainer.FogAlphaLevel = 100;
                        hostContainer.FogAlpha = MonoAlpha.Opaque;
                        break;
                    case AlphaChannelTransparency.Medium:
                        hostContainer.FogAlphaLevel = 50;
                        hostContainer.FogAlpha = MonoAlpha.UseAlphaLevel;
                        break;
                }
            }
            
            // Everything below needs the mono-specific style. A plain HostContainerStyle sets only
            // the text, the buttons and the preset fog.
            var monoStyle = hostContainerStyle as MonoHostContainerStyle;
            if (monoStyle != null)
            {
                if (monoStyle.Appearance != null)
                {
                    // A clone, so restyling the container later does not change the shared style's
                    // appearance.
                    hostContainer.Appearance = (MonoAppearanceBase)(monoStyle.Appearance.Clone());
                }
                hostContainer.TextVisible = monoStyle.TextVisible ?? hostContainer.TextVisible;
                hostContainer.TextColor = monoStyle.TextColor ?? hostContainer.TextColor;
                // Font is a reference type with no ?? fallback value, so null is checked
                // explicitly and then means "keep the current font".
                if(monoStyle.TextFont != null)
                {
                    hostContainer.TextFont = monoStyle.TextFont;
                }
                hostContainer.TextHAlign = monoStyle.TextHAlign ?? hostContainer.TextHAlign;
                hostContainer.TextVAlign = monoStyle.TextVAlign ?? hostContainer.TextVAlign;

                hostContainer.ControlBoxVisibility = monoStyle.ControlBoxVisibility ?? hostContainer.ControlBoxVisibility;
                hostContainer.ControlBoxBorderColor = monoStyle.ControlBoxBorderColor ?? hostContainer.ControlBoxBorderColor;
                hostContainer.ControlBoxBorderWidth = monoStyle.ControlBoxBorderWidth ?? hostContainer.ControlBoxBorderWidth;
                hostContainer.ControlBoxBorderVisible = monoStyle.ControlBoxBorderVisible ?? hostContainer.ControlBoxBorderVisible;
                hostContainer.ControlBoxCorners = monoStyle.ControlBoxCorners ?? hostContainer.ControlBoxCorners;
                hostContainer.ControlBoxCornerRadius = monoStyle.ControlBoxCornerRadius ?? hostContainer.ControlBoxCornerRadius;
                hostContainer.ControlBoxDropShadowThickness = monoStyle.ControlBoxDropShadowThickness ?? hostContainer.ControlBoxDropShadowThickness;
                hostContainer.ControlBoxDropShadowVisible = monoStyle.ControlBoxDropShadowVisible ?? hostContainer.ControlBoxDropShadowVisible;
                hostContainer.ControlBoxBackgroundColor = monoStyle.ControlBoxBackgroundColor ?? hostContainer.ControlBoxBackgroundColor;
                hostContainer.ControlBoxBackgroundColorGradient = monoStyle.ControlBoxBackgroundColorGradient ?? hostContainer.ControlBoxBackgroundColorGradient;
                hostContainer.ControlBoxBackgroundGradientMode = monoStyle.ControlBoxBackgroundGradientMode ?? hostContainer.ControlBoxBackgroundGradientMode;

                hostContainer.Caption = monoStyle.Caption ?? hostContainer.Caption;
                hostContainer.CaptionAlignment = monoStyle.CaptionAlignment ?? hostContainer.CaptionAlignment;
                hostContainer.CaptionBackColor = monoStyle.CaptionBackColor ?? hostContainer.CaptionBackColor;
                hostContainer.CaptionHeight = monoStyle.CaptionHeight ?? hostContainer.CaptionHeight;
                hostContainer.CaptionVisible = monoStyle.CaptionVisible ?? hostContainer.CaptionVisible;

                // The preset wins over explicit fog values. For example, a style with Medium and
                // FogAlphaLevel 80 yields level 50, because this block is skipped.
                if (!hostContainerStyle.SnapshotTransparency.HasValue)
                {
                    hostContainer.FogAlpha = monoStyle.FogAlpha ?? hostContainer.FogAlpha;
                    hostContainer.FogAlphaLevel = monoStyle.FogAlphaLevel ?? hostContainer.FogAlphaLevel;
                }
                // Animation and step are applied whether or not a preset was used.
                hostContainer.IsFogAnimationEnabled = monoStyle.IsFogAnimationEnabled ?? hostContainer.IsFogAnimationEnabled;
                hostContainer.FogAlphaLevelStep = monoStyle.FogAlphaLevelStep ?? hostContainer.FogAlphaLevelStep;



                if (monoStyle.Image != null)
                {
                    // The image goes through ImageUtils.Clone2 and is not assigned directly from
                    // the style.
                    hostContainer.Image = ImageUtils.Clone2(monoStyle.Image);
                }
                hostContainer.ScaleImage = monoStyle.ScaleImage ?? hostContainer.ScaleImage;
                hostContainer.ImageAutoSize = monoStyle.ImageAutoSize ?? hostContainer.ImageAutoSize;
                hostContainer.ImageSize = monoStyle.ImageSize ?? hostContainer.ImageSize;
                hostContainer.ImageVisible = monoStyle.ImageVisible ?? hostContainer.ImageVisible;
                hostContainer.ImageLayout = monoStyle.ImageLayout ?? hostContainer.ImageLayout;
                // Each of the three button appearances is cloned only when set, so a null entry
                // keeps the container's existing appearance.
                if (monoStyle.ButtonAppearance != null)
                {
                    hostContainer.ButtonAppearance = (MonoAppearanceBase)(monoStyle.ButtonAppearance.Clone());
                }
                if (monoStyle.ButtonHotTrackAppearance != null)
                {
                    hostContainer.ButtonHotTrackAppearance = (MonoAppearanceBase)(monoStyle.ButtonHotTrackAppearance.Clone());
                }
                if (monoStyle.ButtonPressedAppearance != null)
                {
                    hostContainer.ButtonPressedAppearance = (MonoAppearanceBase)(monoStyle.ButtonPressedAppearance.Clone());
                }
            }
        }

        /// <summary>
        /// Convenience overload that works on the shared style for the frame type.
        /// </summary>
        public static void AddCancelRetryButtons(FrameType frameType)
        {
            MonoHostContainerStylist.AddCancelRetryButtons(Styles[frameType]);
        }

        /// <summary>
        /// Creates the button list if needed and adds the default Cancel and Retry buttons only
        /// when no button with key "CANCEL" or "RETRY" exists, so repeated calls do not duplicate
        /// them. The appearances below are replaced on every call.
        /// </summary>
        public static void AddCancelRetryButtons(MonoHostContainerStyle style)
        {
            if (Equals(style.Buttons, null))
            {
                style.Buttons = new List<HostContainerButton>();
            }

            if (!style.Buttons.Exists(delegate(HostContainerButton btn) { return btn.Key == "CANCEL"; }))
            {
                style.Buttons.Add(HostContainerStyle.DefaultCancelButton);
            }

            if (!style.Buttons.Exists(btn => btn.Key == "RETRY"))
            {
                style.Buttons.Add(HostContainerStyle.DefaultRetryButton);
            }

            // New appearance objects are built on each call. Their FontData is filled in just
            // after.
            style.ButtonAppearance = new MonoAppearance { BackColor = Color.Transparent, BorderAlpha = MonoAlpha.UseAlphaLevel, ForeColor = SystemColors.ControlText };
            style.ButtonHotTrackAppearance = new MonoAppearance { BackColor = Color.Transparent, BorderAlpha = MonoAlpha.Transparent, BorderColor = SystemColors.Desktop, ForeColor = SystemColors.ControlText };
            style.ButtonPressedAppearance = new MonoAppearance { BackColor = SystemColors.GradientActiveCaption, BorderAlpha = MonoAlpha.Transparent, BorderColor = SystemColors.Desktop, ForeColor = SystemColors.ControlText };
            // Copies the system default font into the FontData of each of the three button
            // appearances.
            ApplyFont(SystemFonts.DefaultFont, style.ButtonAppearance.FontData);
            ApplyFont(SystemFonts.DefaultFont, style.ButtonHotTrackAppearance.FontData);
            ApplyFont(SystemFonts.DefaultFont, style.ButtonPressedAppearance.FontData);
        }

        /// <summary>
        /// Copies the font's name, size and style flags into MonoFontData. Each bool becomes an
        /// explicit True or False, never left at a default. If either argument is null, nothing
        /// changes.
        /// </summary>
        public static void ApplyFont(Font fontSource, MonoFontData fontDataDestination)
        {
            if (fontSource == null || fontDataDestination == null) return;

            fontDataDestination.Name = fontSource.Name;
            // SizeInPoints is used so the copied size is in points whatever unit the source font
            // was created with.
            fontDataDestination.SizeInPoints = fontSource.SizeInPoints;
            fontDataDestination.Italic = fontSource.Italic
                ? MonoDefaultableBoolean.True
                : MonoDefaultableBoolean.False;
            fontDataDestination.Bold = fontSource.Bold ? MonoDefaultableBoolean.True : MonoDefaultableBoolean.False;
            fontDataDestination.Strikeout = fontSource.Strikeout
                ? MonoDefaultableBoolean.True
                : MonoDefaultableBoolean.False;
            fontDataDestination.Underline = fontSource.Underline
                ? MonoDefaultableBoolean.True
                : MonoDefaultableBoolean.False;
        }
    }
}
