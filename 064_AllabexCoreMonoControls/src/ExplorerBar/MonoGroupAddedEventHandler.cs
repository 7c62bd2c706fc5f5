/*
 * Signature for handlers notified after a group was added, receiving the group event args.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public delegate void MonoGroupAddedEventHandler(object sender, MonoGroupEventArgs e);
}
