/*
 * Signature for handlers run while a group is dragged, receiving the cancelable group args.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public delegate void MonoGroupDraggingEventHandler(object sender, MonoCancelableGroupEventArgs e);
}
