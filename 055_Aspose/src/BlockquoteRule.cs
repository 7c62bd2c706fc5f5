/// <summary>
/// Applies one prebuilt set of declarations to each element: block display with 40px left and right
/// margins.
/// </summary>
internal sealed class BlockquoteRule : ElementRule
{
	private static readonly StyleNode indent;

	private static readonly StyleValueStore declarations;

	protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder)
	{
		builder.AddDeclarations(declarations);
	}

	static BlockquoteRule()
	{
		// One LengthValue instance is shared by both margin declarations.
		indent = new LengthValue(40.0, LengthUnit.Pixel);
		DeclarationBase[] items = new DeclarationBase[3]
		{
			new Declaration("display", StyleNode.Block),
			new Declaration("margin-left", indent),
			new Declaration("margin-right", indent)
		};
		// Built once in the static constructor, so the same store instance is passed on every
		// call.
		declarations = new StyleValueStore(items);
	}
}
