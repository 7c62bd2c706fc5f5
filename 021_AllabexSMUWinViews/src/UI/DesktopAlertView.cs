/*
 * Shows desktop pop-up alerts through a single Infragistics UltraDesktopAlert component. The
 * component is created on first use and reused by later calls. Each alert carries its
 * DesktopAlertData in the window info. The static Closed and LinkClicked handlers recover that
 * data and call its own callbacks, so no per-alert state is kept on the view. CloseView tears the
 * component down before the base close runs.
 */
using Infragistics.Win.Misc;
using Allabex.Core.DomainControllers;
using Allabex.Core.ResourceProvider;
using Allabex.Core.WinViews.UI.Abstract;
using Allabex.SMU.Views.UI;

namespace Allabex.SMU.WinViews.UI
{
    // ReSharper disable once RedundantExtendsListEntry
    public class DesktopAlertView : FormView, IDesktopAlertView
    {
        private UltraDesktopAlert _desktopAlert;

        public override void CloseView()
        {
            DisposeUltraDesktopAlert();
            base.CloseView();
        }

        public void ShowDesktopAlert(DesktopAlertData data)
        {
            // Auto-close settings live on the shared component, so each call overwrites the values
            // used by the previous alert.
            CreateUltraDesktopAlert(data.AutoClose, data.AutoCloseDelay);
            // The defaults are written back into the caller's data object, so its callbacks later
            // see the filled-in caption and icon.
            if (string.IsNullOrWhiteSpace(data.Caption))
                data.Caption = SmartApplication.Instance.ApplicationName;
            if (string.IsNullOrEmpty(data.Icon))
                data.Icon = "allabex32";
            var icon = ResourceProvider.LoadImage(data.Icon);
            var args = new UltraDesktopAlertShowWindowInfo
            {
                Data = data,
                Caption = data.Caption,
                Image = icon,
                Text = data.Text
            };
            _desktopAlert.Show(args);
        }

        private void CreateUltraDesktopAlert(bool autoClose, int autoCloseDelay)
        {
            if (_desktopAlert == null)
            {
                _desktopAlert = new UltraDesktopAlert
                {
                    MultipleWindowDisplayStyle = MultipleWindowDisplayStyle.Cascade,
                    AnimationSpeed = AnimationSpeed.Medium,
                    Opacity = 1f
                };
                _desktopAlert.DesktopAlertLinkClicked += DesktopAlert_DesktopAlertLinkClicked;
                _desktopAlert.DesktopAlertClosed += DesktopAlert_DesktopAlertClosed;
            }
            _desktopAlert.AutoClose = autoClose ? Infragistics.Win.DefaultableBoolean.True : Infragistics.Win.DefaultableBoolean.False;
            // The delay is given in seconds and stored in milliseconds. For example, 5 becomes
            // 5000, and 0 becomes 180000, which is three minutes.
            _desktopAlert.AutoCloseDelay = autoCloseDelay == 0 ? 3 * 60 * 1000 : autoCloseDelay * 1000;
        }

        private static void DesktopAlert_DesktopAlertClosed(object sender, DesktopAlertClosedEventArgs e)
        {
            // The data is null when the window was not shown with a DesktopAlertData, and unset
            // callbacks are skipped.
            var data = e.WindowInfo.Data as DesktopAlertData;
            data?.Closed?.Invoke(data);
        }

        private static void DesktopAlert_DesktopAlertLinkClicked(object sender, DesktopAlertLinkClickedEventArgs e)
        {
            var data = e.WindowInfo.Data as DesktopAlertData;
            data?.Clicked?.Invoke(data);
        }

        private void DisposeUltraDesktopAlert()
        {
            if (_desktopAlert == null)
                return;
            // Handlers are detached before CloseAll, so any closed events raised while tearing
            // down do not reach the data callbacks.
            _desktopAlert.DesktopAlertClosed -= DesktopAlert_DesktopAlertClosed;
            _desktopAlert.DesktopAlertLinkClicked -= DesktopAlert_DesktopAlertLinkClicked;
            _desktopAlert.CloseAll();
            _desktopAlert.Dispose();
            // Clearing the field lets a later ShowDesktopAlert build a fresh component.
            _desktopAlert = null;
        }
    }
}
