/// <summary>
/// Exposes a "border-color" value whose sides come from the BorderSet2 given at construction. Top,
/// right, bottom and left read method_19, method_22, method_25 and method_28 on every call, without
/// caching. Each result is wrapped in a new CssColorValue with true as its second argument.
/// </summary>
internal sealed class BorderColorProperty : CssColorPropertyBase
{
	private readonly BorderSet2 borders;

	internal BorderColorProperty(BorderSet2 borderSet) : base("border-color")
	{
		this.borders = borderSet;
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override CssColorValue TopColor()
	{
		return new CssColorValue(this.borders.method_19(), true);
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override CssColorValue RightColor()
	{
		return new CssColorValue(this.borders.method_22(), true);
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override CssColorValue BottomColor()
	{
		return new CssColorValue(this.borders.method_25(), true);
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override CssColorValue LeftColor()
	{
		return new CssColorValue(this.borders.method_28(), true);
	}
}
