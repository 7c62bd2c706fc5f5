/*
 * Holds PostScript save settings and turns them into render settings for one document.
 * CreateRenderSettings builds a PsRenderSettings from the document's font source, then replaces
 * its resource source with one from the metafile rendering options and copies the JPEG quality.
 */
using System;

namespace Aspose.Words.Saving
{
	public class PsSaveOptions : FixedPageSaveOptions
	{
		public PsSaveOptions()
		{
		}

		internal PsRenderSettings CreateRenderSettings(Document document)
		{
			PsRenderSettings settings = new PsRenderSettings(document.vmethod_13());
			// The resource source made in the PsRenderSettings constructor is overwritten here, so
			// only this one is used.
			settings.SetResourceSource(base.MetafileRenderingOptions.method_0(document));
			// SetJpegQuality throws ArgumentException for values outside 0–100, so an out-of-range
			// JpegQuality fails here rather than when it is assigned.
			settings.SetJpegQuality(base.JpegQuality);
			return settings;
		}

		public override SaveFormat SaveFormat
		{
			get { return Aspose.Words.SaveFormat.Ps; }
			// Setting Ps does nothing, because the getter always returns Ps; any other value
			// throws.
			set
			{
				if (value != Aspose.Words.SaveFormat.Ps)
				{
					throw new ArgumentException("An invalid SaveFormat for this options type was chosen.");
				}
			}
		}

		public bool UseBookFoldPrintingSettings
		{
			get
			{
				return this.useBookFoldPrintingSettings;
			}
			set
			{
				this.useBookFoldPrintingSettings = value;
			}
		}

		private bool useBookFoldPrintingSettings;
	}
}
