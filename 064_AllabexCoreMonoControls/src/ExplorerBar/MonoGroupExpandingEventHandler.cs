/*
 * Signature for handlers run as a group starts expanding, with the cancelable group args.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public delegate void MonoGroupExpandingEventHandler(object sender, MonoCancelableGroupEventArgs e);
}
