using Allabex.Core.Views.UI.Abstract;

namespace Allabex.SMU.Views.UI
{
    /// <summary>A window that shows a captcha picture and asks for its text.</summary>
    public interface ICaptchaView : IBaseView
    {
        /// <summary>The picture (image file bytes).</summary>
        byte[] CaptchaData { set; }

        /// <summary>The text the user typed.</summary>
        string CaptchaText { get; }

        /// <summary>A note shown above the picture; none when empty.</summary>
        string InfoText { set; }
    }
}
