/// <summary>
/// Gives elements that carry a title attribute a 1px dotted bottom border; other elements get
/// nothing.
/// </summary>
internal sealed class TitleStyleRule : ElementRule
{
	private static readonly StyleValueStore declarations;

	protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder)
	{
		if (element.GetAttribute("title") != null)
		{
			builder.AddDeclarations(declarations);
		}
	}

	static TitleStyleRule()
	{
		DeclarationBase[] items = new DeclarationBase[2]
		{
			new Declaration("border-bottom-style", StyleNode.Dotted),
			new Declaration("border-bottom-width", new LengthValue(1.0, LengthUnit.Pixel))
		};
		// Built once in the static constructor, so each matching call passes the same store.
		declarations = new StyleValueStore(items);
	}
}
