/*
 * Writes a rendered document as SWF. Initialize builds the writer from the output stream, the
 * layout info and settings from the SwfSaveOptions. WriteDocument passes the canvas on, and
 * Complete finishes the writer and reports the Flash MIME type.
 */
using Aspose.Words.Saving;
internal sealed class SwfSaveHandler : SaveFormatHandlerBase
{
	private Class4815 swfWriter;
	private SaveContext saveContext;
	protected override void Initialize(SaveContext context, Class2154 layoutInfo)
	{
		this.saveContext = context;
		SwfSaveOptions swfSaveOptions = (SwfSaveOptions)context.saveOptions_0;
		// The cast throws InvalidCastException unless the options are SwfSaveOptions.
		this.swfWriter = new Class4815(context.stream_0, layoutInfo, swfSaveOptions.method_7(context.document_0));
	}
	protected override void WriteDocument(CanvasSurface canvas)
	{
		this.swfWriter.method_0(canvas);
	}
	protected override SaveOutputParameters Complete()
	{
		this.swfWriter.method_2();
		return new SaveOutputParameters("application/x-shockwave-flash");
	}
}
