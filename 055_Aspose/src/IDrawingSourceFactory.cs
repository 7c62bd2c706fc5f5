/// <summary>
/// Creates a DrawingSource for a given DrawingRequest.
/// </summary>
internal interface IDrawingSourceFactory
{
	[AbstractMarker(true)]
	DrawingSource CreateDrawingSource(DrawingRequest request);
}
