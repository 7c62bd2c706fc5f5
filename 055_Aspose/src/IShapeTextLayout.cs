/*
 * Describes shape text layout through text box wrap mode and layout flow.
 */
using Aspose.Words.Drawing;

internal interface IShapeTextLayout
{
	TextBoxWrapMode GetWrapMode();

	LayoutFlow GetLayoutFlow();
}
