/*
 * Signature for cancelable MDI tab event handlers, receiving MonoCancelableMdiTabEventArgs.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public delegate void CancelableMdiTabEventHandler(object sender, MonoCancelableMdiTabEventArgs e);
}
