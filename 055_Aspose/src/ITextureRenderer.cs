/*
 * Renders a texture fill within bounds into a supplied ArrayList.
 */
using System.Collections;

internal interface ITextureRenderer
{
	[AbstractMarker(true)]
	void Render(TextureFill fill, FillBounds bounds, ArrayList output);
}
