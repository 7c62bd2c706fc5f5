/*
 * Desktop alert link type: caption, text, footer or None.
 */
namespace Allabex.Core.MonoControls.Misc
{
    public enum MonoDesktopAlertLinkType
    {
        None,
        Caption,
        Text,
        Footer
    }
}
