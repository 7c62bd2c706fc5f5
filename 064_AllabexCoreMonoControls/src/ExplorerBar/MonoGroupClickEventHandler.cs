/*
 * Signature for group click handlers, receiving the sender and the group event args.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public delegate void MonoGroupClickEventHandler(object sender, MonoGroupEventArgs e);
}
