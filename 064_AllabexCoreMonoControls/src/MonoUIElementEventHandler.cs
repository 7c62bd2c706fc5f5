/*
 * Signature of handlers that receive a MonoUIElementEventArgs.
 */
namespace Allabex.Core.MonoControls
{
    public delegate void MonoUIElementEventHandler(object sender, MonoUIElementEventArgs e);
}
