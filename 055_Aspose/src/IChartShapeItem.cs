/// <summary>
/// Chart shape item exposing its shape group, size, anchor, bounds and rotation; width and rotation
/// are settable, height is read-only.
/// </summary>
internal interface IChartShapeItem
{
	[AbstractMarker(true)]
	ChartShapeGroup GetShape();

	double GetWidth();

	void SetWidth(double value);

	double GetHeight();

	ItemAnchor GetAnchor();

	IBounds GetBounds();

	double GetRotation();

	void SetRotation(double value);
}
