/*
 * Writes a rendered document as fixed-layout HTML. Initialize builds writer settings from the
 * HtmlFixedSaveOptions and two layout values and opens a writer on the output stream.
 * WriteDocument hands that writer the canvas, and Complete finishes it and reports the text/html
 * MIME type, so calls must come in that order.
 */
using Aspose.Words.Saving;
internal sealed class HtmlFixedSaveHandler : SaveFormatHandlerBase
{
	private Class4854 htmlWriter;
	protected override void Initialize(SaveContext context, Class2154 layoutInfo)
	{
		// The cast throws InvalidCastException unless the context holds HtmlFixedSaveOptions.
		HtmlFixedSaveOptions htmlFixedSaveOptions = (HtmlFixedSaveOptions)context.saveOptions_0;
		Class2927 settings = htmlFixedSaveOptions.method_7(context.document_0);
		settings.method_10(layoutInfo.method_0());
		settings.method_24(layoutInfo.method_2());
		this.method_3(settings, context.string_0);
		// WriteDocument and Complete both use this field, so they fail with NullReferenceException
		// if Initialize has not run.
		this.htmlWriter = new Class4854(context.stream_0, settings);
		this.htmlWriter.method_0();
	}
	protected override void WriteDocument(CanvasSurface canvas)
	{
		this.htmlWriter.vmethod_23(canvas);
	}
	protected override SaveOutputParameters Complete()
	{
		this.htmlWriter.method_1();
		return new SaveOutputParameters("text/html");
	}
	protected override Class320 CreateContext(SaveContext context)
	{
		return new Class320(true);
	}
}
