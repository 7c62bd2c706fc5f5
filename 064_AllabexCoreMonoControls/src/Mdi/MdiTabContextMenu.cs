/*
 * Which MDI tab context menu applies: Default or Reposition.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public enum MdiTabContextMenu
    {
        Default,
        Reposition
    }
}
