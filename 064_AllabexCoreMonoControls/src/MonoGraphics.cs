/*
 * Converts fonts between System.Drawing and Pango and measures text. MonoFont adds an Underline
 * value to a Pango font description, so underline survives the round trip between the two font
 * types. Sizes are stored in Pango units, at 1024 per point. GetTextSize uses WinFontToMonoFont to
 * lay out the text, and adjusts the result on platforms other than Unix.
 */
using System.Drawing;

namespace Allabex.Core.MonoControls
{
    public class MonoFont : Pango.FontDescription
    {
        public Pango.Underline Underline { get; set; }
    }

    public static class FontUtils
    {
        public static MonoFont WinFontToMonoFont(this Font winfont)
        {
            var monofont = new MonoFont { Weight = winfont.Bold ? Pango.Weight.Bold : Pango.Weight.Normal, Style = Pango.Style.Normal };

            // Weight was already set from winfont.Bold; the next line sets Bold again from the
            // style flags.
            if ((winfont.Style & FontStyle.Italic) == FontStyle.Italic) monofont.Style = Pango.Style.Italic;
            if ((winfont.Style & FontStyle.Bold) == FontStyle.Bold) monofont.Weight = Pango.Weight.Bold;
            if ((winfont.Style & FontStyle.Underline) == FontStyle.Underline) monofont.Underline = Pango.Underline.Single;

            // Pango stores sizes at 1024 units per point, so 8.5 points becomes 8704.
            monofont.Size = (int)(winfont.Size * 1024);
            monofont.Family = winfont.FontFamily.Name;

            return monofont;
        }

        public static Font MonoFontToWinFont(MonoFont gtkFont)
        {
            FontStyle fs;

            fs = FontStyle.Regular;
            if (gtkFont.Style == Pango.Style.Italic)
                fs = FontStyle.Italic;
            // For example, italic with single underline gives Italic | Underline. Underline alone
            // replaces Regular with Underline.
            if (gtkFont.Style == Pango.Style.Italic && gtkFont.Underline == Pango.Underline.Single)
                fs |= FontStyle.Underline;
            else if (gtkFont.Underline == Pango.Underline.Single)
                fs = FontStyle.Underline;
            // 700 is the value of Pango.Weight.Bold, so other weights such as semibold map to
            // non-bold. Bold is OR-ed in when italic or underline is set, otherwise it replaces
            // the style.
            if ((int)gtkFont.Weight == 700)
                if (gtkFont.Style == Pango.Style.Italic || gtkFont.Underline == Pango.Underline.Single)
                    fs |= FontStyle.Bold;
                else
                    fs = FontStyle.Bold;

            // Size is an int, so it is divided as a float: 8.5 points stored as 8704 comes back as
            // 8.5.
            var fnt = new Font(gtkFont.Family, gtkFont.Size / 1024f, fs);
            return fnt;
        }

        public static Size GetTextSize(string text, Font font)
        {
            // The widget exists only to create a Pango context. It is destroyed at once, and the
            // using block below disposes the context.
            var eb = new Gtk.EventBox { WidthRequest = 100, HeightRequest = 20, };
            var context = eb.CreatePangoContext();
            eb.Destroy();

            using (context)
            using (var layout = new Pango.Layout(context))
            {
                layout.Wrap = Pango.WrapMode.Char;
                layout.FontDescription = WinFontToMonoFont(font);
                layout.Alignment = Pango.Alignment.Center;
                // Off Unix, the size is set as an absolute device-unit size, points × 1024,
                // instead of a point size.
                if (System.Environment.OSVersion.Platform != System.PlatformID.Unix)
                    layout.FontDescription.AbsoluteSize = font.Size * 1024;

                if (font.Bold)
                    layout.FontDescription.Weight = Pango.Weight.Bold;

                layout.SetText(text);

                int textW, textH;
                layout.GetPixelSize(out textW, out textH);

                // Off Unix the measured width is cut by 10%: a 200-pixel layout is reported as
                // 180.
                return System.Environment.OSVersion.Platform == System.PlatformID.Unix ?
                    new Size(textW, textH) : new Size((int)(textW - (textW * 0.1)), textH);
            }

        }

    }
}
