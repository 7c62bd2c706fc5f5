using System;
using SkiaSharp;

namespace Allabex.StampGenerator.Skia
{
    /// <summary>
    /// The stamp of an electronic signature drawn with SkiaSharp, in the layout of the desktop stamp
    /// (054's Utils.RenderEDSStamp at scale 1): the emblem (base64 image, when given) at the top left,
    /// the two heading lines, then the rows certificate, owner (bold), validity and, when shown, the date
    /// of signing, labels left and values right; the stamp widens for long values. The image comes back
    /// as base64 in the format the extension names (Png when it names none).
    /// </summary>
    public static class CertRender
    {
        private const int Emw = 4;
        private const string FontFamily = "Times New Roman";

        public static string RenderEDSStamp(string image, string extenstion, bool showDateInStamp, string fio, string cert, string period, string date, bool isMsg = false, string jobTitle = null)
        {
            var s1 = isMsg ? "СООБЩЕНИЕ ПОДПИСАНО" : "ДОКУМЕНТ ПОДПИСАН";
            var s2 = "ЭЛЕКТРОННОЙ ПОДПИСЬЮ";
            var labels = new[] { "Сертификат:", "Владелец:", "Действителен:", showDateInStamp ? "Дата подписи:" : "" };
            var owner = string.IsNullOrEmpty(jobTitle) ? fio : fio + ", " + jobTitle;
            var values = new[] { cert ?? "", owner ?? "", period ?? "", date ?? "" };

            using var gerb = string.IsNullOrEmpty(image) ? null : SKBitmap.Decode(Convert.FromBase64String(image));
            using var heading = new SKFont(SKTypeface.FromFamilyName(FontFamily, SKFontStyle.Bold), (int)(9.3f * Emw));
            using var regular = new SKFont(SKTypeface.FromFamilyName(FontFamily), 6.25f * Emw);
            using var bold = new SKFont(SKTypeface.FromFamilyName(FontFamily, SKFontStyle.Bold), 6.25f * Emw);

            var x1 = (int)(7.5 * Emw);
            float labelWidth = 0, valueWidth = 0;
            foreach (var s in labels) labelWidth = Math.Max(labelWidth, bold.MeasureText(s));
            foreach (var s in values) valueWidth = Math.Max(valueWidth, bold.MeasureText(s));
            labelWidth += x1 * 2;
            valueWidth += x1;
            var rowHeight = bold.Spacing;
            var w = Math.Max((int)(labelWidth + valueWidth), 276 * Emw);
            var valueX = Math.Max(66.5f * Emw, labelWidth);
            var baseY = 36.5f * Emw;
            var top = (int)(5.5 * Emw);
            var h = (int)(baseY + (showDateInStamp ? 4 : 3) * (rowHeight + Emw)) + top;

            using var bitmap = new SKBitmap(w, h);
            using (var canvas = new SKCanvas(bitmap))
            using (var black = new SKPaint { Color = SKColors.Black, IsAntialias = true })
            using (var frame = new SKPaint { Color = new SKColor(0x99, 0x99, 0x99), Style = SKPaintStyle.Stroke, StrokeWidth = 4 })
            {
                canvas.Clear(SKColors.White);
                var shift = gerb != null ? 0 : 15 * Emw;
                if (gerb != null)
                {
                    // The emblem keeps its proportions in a square box of 50 units.
                    var r = (double)gerb.Width / gerb.Height;
                    int w1 = 50 * Emw, h1 = 50 * Emw;
                    if (gerb.Width >= gerb.Height) h1 = (int)(h1 / r); else w1 = (int)(w1 * r);
                    canvas.DrawBitmap(gerb, SKRect.Create(9 * Emw, (int)(4.5 * Emw), w1, h1));
                }

                // Text is placed by its top, as the desktop stamp places it.
                void Text(string text, float x, float y, SKFont font) => canvas.DrawText(text, x, y - font.Metrics.Ascent, SKTextAlign.Left, font, black);

                Text(s1, (int)((isMsg ? 70.5 : 80.25) * Emw - shift - 24), top, heading);
                Text(s2, (int)(66.5 * Emw - shift - 24), (int)(17.5 * Emw), heading);
                for (var i = 0; i < (showDateInStamp ? 4 : 3); i++)
                {
                    var y = (int)baseY + (Emw + rowHeight) * i;
                    Text(labels[i], x1, y, regular);
                    Text(values[i], valueX, y, i == 1 ? bold : regular);
                }
                canvas.DrawRect(2, 2, w - 4, h - 4, frame);
            }

            var format = Enum.TryParse<SKEncodedImageFormat>(extenstion, true, out var parsed) ? parsed : SKEncodedImageFormat.Png;
            using var encoded = SKImage.FromBitmap(bitmap).Encode(format, 100);
            return Convert.ToBase64String(encoded.ToArray());
        }
    }
}
