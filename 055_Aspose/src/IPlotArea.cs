/// <summary>
/// Plot area initialised with an axis position and x and y values, with settable width, height and
/// visibility, plus its drawing and bounds.
/// </summary>
internal interface IPlotArea
{
	void Initialize(AxisPosition position, double x, double y);

	[AbstractMarker(true)]
	DrawingSource GetDrawing();

	double GetWidth();

	void SetWidth(double value);

	double GetHeight();

	void SetHeight(double value);

	IBounds GetBounds();

	bool IsVisible();

	void SetVisible(bool visible);
}
