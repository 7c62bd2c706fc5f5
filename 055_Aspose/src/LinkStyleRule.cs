/// <summary>
/// Gives elements that carry an href attribute a link color and underline, acting only in the
/// post-style pass.
/// </summary>
internal sealed class LinkStyleRule : ElementRule
{
	internal static readonly ColorValue LinkColor;

	protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder)
	{
	}

	protected override void ApplyPostStyles(IHtmlElement element, DeclarationBlockBuilder builder)
	{
		// Only whether href is present is checked; its value is never read.
		if (element.GetAttribute("href") != null)
		{
			// Each call wraps the shared LinkColor in a new ColorValue2.
			builder.AddDeclaration(new Declaration("color", new ColorValue2(LinkColor)));
			builder.AddDeclaration(new Declaration("text-decoration", new TextDecorationValue(StyleNode.LinkUnderline)));
		}
	}

	static LinkStyleRule()
	{
		LinkColor = new ColorValue(0, 0, 238);
	}
}
