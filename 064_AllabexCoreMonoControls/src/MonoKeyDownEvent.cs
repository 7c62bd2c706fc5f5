/*
 * Signature of key handlers that receive a MonoKeyEventArgs.
 */
namespace Allabex.Core.MonoControls
{
  public delegate void MonoKeyEventHandler(object sender, MonoKeyEventArgs e);
}
