/*
 * Signature for handlers notified after a group left edit mode, with the group args.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public delegate void MonoGroupExitedEditModeEventHandler(object sender, MonoGroupEventArgs e);
}
