/*
 * Signature for handlers of a dropped group, receiving the dedicated dropped-group args.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public delegate void MonoGroupDroppedEventHandler(object sender, MonoGroupDroppedEventArgs e);
}
