/// <summary>
/// Sets font-weight to bold on each element, without reading its attributes.
/// </summary>
internal sealed class BoldStyleRule : ElementRule
{
	protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder)
	{
		builder.AddDeclaration(new Declaration("font-weight", StyleNode.Bold));
	}
}
