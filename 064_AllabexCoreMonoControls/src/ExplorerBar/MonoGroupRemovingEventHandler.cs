/*
 * Signature for handlers run while a group is being removed, with the cancelable group args.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public delegate void MonoGroupRemovingEventHandler(object sender, MonoCancelableGroupEventArgs e);
}
