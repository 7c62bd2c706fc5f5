/*
 * Writes a rendered document as fixed-layout XAML. Initialize builds settings from the
 * XamlFixedSaveOptions and opens a writer on the output stream. WriteDocument passes the canvas
 * on, and Complete finishes the writer and reports application/xml.
 */
using Aspose.Words.Saving;
internal sealed class XamlFixedSaveHandler : SaveFormatHandlerBase
{
	private Class4816 xamlWriter;
	protected override void Initialize(SaveContext context, Class2154 layoutInfo)
	{
		XamlFixedSaveOptions xamlFixedSaveOptions = (XamlFixedSaveOptions)context.saveOptions_0;
		Class2923 settings = xamlFixedSaveOptions.method_7(context.document_0);
		this.method_3(settings, context.string_0);
		this.xamlWriter = new Class4816(context.stream_0, settings);
	}
	protected override void WriteDocument(CanvasSurface canvas)
	{
		this.xamlWriter.method_0(canvas);
	}
	protected override SaveOutputParameters Complete()
	{
		this.xamlWriter.method_1();
		return new SaveOutputParameters("application/xml");
	}
}
