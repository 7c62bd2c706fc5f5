// Stands in for CaptchaGen.SkiaSharp's CaptchaGenerator (the package is not served): draws the code in
// the paint colour on the background, bends the image along a sine wave whose height is taken at
// random between the least and the most distortion, and scatters noise points over the given share
// of the pixels.
using SkiaSharp;

namespace CaptchaGen.SkiaSharp
{
    public class CaptchaGenerator
    {
        private static readonly Random RandomGen = new Random();

        private readonly SKColor m_paintColor;
        private readonly SKColor m_backgroundColor;
        private readonly SKColor m_noisePointColor;
        private readonly int m_width;
        private readonly int m_height;
        private readonly string m_fontName;
        private readonly int m_fontSize;
        private readonly bool m_distort;
        private readonly double m_minDistortion;
        private readonly double m_maxDistortion;
        private readonly bool m_noisePoints;
        private readonly double m_noisePointPercent;

        /// <summary>
        /// Colours as "#RRGGBB"; a null font name takes the default typeface.
        /// </summary>
        public CaptchaGenerator(string paintColor, string backgroundColor, string noisePointColor, int width, int height, string fontName, int fontSize,
            bool distort, double minDistortion, double maxDistortion, bool noisePoints, double noisePointPercent)
        {
            m_paintColor = SKColor.Parse(paintColor);
            m_backgroundColor = SKColor.Parse(backgroundColor);
            m_noisePointColor = SKColor.Parse(noisePointColor);
            m_width = width;
            m_height = height;
            m_fontName = fontName;
            m_fontSize = fontSize;
            m_distort = distort;
            m_minDistortion = minDistortion;
            m_maxDistortion = maxDistortion;
            m_noisePoints = noisePoints;
            m_noisePointPercent = noisePointPercent;
        }

        /// <summary>
        /// The image of the code encoded in the format at the quality.
        /// </summary>
        public byte[] GenerateImageAsByteArray(string captchaCode, SKEncodedImageFormat format, int quality)
        {
            using var text = new SKBitmap(m_width, m_height);
            using (var canvas = new SKCanvas(text))
            using (var font = new SKFont(m_fontName == null ? SKTypeface.Default : SKTypeface.FromFamilyName(m_fontName), m_fontSize))
            using (var paint = new SKPaint { Color = m_paintColor, IsAntialias = true })
            {
                canvas.Clear(m_backgroundColor);
                var x = (m_width - font.MeasureText(captchaCode)) / 2;
                var y = (m_height + m_fontSize * 0.7f) / 2;
                canvas.DrawText(captchaCode, x, y, SKTextAlign.Left, font, paint);
            }

            using var image = new SKBitmap(m_width, m_height);
            var amplitude = m_distort ? m_minDistortion + RandomGen.NextDouble() * (m_maxDistortion - m_minDistortion) : 0;
            var period = m_width / 2.0;
            for (var py = 0; py < m_height; py++)
            {
                for (var px = 0; px < m_width; px++)
                {
                    var sy = (int)(py + amplitude / 4 * Math.Sin(2 * Math.PI * px / period));
                    var sx = (int)(px + amplitude / 4 * Math.Cos(2 * Math.PI * py / period));
                    image.SetPixel(px, py, sx >= 0 && sx < m_width && sy >= 0 && sy < m_height ? text.GetPixel(sx, sy) : m_backgroundColor);
                }
            }

            if (m_noisePoints)
            {
                var count = (int)(m_width * m_height * m_noisePointPercent);
                for (var i = 0; i < count; i++)
                    image.SetPixel(RandomGen.Next(m_width), RandomGen.Next(m_height), m_noisePointColor);
            }

            using var encoded = SKImage.FromBitmap(image).Encode(format, quality);
            return encoded.ToArray();
        }
    }
}
