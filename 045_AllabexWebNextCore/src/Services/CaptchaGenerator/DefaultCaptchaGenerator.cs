/*
 * Satisfies the captcha generator contract by always returning an empty byte array.
 */
namespace Allabex.WebNext.Core.Services.CaptchaGenerator
{
    public class DefaultCaptchaGenerator : ICaptchaGenerator
    {
        public byte[] GetCaptcha(string code)
        {
            return new byte[0];
        }
    }
}
