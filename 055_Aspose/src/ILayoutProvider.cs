/// <summary>
/// Supplies a new renderer on request, plus a layout and a font source.
/// </summary>
internal interface ILayoutProvider
{
	IRenderer CreateRenderer();

	ILayout GetLayout();

	IFontSource Fonts();
}
