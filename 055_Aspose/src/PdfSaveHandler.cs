/*
 * Writes a rendered document as PDF. CreateContext picks one of two render contexts from the
 * PdfSaveOptions and keeps it. Initialize builds the writer on the output stream, gives it the
 * layout info and sets a language value. WriteDocument passes the canvas on, and Complete hands
 * the writer a value taken from the kept render context before finishing with the application/pdf
 * MIME type.
 */
using Aspose.Words.Saving;
internal sealed class PdfSaveHandler : SaveFormatHandlerBase
{
	private Class4829 pdfWriter;
	private Interface203 renderContext;
	protected override Class320 CreateContext(SaveContext context)
	{
		// The choice is kept in a field because Complete reads from it, so CreateContext must run
		// before Complete.
		this.renderContext = (this.UsesAlternateContext(context) ? new Class3982() : new Class4380());
		return new Class320(this.renderContext);
	}
	private bool UsesAlternateContext(SaveContext context)
	{
		return ((PdfSaveOptions)context.saveOptions_0).method_7();
	}
	protected override void Initialize(SaveContext context, Class2154 layoutInfo)
	{
		PdfSaveOptions pdfSaveOptions = (PdfSaveOptions)context.saveOptions_0;
		Class2922 settings = pdfSaveOptions.method_8(context.document_0);
		this.pdfWriter = new Class4829(context.stream_0, settings);
		this.pdfWriter.method_2().method_12(layoutInfo);
		// A value built from the document's styles is stored on the writer. If the check below
		// rejects it, "en-US" replaces it.
		this.pdfWriter.method_2().method_18(Class4174.smethod_1(context.document_0.Styles.method_1().method_160(), true));
		if (!CharacterClassifier.smethod_3(this.pdfWriter.method_2().method_17()))
		{
			this.pdfWriter.method_2().method_18("en-US");
		}
	}
	/// <summary>
	/// True for every CustomPropertiesExport value other than None.
	/// </summary>
	protected override bool HasCustomProperties(SaveOptions saveOptions)
	{
		return ((PdfSaveOptions)saveOptions).CustomPropertiesExport != PdfCustomPropertiesExport.None;
	}
	protected override void WriteDocument(CanvasSurface canvas)
	{
		this.pdfWriter.method_0(canvas);
	}
	protected override SaveOutputParameters Complete()
	{
		// This must run before the writer is finished on the next line.
		this.pdfWriter.method_2().method_20(this.renderContext.imethod_18());
		this.pdfWriter.method_1();
		return new SaveOutputParameters("application/pdf");
	}
}
