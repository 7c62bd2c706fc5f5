/*
 * Group box border styles in the Header, Parallel and Rectangular families, plus Default, None and
 * Rounded. Default is zero.
 */
namespace Allabex.Core.MonoControls.Misc
{
	public enum MonoGroupBoxBorderStyle
	{
        Default,
        Header3D,
        HeaderDoubleSolid,
        HeaderSolid,
        None,
        Parallel3D,
        ParallelDoubleSolid,
        ParallelSolid,
        Rectangular3D,
        RectangularDoubleSolid,
        RectangularInset,
        RectangularRaised,
        RectangularSolid,
        Rounded
	}
}
