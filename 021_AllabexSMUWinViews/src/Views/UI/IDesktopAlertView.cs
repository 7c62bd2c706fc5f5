using Allabex.Core.Views.UI.Abstract;

namespace Allabex.SMU.Views.UI
{
    /// <summary>Pops up desktop alerts (small windows at the bottom right of the screen).</summary>
    public interface IDesktopAlertView : IBaseView
    {
        void ShowDesktopAlert(DesktopAlertData data);
    }
}
