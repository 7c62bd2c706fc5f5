/*
 * Separator orientation: Default, the zero value, or Horizontal or Vertical.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public enum SeparatorStyle
    {
        Default,
        Horizontal,
        Vertical
    }
}
