/// <summary>
/// Gives each element display: block without reading any of its attributes.
/// </summary>
internal sealed class BlockDisplayRule2 : ElementRule
{
	protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder)
	{
		builder.AddDeclaration(new Declaration("display", StyleNode.Block));
	}
}
