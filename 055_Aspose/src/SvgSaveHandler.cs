/*
 * Writes a rendered document as SVG. It takes either SvgSaveOptions or ImageSaveOptions.
 * Initialize builds settings, adds a layout value and opens a writer on the output stream.
 * WriteDocument passes the canvas on, and Complete finishes the writer and reports image/svg+xml.
 */
using System;
using Aspose.Words.Saving;
internal sealed class SvgSaveHandler : SaveFormatHandlerBase
{
	private Class4853 svgWriter;
	protected override void Initialize(SaveContext context, Class2154 layoutInfo)
	{
		Class2928 settings = SvgSaveHandler.CreateSettings(context);
		settings.method_10(layoutInfo.method_0());
		this.method_3(settings, context.string_0);
		this.svgWriter = new Class4853(context.stream_0, settings);
		this.svgWriter.method_0();
	}
	/// <summary>
	/// Both type tests run in turn. If the options match both types, the ImageSaveOptions branch
	/// runs last and its settings are kept. Null options, any other type, or a null result from
	/// either branch leads to ArgumentException.
	/// </summary>
	private static Class2928 CreateSettings(SaveContext context)
	{
		Class2928 settings = null;
		SvgSaveOptions svgSaveOptions = context.saveOptions_0 as SvgSaveOptions;
		if (svgSaveOptions != null)
		{
			settings = svgSaveOptions.method_7(context.document_0);
		}
		ImageSaveOptions imageSaveOptions = context.saveOptions_0 as ImageSaveOptions;
		if (imageSaveOptions != null)
		{
			// This branch takes a value from the document and its warning callback, not the
			// document itself.
			settings = imageSaveOptions.method_7(context.document_0.vmethod_13(), context.document_0.WarningCallback);
		}
		if (settings == null)
		{
			throw new ArgumentException("Unexpected type of SaveOptions.");
		}
		return settings;
	}
	protected override void WriteDocument(CanvasSurface canvas)
	{
		this.svgWriter.vmethod_23(canvas);
	}
	protected override SaveOutputParameters Complete()
	{
		this.svgWriter.method_1();
		return new SaveOutputParameters("image/svg+xml");
	}
}
