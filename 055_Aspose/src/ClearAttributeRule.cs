/// <summary>
/// Turns the clear attribute, read case-insensitively, into a clear declaration of left, right or
/// both.
/// </summary>
internal sealed class ClearAttributeRule : ElementRule
{
	protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder)
	{
		string text = element.GetAttributeValue("clear", string.Empty).ToLowerInvariant();
		if (text != null)
		{
			if (!(text == "left"))
			{
				if (!(text == "right"))
				{
					// all and both both give clear: both; an empty or unrecognised value adds
					// nothing.
					if (!(text == "all") && !(text == "both"))
					{
						return;
					}
					builder.AddDeclaration(new Declaration("clear", StyleNode.Both));
				}
				else
				{
					builder.AddDeclaration(new Declaration("clear", StyleNode.Right));
				}
			}
			else
			{
				builder.AddDeclaration(new Declaration("clear", StyleNode.Left));
			}
		}
	}
}
