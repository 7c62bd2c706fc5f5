/*
 * Signature for grid cell event handlers, receiving the sender and a MonoCellEventArgs.
 */
namespace Allabex.Core.MonoControls.Grid
{
    public delegate void MonoCellEventHandler(object sender, MonoCellEventArgs e);
}
