/*
 * Signature for handlers run as the navigation pane collapses, with its own collapsing args.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public delegate void MonoNavigationPaneCollapsingEventHandler(object sender, MonoNavigationPaneCollapsingEventArgs e);
}
