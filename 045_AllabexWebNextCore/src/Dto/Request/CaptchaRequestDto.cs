namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Request for a captcha picture, or to check the code typed from it, for a login (and
    /// connection profile).
    /// </summary>
    public class CaptchaRequestDto
    {
        public string Login { get; set; }

        public string Profile { get; set; }

        /// <summary>
        /// Code the user typed from the picture.
        /// </summary>
        public string Code { get; set; }
    }
}
