/*
 * Signature of handlers that receive a MonoDragEventArgs during drag and drop.
 */
namespace Allabex.Core.MonoControls
{
    public delegate void MonoDragEventHandler(object sender, MonoDragEventArgs e);
}
