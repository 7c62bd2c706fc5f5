/*
 * Writes a rendered document as PostScript. Initialize builds render settings from the
 * PsSaveOptions and attaches the document's warning callback. The writer then takes the output
 * stream, layout info and settings. WriteDocument passes the canvas to Accept, and Complete calls
 * the writer's WriteDocument.
 */
using Aspose.Words.Saving;
internal sealed class PsSaveHandler : SaveFormatHandlerBase
{
	private PostScriptWriter postScriptWriter;
	protected override void Initialize(SaveContext context, Class2154 layoutInfo)
	{
		PsRenderSettings settings = ((PsSaveOptions)context.saveOptions_0).CreateRenderSettings(context.document_0);
		// The callback is attached before the writer is built, so the writer gets complete
		// settings.
		settings.method_0(new Class4080(context.document_0.WarningCallback));
		this.postScriptWriter = new PostScriptWriter(context.stream_0, layoutInfo, settings);
	}
	protected override void WriteDocument(CanvasSurface canvas)
	{
		this.postScriptWriter.Accept(canvas);
	}
	protected override SaveOutputParameters Complete()
	{
		this.postScriptWriter.WriteDocument();
		return new SaveOutputParameters("application/postscript");
	}
}
