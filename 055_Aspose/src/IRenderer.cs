/*
 * Renders an ArrayList of items at a given scale, returning an ArrayList.
 */
using System.Collections;

internal interface IRenderer
{
	[AbstractMarker(true)]
	ArrayList Render(ArrayList items, IScaleSource scale);
}
