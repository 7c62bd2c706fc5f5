/*
 * Position of an MDI tab: First, Last, Next or Previous.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public enum MonoMdiTabPosition
    {
        First,
        Last,
        Next,
        Previous
    }
}
