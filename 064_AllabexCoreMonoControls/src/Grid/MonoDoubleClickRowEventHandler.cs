/*
 * Signature for row double-click handlers, receiving their dedicated event args.
 */
namespace Allabex.Core.MonoControls.Grid
{
    public delegate void MonoDoubleClickRowEventHandler(object sender, MonoDoubleClickRowEventArgs e);
}
