/// <summary>
/// Adds an underline text-decoration, wrapping StyleNode.Underline in a new TextDecorationValue on
/// each call.
/// </summary>
internal sealed class UnderlineRule : ElementRule
{
	protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder)
	{
		builder.AddDeclaration(new Declaration("text-decoration", new TextDecorationValue(StyleNode.Underline)));
	}
}
