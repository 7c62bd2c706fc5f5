/*
 * Comparison used by a grid filter: four matching kinds, then four ordering comparisons. Contains
 * is zero.
 */
namespace Allabex.Core.MonoControls.Grid
{
    public enum MonoFilterType
    {
        Contains,
        Equals,
        StartsWith,
        EndsWith,
        LessThan,
        LessThanOrEqualTo,
        GreaterThan,
        GreaterThanOrEqualTo
    }
}
