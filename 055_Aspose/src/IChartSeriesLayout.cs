/// <summary>
/// Chart series layout that accepts a scale and an ILayout and exposes its drawing and items.
/// </summary>
internal interface IChartSeriesLayout
{
	[AbstractMarker(true)]
	void SetScale(double scale);

	[AbstractMarker(true)]
	void SetLayout(ILayout layout);

	[AbstractMarker(true)]
	DrawingSource GetDrawing();

	IItemSource GetItems();
}
