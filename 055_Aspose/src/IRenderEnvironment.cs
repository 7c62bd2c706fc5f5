/*
 * Rendering environment giving access to error sink, font metrics, row provider, layout
 * environment, render options and the document.
 */
using Aspose.Words.Drawing;

internal interface IRenderEnvironment
{
	IErrorSink GetErrorSink();

	IFontMetricsProvider GetFontMetrics();

	IRowProvider GetRowProvider();

	ILayoutEnvironment GetLayoutEnvironment();

	RenderOptions GetOptions();

	Aspose.Words.DocumentBase GetDocument();
}
