/*
 * Translates a GDI+ LineCap into a cap kind plus an end shape on a StrokeStyle, for either the
 * start or the end of the stroke. Anchor caps become a flat cap with an end shape, plain caps keep
 * themselves with no shape, and every branch sets the cap scale to Medium.
 */
using System;
using System.Drawing.Drawing2D;

internal sealed class LineCapStyler
{
	public LineCapStyler()
	{
	}
	/// <summary>
	/// SquareAnchor and DiamondAnchor both give a diamond shape, RoundAnchor an oval, ArrowAnchor
	/// an arrow and Custom a custom shape, all on a flat cap. Triangle becomes a Round cap, and any
	/// value not listed throws ArgumentOutOfRangeException.
	/// </summary>
	internal static void ApplyLineCap(StrokeStyle stroke, LineCap lineCap, bool isStart)
	{
		switch (lineCap)
		{
		case LineCap.Flat:
		case LineCap.NoAnchor:
			ApplyCap(stroke, lineCap, LineEndShape.None, CapScale.Medium, isStart);
			return;
		case LineCap.SquareAnchor:
			ApplyCap(stroke, LineCap.Flat, LineEndShape.Diamond, CapScale.Medium, isStart);
			return;
		case LineCap.RoundAnchor:
			ApplyCap(stroke, LineCap.Flat, LineEndShape.Oval, CapScale.Medium, isStart);
			return;
		case LineCap.DiamondAnchor:
			ApplyCap(stroke, LineCap.Flat, LineEndShape.Diamond, CapScale.Medium, isStart);
			return;
		case LineCap.ArrowAnchor:
			ApplyCap(stroke, LineCap.Flat, LineEndShape.Arrow, CapScale.Medium, isStart);
			return;
		case LineCap.Square:
		case LineCap.Round:
			ApplyCap(stroke, lineCap, LineEndShape.None, CapScale.Medium, isStart);
			return;
		case LineCap.Triangle:
			ApplyCap(stroke, LineCap.Round, LineEndShape.None, CapScale.Medium, isStart);
			return;
		case LineCap.Custom:
			ApplyCap(stroke, LineCap.Flat, LineEndShape.Custom, CapScale.Medium, isStart);
			return;
		case LineCap.AnchorMask:
			ApplyCap(stroke, lineCap, LineEndShape.None, CapScale.Medium, isStart);
			return;
		}
		throw new ArgumentOutOfRangeException("lineCap");
	}
	private static void ApplyCap(StrokeStyle stroke, LineCap lineCap, LineEndShape shape, CapScale scale, bool isStart)
	{
		PenAttributeSet attributes = stroke.GetAttributeSet();
		if (isStart)
		{
			stroke.SetStartCap(lineCap);
			attributes.GetStartCapInfo().SetShape(shape);
		}
		else
		{
			stroke.SetEndCap(lineCap);
			attributes.GetEndCapInfo().SetShape(shape);
		}
		// The scale is set on the attribute set rather than on the per-end cap info, so it is
		// shared by start and end.
		attributes.SetCapScale(scale);
	}
}
