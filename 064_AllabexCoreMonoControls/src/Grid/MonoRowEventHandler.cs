/*
 * Signature for grid row event handlers, receiving a MonoRowEventArgs.
 */
namespace Allabex.Core.MonoControls.Grid
{
    public delegate void MonoRowEventHandler(object sender, MonoRowEventArgs e);
}
