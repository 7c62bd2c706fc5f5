/*
 * Signature for handlers that take the sender and MonoItemChangedEventArgs.
 */
namespace Allabex.Core.MonoControls
{
    public delegate void ItemChangedEventHandler(object sender, MonoItemChangedEventArgs e);
}
