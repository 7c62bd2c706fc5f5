/*
 * Declares the handler types of the tab scrolling and scrolled events.
 */
namespace Allabex.Core.MonoControls.MonoWinTabs
{
	public delegate void TabScrollingEventHandler(object sender, TabScrollingEventArgs e);
	public delegate void TabScrolledEventHandler(object sender, TabScrolledEventArgs e);
}
