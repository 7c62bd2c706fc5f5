/// <summary>
/// Adds unicode-bidi set to StyleNode.BidiOverride for every element, without reading its
/// attributes.
/// </summary>
internal sealed class BidiRule : ElementRule
{
	protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder)
	{
		builder.AddDeclaration(new Declaration("unicode-bidi", StyleNode.BidiOverride));
	}
}
