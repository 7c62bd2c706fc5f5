/*
 * Base for metafile renderers. Create picks a subclass from the metafile kind, and Render tries
 * the subclass's vector path first. It falls back to bitmap playback when vector output is off, or
 * when the context is enabled and the request allows fallback. RenderScaled then adds a transform
 * that maps the metafile bounds onto a target size, and the reader passed in stays the source for
 * bounds and bitmap playback.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal abstract class MetafileRenderer
{
	protected readonly FontSourceAdapter renderContext;
	private readonly ReaderContext metafile;
	[AbstractMarker(true)]
	protected abstract ChartShapeGroup RenderNative(RenderRequest request);
	protected MetafileRenderer(ReaderContext reader, FontSourceAdapter context)
	{
		renderContext = context;
		metafile = reader;
	}
	public static MetafileRenderer CreateFromBytes(byte[] data, FontSourceAdapter context)
	{
		return MetafileRenderer.Create(new ReaderContext(data), context);
	}
	public static MetafileRenderer Create(ReaderContext reader, FontSourceAdapter context)
	{
		// Emf and EmfOnly share one renderer; unknown kinds throw InvalidOperationException.
		switch (reader.GetKind())
		{
		case MetafileKind.Emf:
		case MetafileKind.EmfOnly:
			return new EmfRenderer(reader, context);
		case MetafileKind.Wmf:
			return new WmfRenderer(reader, context);
		case MetafileKind.EmfPlus:
			return new EmfPlusRenderer(reader, context);
		case MetafileKind.EmfPlusDual:
			return new DualRenderer(reader, context);
		default:
			throw new InvalidOperationException("Unknown metafile type.");
		}
	}
	[AbstractMarker(true)]
	public ChartShapeGroup RenderScaled(SizeF size, RenderRequest request)
	{
		ChartShapeGroup value = Render(request);
		if (value == null)
		{
			return null;
		}
		ApplySizeMapping(value, size);
		return value;
	}
	private void ApplySizeMapping(ChartShapeGroup group, SizeF size)
	{
		// Creates an empty transform when none exists so that the size mapping can be appended
		// after anything already set.
		if (group.GetTransform() == null)
		{
			group.SetTransform(new ClipRegion());
		}
		ClipRegion visualCanvas = ClipRegion.CreateMapping(metafile.GetBounds(), new RectangleF(PointF.Empty, size));
		group.GetTransform().Multiply(visualCanvas, MatrixOrder.Append);
	}
	public virtual ChartShapeGroup Render(RenderRequest request)
	{
		if (request.GetRenderVector())
		{
			ChartShapeGroup result = RenderNative(request);
			// When fallback applies, the vector result already produced is discarded after a
			// warning is logged, and bitmap playback runs instead.
			if (renderContext.GetEnabled() && request.GetFallbackEnabled())
			{
				LogBitmapFallback();
			}
			else
			{
				return result;
			}
		}
		return RenderBitmap(request);
	}
	private ChartShapeGroup RenderBitmap(RenderRequest request)
	{
		// Bitmap playback always passes false for the fallback flag.
		BitmapRenderer renderer = new BitmapRenderer(metafile, renderContext);
		return renderer.Play(false, request.GetResolution());
	}
	private void LogBitmapFallback()
	{
		renderContext.GetLogger().Log(MessageSeverity.Warning, MessageCategory.Rendering, "Metafile cannot be correctly rendered as vector graphics. Fallback to bitmap rendering will be performed.");
	}
	public ReaderContext GetMetafile()
	{
		return metafile;
	}
}
