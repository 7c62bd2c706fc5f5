/*
 * Close button location: Default, None, the header area or the tab.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public enum MonoTabCloseButtonLocation
    {
        Default,
        None,
        HeaderArea,
        Tab
    }
}
