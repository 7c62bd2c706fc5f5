/// <summary>
/// Styles an element as a table caption with centered text, and picks a caption-side from the align
/// attribute, case-insensitively.
/// </summary>
internal sealed class CaptionAlignRule : ElementRule
{
	protected override void ApplyStyles(IHtmlElement element, DeclarationBlockBuilder builder)
	{
		builder.AddDeclaration(new Declaration("display", StyleNode.TableCaption));
		builder.AddDeclaration(new Declaration("text-align", StyleNode.Center));
		string text = element.GetAttributeValue("align", string.Empty).ToLowerInvariant();
		if (text != null)
		{
			// top, left and right all give caption-side top, and bottom gives bottom; any other
			// value, including an empty one, adds no caption-side.
			if (!(text == "top") && !(text == "left") && !(text == "right"))
			{
				if (!(text == "bottom"))
				{
					return;
				}
				builder.AddDeclaration(new Declaration("caption-side", StyleNode.Bottom));
			}
			else
			{
				builder.AddDeclaration(new Declaration("caption-side", StyleNode.Top));
			}
		}
	}
}
