/// <summary>
/// Resolves foreground and background colours for given font settings.
/// </summary>
internal interface IFontColorProvider
{
	[AbstractMarker(true)]
	ColorValue GetForeground(FontSettings font);

	[AbstractMarker(true)]
	ColorValue GetBackground(FontSettings font);
}
