/*
 * Signature for handlers run as a group starts collapsing, with the cancelable group args.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public delegate void MonoGroupCollapsingEventHandler(object sender, MonoCancelableGroupEventArgs e);
}
