/*
 * Writes a rendered document as XPS. Unlike the writer in the other handlers, this writer is built
 * without the output stream, from the layout info and settings from the XpsSaveOptions. The
 * context is kept so that Complete can copy the finished result to the context's stream.
 */
using Aspose.Words.Saving;
internal sealed class XpsSaveHandler : SaveFormatHandlerBase
{
	private Class4841 xpsWriter;
	private SaveContext saveContext;
	protected override void Initialize(SaveContext context, Class2154 layoutInfo)
	{
		// Complete reads the stream from this stored context, so Initialize must run first.
		this.saveContext = context;
		this.xpsWriter = XpsSaveHandler.CreateWriter(context, layoutInfo);
	}
	protected override void WriteDocument(CanvasSurface canvas)
	{
		this.xpsWriter.method_0(canvas);
	}
	protected override SaveOutputParameters Complete()
	{
		this.xpsWriter.method_1();
		// Only this line sends output to the stream, and it must follow the writer's finishing
		// call above.
		this.xpsWriter.method_2().vmethod_0(this.saveContext.stream_0);
		return new SaveOutputParameters("application/vnd.ms-xpsdocument");
	}
	private static Class4841 CreateWriter(SaveContext context, Class2154 layoutInfo)
	{
		XpsSaveOptions xpsSaveOptions = (XpsSaveOptions)context.saveOptions_0;
		return new Class4841(layoutInfo, xpsSaveOptions.method_8(context.document_0));
	}
}
