/*
 * Signature for handlers run as the selected group changes, with the cancelable group args.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public delegate void MonoSelectedGroupChangingEventHandler(object sender, MonoCancelableGroupEventArgs e);
}
