namespace Allabex.WebNext.Core.Dto
{
    /// <summary>
    /// Result of a captcha check: success, or the message to show.
    /// </summary>
    public class CaptchaResponseDto : ProxyStoreResponse<string, CaptchaResponseDto>
    {
    }
}
