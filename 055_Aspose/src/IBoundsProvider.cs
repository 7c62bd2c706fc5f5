/*
 * Supplies a bounding rectangle as a single-precision System.Drawing RectangleF.
 */
using System.Drawing;

internal interface IBoundsProvider
{
	RectangleF GetBounds();
}
