/*
 * Signature for handlers notified after a group expanded, receiving the group event args.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public delegate void MonoGroupExpandedEventHandler(object sender, MonoGroupEventArgs e);
}
