/*
 * Signature for handlers run as the navigation pane expands, with its own expanding args.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public delegate void MonoNavigationPaneExpandingEventHandler(object sender, MonoNavigationPaneExpandingEventArgs e);
}
