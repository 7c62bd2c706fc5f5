/// <summary>
/// Returns font metrics for given font settings.
/// </summary>
internal interface IFontMetricsProvider
{
	[AbstractMarker(true)]
	FontMetrics GetMetrics(FontSettings font);
}
