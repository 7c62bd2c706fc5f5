namespace Allabex.Core.WebNext.Services.CaptchaGenerator;

/// <summary>
/// Makes the image of a captcha code.
/// </summary>
public interface ICaptchaGenerator
{
    /// <summary>
    /// The image of the code.
    /// </summary>
    byte[] GetCaptcha(string code);
}
