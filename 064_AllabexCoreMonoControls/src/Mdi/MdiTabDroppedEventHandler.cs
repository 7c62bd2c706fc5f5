/*
 * Signature for dropped MDI tab handlers, receiving a MonoMdiTabDroppedEventArgs.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public delegate void MdiTabDroppedEventHandler(object sender, MonoMdiTabDroppedEventArgs e);
}
