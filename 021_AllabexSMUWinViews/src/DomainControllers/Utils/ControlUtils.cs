using System;
using System.Drawing;
using System.Windows.Forms;
using Allabex.Core.Configuration;
using Allabex.Core.Utils;

namespace Allabex.SMU.DomainControllers.Utils
{
    /// <summary>
    /// Scaling of the form's sizes and positions written for the standard font (Verdana 8.25pt at 96 DPI)
    /// to the configured font (the Font setting) and the screen's resolution.
    /// </summary>
    public static class ControlUtils
    {
        /// <summary>
        /// Verdana 8.25pt, the font the forms are laid out for; the system font when it can not be made.
        /// </summary>
        public static Font StandardFont
        {
            get
            {
                try
                {
                    return new Font("Verdana", 8.25f);
                }
                catch (Exception e)
                {
                    ErrorHelper.LogError("Ошибка при создании эталонного шрифта Verdana", e);
                    return SystemFonts.DefaultFont;
                }
            }
        }

        /// <summary>
        /// The ratio of a sample text's size in the configured font (times DPI/96) to its size in the standard
        /// font, by width and by height.
        /// </summary>
        public static SizeF GetScalingFactor()
        {
            SizeF standardSize;
            SizeF controlSize;
            using (var sampleLabel = new Label())
            using (var graphics = sampleLabel.CreateGraphics())
            {
                standardSize = graphics.MeasureString("Счет на оплату", StandardFont);
                controlSize = graphics.MeasureString("Счет на оплату", SystemSettings.Config.Font);
                controlSize.Width *= graphics.DpiX / 96;
                controlSize.Height *= graphics.DpiY / 96;
            }
            return new SizeF(controlSize.Width / standardSize.Width, controlSize.Height / standardSize.Height);
        }

        public static int ScaleX(int x, SizeF scaleFactor)
        {
            return (int)Math.Round(x * scaleFactor.Width);
        }

        public static int ScaleY(int y, SizeF scaleFactor)
        {
            return (int)Math.Round(y * scaleFactor.Height);
        }
    }
}
