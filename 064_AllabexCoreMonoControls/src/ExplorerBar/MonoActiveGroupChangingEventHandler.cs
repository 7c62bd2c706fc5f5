/*
 * Signature for handlers run as the active group is changing, receiving the cancelable group
 * arguments.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public delegate void MonoActiveGroupChangingEventHandler(object sender, MonoCancelableGroupEventArgs e);
}
