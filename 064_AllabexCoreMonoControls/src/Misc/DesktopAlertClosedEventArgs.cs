/*
 * Event data for a closed desktop alert, carrying only the window info.
 */
namespace Allabex.Core.MonoControls.Misc
{
    public class DesktopAlertClosedEventArgs : DesktopAlertEventArgsBase
    {
        public DesktopAlertClosedEventArgs(object windowInfo)
            : base(windowInfo)
        {
        }
    }
}
