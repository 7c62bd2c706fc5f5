/*
 * Measures several shape text layouts at once, returning a SizeF array.
 */
using System.Drawing;

internal interface ITextBoxMeasurer
{
	[AbstractMarker(true)]
	SizeF[] Measure(IShapeTextLayout[] shapes);
}
