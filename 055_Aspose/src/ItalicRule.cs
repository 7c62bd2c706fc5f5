/// <summary>
/// Sets font-style to italic on each element, without reading its attributes.
/// </summary>
internal sealed class ItalicRule : ElementRule
{
	protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder)
	{
		builder.AddDeclaration(new Declaration("font-style", StyleNode.Italic));
	}
}
