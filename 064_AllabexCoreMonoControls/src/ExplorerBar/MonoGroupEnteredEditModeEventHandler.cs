/*
 * Signature for handlers notified after a group entered edit mode, with the group args.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public delegate void MonoGroupEnteredEditModeEventHandler(object sender, MonoGroupEventArgs e);
}
