using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Allabex.Core.Configuration;

namespace Allabex.Core.WinViews.Utils
{
    public static class FormUtils
    {
        /// <summary>
        /// Scales the form by the screen's scaling factor (its DPI against 96); the form's own automatic
        /// scaling is switched off, since the font is not to be scaled with it.
        /// </summary>
        public static void ScaleForm(this Form form)
        {
            if (form == null) return;

            form.AutoScaleMode = AutoScaleMode.None;

            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime) return;

            float factor;
            using (var graphics = form.CreateGraphics())
                factor = graphics.DpiX / 96f;
            if (factor != 1f)
                form.Scale(new SizeF(factor, factor));
        }

        /// <summary>
        /// Gives the control's children (and theirs) the platform's font (the Font setting), keeping the style
        /// bits (bold ...) each had; forms and panels keep their own font.
        /// </summary>
        public static void SetPlatformSpecificFont(this Control control)
        {
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime) return;

            if (control == null) return;

            if (!(control is Form) && !(control is Panel))
            {
                try
                {
                    var style = control.Font.Style;
                    var platformFont = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;
                    control.Font = style == FontStyle.Regular ? platformFont : new Font(platformFont, platformFont.Style | style);
                }
                catch
                {
                    // Settings that cannot be read or a font that cannot be built leave the system default font.
                    control.Font = SystemFonts.DefaultFont;
                }
            }

            foreach (Control element in control.Controls)
                element.SetPlatformSpecificFont();
        }
    }
}
