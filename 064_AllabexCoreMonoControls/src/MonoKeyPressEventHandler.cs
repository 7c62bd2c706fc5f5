/*
 * Signature of key-press handlers that receive a MonoKeyPressEventArgs.
 */
namespace Allabex.Core.MonoControls
{
  public delegate void MonoKeyPressEventHandler(object sender, MonoKeyPressEventArgs e);
}
