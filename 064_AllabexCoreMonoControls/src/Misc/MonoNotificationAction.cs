/*
 * Notification actions: Default and None, then message box, sound only, image or balloon tip.
 */
namespace Allabex.Core.MonoControls.Misc
{
    public enum MonoNotificationAction
    {
        Default,
        None,
        MessageBox,
        SoundOnly,
        Image,
        BalloonTip
    }
}
