/*
 * Signature of paint handlers that receive a PaintEventArgs.
 */
namespace Allabex.Core.MonoControls
{
  public delegate void PaintEventHandler(object sender, PaintEventArgs e);
}
