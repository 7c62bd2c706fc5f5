/*
 * Produces captcha images for a code with SkiaSharp. A single generator is built with fixed
 * settings in the constructor and reused for every call.
 */
extern alias WebNextCore;
using CaptchaGen.SkiaSharp;
using WebNextCore::Allabex.WebNext.Core.Services.CaptchaGenerator;
using SkiaSharp;

namespace Allabex.WebNext.Reports.Services
{
    public class SkiaCaptchaGenerator : ICaptchaGenerator
    {
        private readonly CaptchaGenerator m_generator;

        public SkiaCaptchaGenerator()
        {
            m_generator = new CaptchaGenerator("#808080", "#F5DEB3", "#D3D3D3", 120, 48, null, 20, true, 5, 15, true, 0.05);
        }

        public byte[] GetCaptcha(string code)
        {
            // The code is drawn and encoded straight to JPEG bytes, which are returned as is.
            var image = m_generator.GenerateImageAsByteArray(code, SKEncodedImageFormat.Jpeg, 80);
            return image;
        }
    }
}
