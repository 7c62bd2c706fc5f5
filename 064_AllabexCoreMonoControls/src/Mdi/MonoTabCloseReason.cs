/*
 * Reason a tab closed: close button, close method or middle mouse button.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public enum MonoTabCloseReason
    {
        CloseButton,
        CloseMethod,
        MiddleMouseButton
    }
}
