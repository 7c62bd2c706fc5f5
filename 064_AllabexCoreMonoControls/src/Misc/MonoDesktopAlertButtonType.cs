/*
 * Internal desktop alert button kind. None is the zero value.
 */
namespace Allabex.Core.MonoControls.Misc
{
    internal enum MonoDesktopAlertButtonType
    {
        None,
        AlertButton,
        CloseButton,
        DropDownButton,
        PinButton
    }
}
