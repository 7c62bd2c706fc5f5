/// <summary>
/// Renders text spans, shapes and images, with the shape and image calls returning rendered items,
/// plus Flush.
/// </summary>
internal interface ISpanRenderer
{
	[AbstractMarker(true)]
	IRenderedItem RenderShape(ShapeFrame shape);

	[AbstractMarker(true)]
	IRenderedItem RenderImage(ImageFrame image);

	IRenderedItem GetCurrentItem();

	void RenderSpan(TextSpan span);

	void Flush();
}
