/*
 * Signature for grid column event handlers, receiving a MonoColumnEventArgs.
 */
namespace Allabex.Core.MonoControls.Grid
{
    public delegate void MonoColumnEventHandler(object sender, MonoColumnEventArgs e);
}
