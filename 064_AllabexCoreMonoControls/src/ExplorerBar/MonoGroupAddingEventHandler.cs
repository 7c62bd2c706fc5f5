/*
 * Signature for handlers run while a group is being added, receiving the cancelable group args.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public delegate void MonoGroupAddingEventHandler(object sender, MonoCancelableGroupEventArgs e);
}
