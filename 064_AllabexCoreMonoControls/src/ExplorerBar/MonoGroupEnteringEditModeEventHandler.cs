/*
 * Signature for handlers run as a group enters edit mode, with the cancelable group args.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public delegate void MonoGroupEnteringEditModeEventHandler(object sender, MonoCancelableGroupEventArgs e);
}
