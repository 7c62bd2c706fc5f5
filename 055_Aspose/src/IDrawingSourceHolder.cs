/// <summary>
/// Exposes the DrawingSource that it holds.
/// </summary>
internal interface IDrawingSourceHolder
{
	DrawingSource GetDrawingSource();
}
