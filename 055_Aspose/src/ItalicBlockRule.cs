/// <summary>
/// Makes each element a block and sets its font style to italic, in that order, without reading
/// attributes.
/// </summary>
internal sealed class ItalicBlockRule : ElementRule
{
	protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder)
	{
		builder.AddDeclaration(new Declaration("display", StyleNode.Block));
		builder.AddDeclaration(new Declaration("font-style", StyleNode.Italic));
	}
}
