/*
 * Holds the application's styling state and hands out colours for panels, headers and summary
 * rows. Each colour property first checks ApplicationStyled, then the style chosen in the platform
 * configuration, and falls back to a fixed unstyled colour for any other style. ApplicationStyled
 * starts out false and only code in this assembly can change it, so until it is set every property
 * returns its unstyled colour. RestyleControls walks a control tree to reapply panel styles, and
 * ChangeToolbarsState refreshes the status bar's offline panel.
 */
using System;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.Controls;

namespace Allabex.Core.MonoViews.Utils
{
    public static class  StyleManager
    {
        private const string APP_STYLE = "Office2007Blue.isl";
        private const string APP_STYLE2010 = "Office2010Blue.isl";
        /// <summary>
        /// Colour pair for the 2007 blue style, returned by BackColor and BackColor2.
        /// </summary>
        private static readonly System.Drawing.Color BACK_COLOR = System.Drawing.Color.FromArgb(216, 232, 245);
        private static readonly System.Drawing.Color BACK_COLOR2 = System.Drawing.Color.FromArgb(199, 216, 237);

        /// <summary>
        /// Colour pair for the 2010 blue style, holding the same RGB values as the 2007 pair.
        /// </summary>
        private static readonly System.Drawing.Color BACK_COLOR_2010 = System.Drawing.Color.FromArgb(216, 232, 245);
        private static readonly System.Drawing.Color BACK_COLOR2_2010 = System.Drawing.Color.FromArgb(199, 216, 237);


        /// <summary>
        /// A public line colour that does not change with the style.
        /// </summary>
        public static readonly System.Drawing.Color LINE_COLOR = System.Drawing.Color.FromArgb(171, 193, 222);

        private static bool applicationStyled;

        /// <summary>
        /// Readable everywhere but writable only inside this assembly; BackgroundHandlerInAlert
        /// reads it to choose the alert style.
        /// </summary>
        public static bool ApplicationStyled
        {
            get { return applicationStyled; }
            internal set { applicationStyled = value; }
        }

        public static Allabex.Core.Configuration.StylingFormat AppliedStyle
        {
            get
            {
                // The platform configuration is read on every access, and when UseAppStyling is
                // off the result is NoStyling whatever AppStyling holds.
                return Allabex.Core.Configuration.CustomSettings<Allabex.Core.Configuration.SystemSettings, Allabex.Core.Configuration.PlatformConfigSection>.Config.UseAppStyling ? Allabex.Core.Configuration.CustomSettings<Allabex.Core.Configuration.SystemSettings, Allabex.Core.Configuration.PlatformConfigSection>.Config.AppStyling : Allabex.Core.Configuration.StylingFormat.NoStyling;
            }
        }

        public static System.Drawing.Color BackColor
        {
            get
            {
                // This colour is returned both when the application is not styled and for any
                // style other than the two blue ones.
                var defaultColor = System.Drawing.Color.FromArgb(216, 232, 245);

                if (!ApplicationStyled) return defaultColor;
                switch (AppliedStyle)
                {
                    case Allabex.Core.Configuration.StylingFormat.Office2007Blue:
                        return BACK_COLOR;
                    case Allabex.Core.Configuration.StylingFormat.Office2010Blue:
                        return BACK_COLOR_2010;
                }
                return defaultColor;
            }
        }

        public static System.Drawing.Color BackColor2
        {
            get
            {
                // The unstyled case and other styles get Color.Empty instead of a colour, unlike
                // BackColor, which always has a fallback colour.
                if (!ApplicationStyled) return System.Drawing.Color.Empty;
                switch (AppliedStyle)
                {
                    case Allabex.Core.Configuration.StylingFormat.Office2007Blue:
                        return BACK_COLOR2;
                    case Allabex.Core.Configuration.StylingFormat.Office2010Blue:
                        return BACK_COLOR2_2010;
                }
                return System.Drawing.Color.Empty;
            }
        }

        public static System.Drawing.Color HeaderGradientColorLight
        {
            get
            {
                // The unstyled case and unknown styles get a fixed fallback; the 2010 style
                // returns BACK_COLOR_2010 for both header gradient properties, so both ends are
                // equal.
                if (!ApplicationStyled)
                    return System.Drawing.Color.FromArgb(253, 253, 253);
                switch (AppliedStyle)
                {
                    case Allabex.Core.Configuration.StylingFormat.Office2007Blue:
                        return System.Drawing.Color.FromArgb(242, 246, 249);
                    case Allabex.Core.Configuration.StylingFormat.Office2010Blue:
                        return BACK_COLOR_2010;
                }
                return System.Drawing.Color.FromArgb(253, 253, 253);
            }
        }

        public static System.Drawing.Color HeaderGradientColor
        {
            get
            {
                // This pairs with HeaderGradientColorLight style by style, and the unstyled case
                // and unknown styles get their own fixed fallback.
                if (!ApplicationStyled)
                    return System.Drawing.Color.FromArgb(243, 243, 243);
                switch (AppliedStyle)
                {
                    case Allabex.Core.Configuration.StylingFormat.Office2007Blue:
                        return System.Drawing.Color.FromArgb(215, 223, 235);
                    case Allabex.Core.Configuration.StylingFormat.Office2010Blue:
                        return BACK_COLOR_2010;
                }
                return System.Drawing.Color.FromArgb(243, 243, 243);
            }
        }

        public static System.Drawing.Color HeaderLineColor
        {
            get
            {
                // The 2007 and 2010 styles share these line colours with HeaderSummaryLineColor;
                // only the unstyled fallback differs between the two properties.
                if (!ApplicationStyled) return System.Drawing.Color.FromArgb(215, 215, 215);
                switch (AppliedStyle)
                {
                    case Allabex.Core.Configuration.StylingFormat.Office2007Blue:
                        return System.Drawing.Color.FromArgb(188, 196, 209);
                    case Allabex.Core.Configuration.StylingFormat.Office2010Blue:
                        return System.Drawing.Color.FromArgb(160, 176, 199);
                }
                return System.Drawing.Color.FromArgb(215, 215, 215);
            }
        }

        public static System.Drawing.Color HeaderSummaryLineColor
        {
            get
            {

                if (!ApplicationStyled) return System.Drawing.Color.FromArgb(191, 205, 219);
                switch (AppliedStyle)
                {
                    case Allabex.Core.Configuration.StylingFormat.Office2007Blue:
                        return System.Drawing.Color.FromArgb(188, 196, 209);
                    case Allabex.Core.Configuration.StylingFormat.Office2010Blue:
                        return System.Drawing.Color.FromArgb(160, 176, 199);
                }
                return System.Drawing.Color.FromArgb(191, 205, 219);
            }
        }

        public static System.Drawing.Color SummaryHeaderColor
        {
            get
            {

                // The unstyled case, the 2007 style and the fallback all give the same colour
                // here; only the 2010 style changes it.
                if (!ApplicationStyled) return System.Drawing.Color.FromArgb(221, 237, 255);
                switch (AppliedStyle)
                {
                    case Allabex.Core.Configuration.StylingFormat.Office2007Blue:
                        return System.Drawing.Color.FromArgb(221, 237, 255);
                    case Allabex.Core.Configuration.StylingFormat.Office2010Blue:
                        return BACK_COLOR_2010;
                }
                return System.Drawing.Color.FromArgb(221, 237, 255);
            }
        }

        public static System.Drawing.Color SummaryTotalHeaderColor
        {
            get
            {

                // This matches SummaryHeaderColor except for the 2007 style, which has its own
                // colour.
                if (!ApplicationStyled) return System.Drawing.Color.FromArgb(221, 237, 255);
                switch (AppliedStyle)
                {
                    case Allabex.Core.Configuration.StylingFormat.Office2007Blue:
                        return System.Drawing.Color.FromArgb(210, 230, 255);
                    case Allabex.Core.Configuration.StylingFormat.Office2010Blue:
                        return BACK_COLOR_2010;
                }
                return System.Drawing.Color.FromArgb(221, 237, 255);
            }
        }

        static StyleManager()
        {
            // Both branches leave applicationStyled false, the default for a static bool; the
            // design-time check only skips the explicit assignment.
            if (System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime)
            {
                return;
            }


            applicationStyled = false;
        }

        public static event EventHandler AppStyleChanged;

        public static void SetStyling()
        {
        }

        public static void RestyleControls(MonoControl.MonoControlCollection controls)
        {
            // A null collection ends the recursion. Each control's children are visited after the
            // control itself, so every KSPanel at any depth gets ApplyStyle, with parents before
            // the panels nested inside them.
            if (controls == null) return;
            foreach (MonoControl control in controls)
            {
                var panel = control as KSPanel;
                if (panel != null)
                {
                    panel.ApplyStyle();
                }
                RestyleControls(control.Controls);
            }
        }

        public static event EventHandler<ToolbarsImagesSizeEventArgs> ToolbarsImagesSizeChanged;

        /// <summary>
        /// Event data for ToolbarsImagesSizeChanged, carrying whether large toolbar images are
        /// requested.
        /// </summary>
        public class ToolbarsImagesSizeEventArgs : EventArgs
        {
            public ToolbarsImagesSizeEventArgs(bool useLargeImages)
            {
                this.UseLargeImages = useLargeImages;
            }

            private bool useLargeImages;
            public bool UseLargeImages
            {
                get { return useLargeImages; }
                set { useLargeImages = value; }
            }
        }

        public static void ChangeToolbarsImagesSize(bool large)
        {
        }

        private static bool UseLargeImagesOnToolbar(MonoControls.MonoForm form, bool large)
        {
            return false;
        }

        public static void ChangeToolbarsState()
        {
            // Only the status bar's offline panel is refreshed, and CommonUI.StatusBarManager must
            // be set before this is called.
            CommonUI.StatusBarManager.UpdateOfflinePanel();
        }

        private static bool UseAccessMask(MonoControls.MonoForm form)
        {
            return false;
        }
    }
}
