/*
 * Signature for MDI tab event handlers, receiving a MonoMdiTabEventArgs.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public delegate void MdiTabEventHandler(object sender, MonoMdiTabEventArgs e);
}
