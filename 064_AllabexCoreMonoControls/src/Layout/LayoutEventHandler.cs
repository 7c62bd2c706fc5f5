/*
 * Signature for layout event handlers, taking the sender and a MonoLayoutEventArgs.
 */
namespace Allabex.Core.MonoControls.Layout
{
    public delegate void LayoutEventHandler(object sender, MonoLayoutEventArgs e);
}
