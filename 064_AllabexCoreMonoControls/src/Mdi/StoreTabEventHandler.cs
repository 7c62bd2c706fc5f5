/*
 * Signature for store-tab handlers, receiving a MonoStoreTabEventArgs.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public delegate void StoreTabEventHandler(object sender, MonoStoreTabEventArgs e);
}
