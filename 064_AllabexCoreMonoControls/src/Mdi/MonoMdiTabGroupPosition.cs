/*
 * Position of an MDI tab group: First, Last, Next or Previous. First is zero.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public enum MonoMdiTabGroupPosition
    {
        First,
        Last,
        Next,
        Previous
    }
}
