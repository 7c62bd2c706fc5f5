/// <summary>
/// Bounded plot element with a drawing, offset, settable size and alignment.
/// </summary>
internal interface IPlotElement : IBounds
{
	[AbstractMarker(true)]
	DrawingSource GetDrawing();

	double GetOffset();

	double GetSize();

	void SetSize(double value);

	ElementAlignment GetAlignment();
}
