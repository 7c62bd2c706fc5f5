/*
 * Text frame layout with settable width, height, height rule and style; Layout returns a result
 * typed only as object, and that object is what the bounds, origin, line-count and Render calls
 * take back.
 */
using System.Drawing;
using Aspose.Words;

internal interface ITextFrameLayout
{
	float GetWidth();

	void SetWidth(float value);

	HeightRule GetHeightRule();

	void SetHeightRule(HeightRule heightRule);

	float GetHeight();

	void SetHeight(float value);

	[AbstractMarker(true)]
	RectangleF GetContentBounds(object layout);

	[AbstractMarker(true)]
	RectangleF GetInnerBounds(object layout);

	[AbstractMarker(true)]
	RectangleF GetOuterBounds(object layout);

	[AbstractMarker(true)]
	PointF GetOrigin(object layout);

	int GetLineCount(object layout);

	object Layout(IShapeTextLayout shape, ITextBoxMeasurer measurer);

	/// <summary>
	/// Render combines a layout result with a target size, scale and colour into a ChartShapeGroup.
	/// </summary>
	ChartShapeGroup Render(object layout, SizeF size, float scale, ColorValue color);

	bool CanLayout(IShapeTextLayout shape);

	TextFrameStyle GetStyle();

	void SetStyle(TextFrameStyle style);

	bool IsAutoFit();
}
