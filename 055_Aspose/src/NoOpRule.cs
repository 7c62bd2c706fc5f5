/// <summary>
/// Adds no declarations for any element it is applied to.
/// </summary>
internal sealed class NoOpRule : ElementRule
{
	protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder)
	{
	}
}
