/*
 * Signature of scroll handlers; ScrollEventArgs comes from the Misc namespace.
 */
using Allabex.Core.MonoControls.Misc;

namespace Allabex.Core.MonoControls
{
  public delegate void ScrollEventHandler(object sender, ScrollEventArgs e);
}
