/*
 * Signature for handlers run as the navigation pane flyout is displaying, with its own args.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public delegate void MonoNavigationPaneFlyoutDisplayingEventHandler(object sender, MonoNavigationPaneFlyoutDisplayingEventArgs e);
}
