/*
 * Signature for handlers that take the sender and MonoLinkLabelLinkClickedEventArgs.
 */
namespace Allabex.Core.MonoControls
{
    public delegate void LinkLabelLinkClickedEventHandler(object sender, MonoLinkLabelLinkClickedEventArgs e);
}
