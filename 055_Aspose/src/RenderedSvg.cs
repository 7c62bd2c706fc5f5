/*
 * Holds an SVG's drawn shape group, its size in points and its visibility, and renders the group
 * to a stream through ImageRenderService.
 */
using System.IO;
using System.Drawing;
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Saving;

internal sealed class RenderedSvg
{
	/// <summary>
	/// Static, so enabling the fallback affects every instance in the process until it is disabled
	/// again.
	/// </summary>
	private static bool emfToPngFallback;

	private readonly SizeF size;

	private readonly DrawingSource shape;

	private readonly bool isVisible;

	internal RenderedSvg(DrawingSource shape, SizeF size, bool isVisible)
	{
		this.shape = shape;
		this.size = size;
		this.isVisible = isVisible;
	}

	internal void Save(Stream stream, ImageFormat format)
	{
		// With the fallback on, an EMF request is written as PNG instead; other formats are
		// unaffected.
		if (emfToPngFallback && format == ImageFormat.Emf)
		{
			format = ImageFormat.Png;
		}
		ImageSaveOptions imageSaveOptions = new ImageSaveOptions(FileFormatUtil.smethod_2(format));
		ImageRenderService.smethod_0(shape, size, stream, imageSaveOptions, null, null);
	}

	internal SizeF GetSize()
	{
		return size;
	}

	internal DrawingSource GetShape()
	{
		return shape;
	}

	internal bool IsVisible()
	{
		return isVisible;
	}

	public static void EnableEmfToPngFallback()
	{
		emfToPngFallback = true;
	}

	public static void DisableEmfToPngFallback()
	{
		emfToPngFallback = false;
	}
}
