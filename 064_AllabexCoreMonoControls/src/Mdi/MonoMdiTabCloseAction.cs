/*
 * Close action for an MDI tab: Default, which is zero, Close, Hide or None.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public enum MonoMdiTabCloseAction
    {
        Default,
        Close,
        Hide,
        None
    }
}
