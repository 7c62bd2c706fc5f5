/// <summary>
/// Wraps one color in a solid brush that is built once and returned for any drawing state.
/// </summary>
internal sealed class ConstantStyleProvider : ObjectRecord
{
	private readonly BrushBase brush;

	public ConstantStyleProvider(ColorValue color)
	{
		brush = new SolidPaint(color);
	}

	public override BrushBase GetStyle(DrawingState state)
	{
		return brush;
	}
}
