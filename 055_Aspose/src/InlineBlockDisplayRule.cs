/// <summary>
/// Adds display: block to each element; none of its attributes are read.
/// </summary>
internal sealed class InlineBlockDisplayRule : ElementRule
{
	protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder)
	{
		builder.AddDeclaration(new Declaration("display", StyleNode.Block));
	}
}
