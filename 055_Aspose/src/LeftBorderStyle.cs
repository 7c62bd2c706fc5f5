/// <summary>
/// Serves the border-left property to BorderBase, taking width, style and color from method_26,
/// method_27 and method_28 of the given BorderSet2.
/// </summary>
internal sealed class LeftBorderStyle : BorderBase
{
	private readonly BorderSet2 borders;

	internal LeftBorderStyle(BorderSet2 borderSet)
		: base("border-left")
	{
		borders = borderSet;
	}

	protected override BorderLine GetWidth()
	{
		return borders.method_26();
	}

	protected override BorderLine GetStyle()
	{
		return borders.method_27();
	}

	protected override BorderLine GetColor()
	{
		return borders.method_28();
	}
}
