/*
 * Signature for handlers run as a group exits edit mode. Its args type is specific to exiting.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public delegate void MonoGroupExitingEditModeEventHandler(object sender, MonoCancelableGroupExitingEditModeEventArgs e);
}
