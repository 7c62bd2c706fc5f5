/*
 * Signature of mouse handlers that receive a MonoMouseEventArgs.
 */
namespace Allabex.Core.MonoControls
{
    public delegate void MonoMouseEventHandler(object sender, MonoMouseEventArgs e);
}
