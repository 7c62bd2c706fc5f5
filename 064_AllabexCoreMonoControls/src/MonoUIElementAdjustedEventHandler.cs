/*
 * Signature of handlers that receive a MonoUIElementAdjustedEventArgs.
 */
namespace Allabex.Core.MonoControls
{
  public delegate void MonoUIElementAdjustedEventHandler(object sender,MonoUIElementAdjustedEventArgs e);
}
