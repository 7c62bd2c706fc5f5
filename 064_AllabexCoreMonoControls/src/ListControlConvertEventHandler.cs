/*
 * Signature for handlers that take the sender and ListControlConvertEventArgs.
 */
namespace Allabex.Core.MonoControls
{
    public delegate void ListControlConvertEventHandler(object sender, ListControlConvertEventArgs e);
}
