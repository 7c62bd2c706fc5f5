/*
 * Wraps a name, layout options, a brush and font metrics so that one object can answer several
 * layout interfaces at once. Each list-returning member yields a one-element list holding this
 * instance, and each provider getter returns this, so callers walking items, alignment, cursor or
 * geometry all land back on the same object. Horizontal alignment comes from the end curve and
 * timeline easing from the start curve. Delay and speed multiply option values by the metrics'
 * unit scale, and measuring goes to a ScaledValueProvider built once from the overshoot value.
 */
using System.Collections;

internal sealed class DataPointAdapter : IItemsProvider, IAlignmentProvider, ISourceProvider, IItemSource, IAnimationTimeline, IGeometryProvider, INamedNode
{
	private readonly string name;
	private readonly LayoutOptions2 options;
	private readonly BrushBase brush;
	private readonly FontMetrics metrics;
	/// <summary>
	/// Built once in the constructor from options.GetOvershoot() and returned by GetMetrics, so
	/// every measurement through this adapter uses that same scale.
	/// </summary>
	private readonly ScaledValueProvider measureCalculator;
	public DataPointAdapter(string name, LayoutOptions2 options, BrushBase brush, FontMetrics metrics)
	{
		this.name = name;
		this.options = options;
		this.brush = brush;
		this.metrics = metrics;
		measureCalculator = new ScaledValueProvider(options.GetOvershoot());
	}
	ArrayList IItemsProvider.GetItems()
	{
		ArrayList arrayList = new ArrayList(1);
		arrayList.Add(this);
		return arrayList;
	}
	IAlignmentProvider IItemsProvider.GetAlignmentProvider()
	{
		return this;
	}
	Alignment2 IAlignmentProvider.GetAlignment()
	{
		return ToAlignment2(options.GetEndCurve());
	}
	/// <summary>
	/// Start and End swap when HasFlagBit1 is set: Start gives Left normally but Right with the
	/// flag, and End gives Right normally but Left. Middle is always Center, and any other curve
	/// falls back to Left.
	/// </summary>
	private Alignment2 ToAlignment2(EaseCurve curve)
	{
		switch (curve)
		{
		default:
			return Alignment2.Left;
		case EaseCurve.Start:
			if (!options.HasFlagBit1())
			{
				return Alignment2.Left;
			}
			return Alignment2.Right;
		case EaseCurve.Middle:
			return Alignment2.Center;
		case EaseCurve.End:
			if (!options.HasFlagBit1())
			{
				return Alignment2.Right;
			}
			return Alignment2.Left;
		}
	}
	ArrayList IItemSource.GetItems()
	{
		ArrayList arrayList = new ArrayList(1);
		arrayList.Add(this);
		return arrayList;
	}
	IAnimationTimeline IItemSource.GetCursor()
	{
		return this;
	}
	Alignment IAnimationTimeline.GetEasing()
	{
		return ToAlignment(options.GetStartCurve());
	}
	/// <summary>
	/// Unlike ToAlignment2, this mapping ignores the options flag: Start and any unlisted curve
	/// give Left, Middle gives Center and End gives Right.
	/// </summary>
	private static Alignment ToAlignment(EaseCurve curve)
	{
		switch (curve)
		{
		default:
			return Alignment.Left;
		case EaseCurve.Start:
			return Alignment.Left;
		case EaseCurve.Middle:
			return Alignment.Center;
		case EaseCurve.End:
			return Alignment.Right;
		}
	}
	double IAnimationTimeline.GetDuration()
	{
		return 0.0;
	}
	/// <summary>
	/// Example: acceleration 2 with unit scale 0.5 gives a delay of 1.0. GetSpeed below uses the
	/// same product with deceleration.
	/// </summary>
	double IAnimationTimeline.GetDelay()
	{
		return options.GetAcceleration() * metrics.GetUnitScale();
	}
	double IAnimationTimeline.GetSpeed()
	{
		return options.GetDeceleration() * metrics.GetUnitScale();
	}
	IEffectClock IAnimationTimeline.GetStartPoint()
	{
		return new ConstantValue(1.0);
	}
	IEffectClock IAnimationTimeline.GetEndPoint()
	{
		return new ConstantValue(0.0);
	}
	IEffectClock IAnimationTimeline.GetControlPoint()
	{
		return new ConstantValue(0.0);
	}
	IGeometryProvider ISourceProvider.GetGeometry()
	{
		return this;
	}
	string INamedNode.GetNodeName()
	{
		return name;
	}
	public DrawingSource Compute(TransformInput input)
	{
		return input;
	}
	IMeasureCalculator IGeometryProvider.GetMetrics()
	{
		return measureCalculator;
	}
	/// <summary>
	/// Only a SolidPaint brush supplies a color; any other brush, including null, yields black.
	/// </summary>
	ColorValue IGeometryProvider.GetMinBounds()
	{
		SolidPaint paint = brush as SolidPaint;
		if (paint == null)
		{
			return ColorValue.Black;
		}
		return paint.GetColor();
	}
	ColorValue IGeometryProvider.GetMaxBounds()
	{
		return ColorValue.Transparent;
	}
	FontMetrics IGeometryProvider.GetOrigin()
	{
		return metrics;
	}
}
