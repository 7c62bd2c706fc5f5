/// <summary>
/// Sets font-size to the StyleNode.FontSizeValue keyword, whatever the element's attributes.
/// </summary>
internal sealed class FontSizeRule2 : ElementRule
{
	protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder)
	{
		builder.AddDeclaration(new Declaration("font-size", StyleNode.FontSizeValue));
	}
}
