/*
 * Visibility rule for tab close buttons. Default is zero and Never is the last member.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public enum MonoTabCloseButtonVisibility
    {
        Default,
        Always,
        WhenSelected,
        WhenSelectedOrHotTracked,
        Never
    }
}
