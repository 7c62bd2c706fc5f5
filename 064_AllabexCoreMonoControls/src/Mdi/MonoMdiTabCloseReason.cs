/*
 * Reason an MDI tab closed: close button, close method, middle mouse button, closed form or menu
 * item.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public enum MonoMdiTabCloseReason
    {
        CloseButton,
        CloseMethod,
        MiddleMouseButton,
        FormClosed,
        CloseMenuItem
    }
}
