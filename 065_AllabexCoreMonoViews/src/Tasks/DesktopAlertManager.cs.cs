/*
 * Shows a one-off desktop alert for the "ShowDesktopAlert" task: it builds the alert with the
 * requested auto-close setting, delay and image, wires an optional link callback, and then
 * displays the caption and text.
 */
using System;
using Allabex.Core.Tasks;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.ResourceProvider;
using Allabex.Core.MonoViews.Utils;

namespace Allabex.Core.MonoViews.Tasks
{
    public static class DesktopAlertManager
    {
        [Task("ShowDesktopAlert")]
        public static void ShowDesktopAlert(string caption, string text, Action linkClickedAction, bool autoClose, string icon, int autoCloseDelay)
        {
            MonoDesktopAlert ultraDesktopAlert;

            ultraDesktopAlert = new MonoDesktopAlert
                                    {
                                        AutoClose = autoClose ? MonoDefaultableBoolean.True : MonoDefaultableBoolean.False,
                                        AutoCloseDelay = autoCloseDelay == 0 ? 180000 : autoCloseDelay * 1000,
                                        Appearance = { Image = ResourceProvider.ResourceProvider.LoadImage(!string.IsNullOrEmpty(icon) ? icon : "allabex32") }
                                    };

            if (linkClickedAction != null)
            {
                // The handler is subscribed only when a callback was given, and it ignores the
                // event's sender and arguments.
                ultraDesktopAlert.DesktopAlertLinkClicked += (sender, e) => linkClickedAction();
            }
            ultraDesktopAlert.Show(caption, text);
        }
    }
}
