/*
 * Signature for handlers notified once a group has collapsed, with the group event args.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public delegate void MonoGroupCollapsedEventHandler(object sender, MonoGroupEventArgs e);
}
