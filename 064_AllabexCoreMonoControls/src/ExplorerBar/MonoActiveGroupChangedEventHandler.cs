/*
 * Signature for handlers told that the active group has changed, receiving a MonoGroupEventArgs.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public delegate void MonoActiveGroupChangedEventHandler(object sender, MonoGroupEventArgs e);
}
