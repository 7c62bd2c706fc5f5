/*
 * Scroll step kind: next or previous, by page, to first or last, or Other.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public enum ScrollType
    {
        Next,
        Previous,
        NextPage,
        PreviousPage,
        First,
        Last,
        Other
    }
}
