/*
 * Signature for handlers notified after a group was removed, with the group event args.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public delegate void MonoGroupRemovedEventHandler(object sender, MonoGroupEventArgs e);
}
