/*
 * Signature for handlers notified after the selected group changed, with the group event args.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public delegate void MonoSelectedGroupChangedEventHandler(object sender, MonoGroupEventArgs e);
}
