/*
 * Decodes the captcha and stamp generators' output with SkiaSharp to check encoding and size. The
 * captcha is a 120x48 JPEG, and the stamp's height grows with the date row while its width grows
 * with a long owner name.
 */
using Allabex.WebNext.Reports.Services;
using SkiaSharp;

namespace Allabex.WebNext.Reports.Tests;

/// <summary>
/// The captcha and signature stamp images drawn with SkiaSharp.
/// </summary>
public class SkiaGeneratorsTests
{
    [Fact]
    public void Captcha_is_a_jpeg_of_the_fixed_size()
    {
        var bytes = new SkiaCaptchaGenerator().GetCaptcha("7Q2X");

        using var codec = SKCodec.Create(new MemoryStream(bytes));
        Assert.Equal((SKEncodedImageFormat.Jpeg, 120, 48), (codec.EncodedFormat, codec.Info.Width, codec.Info.Height));
    }

    [Fact]
    public void Stamp_grows_a_row_for_the_date_and_widens_for_a_long_owner()
    {
        var generator = new SkiaStampGenerator();
        // RenderEDSStamp returns base64. All other arguments are fixed, so only the date flag and
        // the owner text vary.
        SKBitmap Stamp(bool date, string fio) => SKBitmap.Decode(Convert.FromBase64String(
            generator.RenderEDSStamp(null, "Png", date, fio, "01AB23", "с 01.01.2024 по 01.01.2025", "1 марта 2024 10:00")));

        using var plain = Stamp(false, "Иванов И. И.");
        using var dated = Stamp(true, "Иванов И. И.");
        using var wide = Stamp(false, new string('Ж', 120));

        // 1104 is the width of the stamp with a short owner, which the other stamps are compared
        // against.
        Assert.Equal(1104, plain.Width);
        Assert.True(dated.Height > plain.Height);
        Assert.True(wide.Width > plain.Width);
    }
}
