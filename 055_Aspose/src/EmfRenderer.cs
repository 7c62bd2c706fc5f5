/*
 * Renders an EMF metafile, optionally first re-encoding it through MetafileEncoder and rendering
 * the converted bytes with whichever renderer their kind selects. When that conversion yields
 * data, the result is mapped from the converted metafile's bounds back onto the original bounds;
 * otherwise the base vector-or-bitmap path runs.
 */
using System;
using System.Drawing.Drawing2D;

internal sealed class EmfRenderer : MetafileRenderer
{
	public EmfRenderer(ReaderContext reader, FontSourceAdapter context) : base(reader, context)
	{
	}
	public override ChartShapeGroup Render(RenderRequest request)
	{
		if (request.GetConvertMetafile())
		{
			byte[] array = MetafileEncoder.Convert(GetMetafile());
			if (array != null)
			{
				MetafileRenderer converted = MetafileRenderer.CreateFromBytes(array, renderContext);
				ChartShapeGroup result = converted.Render(request);
				ApplyBoundsMapping(result, converted.GetMetafile());
				return result;
			}
		}
		return base.Render(request);
	}
	/// <summary>
	/// Appends the bounds mapping after any transform the group already has, creating an empty
	/// transform first so that Multiply has a target.
	/// </summary>
	private void ApplyBoundsMapping(ChartShapeGroup group, ReaderContext source)
	{
		if (group.GetTransform() == null)
		{
			group.SetTransform(new ClipRegion());
		}
		ClipRegion visualCanvas = ClipRegion.CreateMapping(source.GetBounds(), GetMetafile().GetBounds());
		group.GetTransform().Multiply(visualCanvas, MatrixOrder.Append);
	}
	protected override ChartShapeGroup RenderNative(RenderRequest request)
	{
		RecordReaderBase reader = new RecordReaderBase(GetMetafile(), renderContext);
		return reader.Play(request.GetFallbackEnabled(), request.GetResolution());
	}
}
