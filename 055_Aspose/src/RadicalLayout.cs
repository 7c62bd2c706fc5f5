/*
 * Lays out a radical as three boxes in order: the degree, a drawn sign and the argument. AddChild
 * routes Degree and Argument parts and throws for any other kind. Arrange sizes all three boxes
 * and builds the sign to fit the argument. It then adjusts a non-empty degree before the base
 * arrangement.
 */
using System;
using System.Drawing;
using Aspose.Words.Math;

internal sealed class RadicalLayout : LayoutBox
{
	private LayoutBox degree;

	private LayoutBox argument;

	private LayoutBox radicalSign;

	internal RadicalLayout(OfficeMath officeMath)
		: base(officeMath)
	{
		degree = new LayoutBox(officeMath);
		argument = new LayoutBox(officeMath, false);
		radicalSign = new LayoutBox(officeMath);
		base.AddChild(degree);
		base.AddChild(radicalSign);
		base.AddChild(argument);
	}

	internal override void AddChild(LayoutBox child)
	{
		switch (child.method_17().method_48().vmethod_17())
		{
		case ElementKind.Degree:
			degree.AddChild(child);
			break;
		case ElementKind.Argument:
			argument.AddChild(child);
			break;
		default:
			throw new ArgumentException("Cannot add child of this type to the Radical element. Only Argument and Degree parts are allowed.");
		}
	}

	internal override void Arrange()
	{
		degree.method_0();
		// The argument needs method_0 before BuildRadicalSign, which reads its rectangle for the
		// sign's height and the overbar's length.
		argument.method_0();
		radicalSign.method_0();
		BuildRadicalSign();
		if (degree.rectangleF_0.Width > 0f)
		{
			RectangleF bounds = degree.rectangleF_0;
			// The degree loses half a method_110() of width and has its height passed to
			// method_10, then method_4(0.5, 0.5) is called.
			float width = bounds.Width - method_16().method_110() / 2f;
			degree.rectangleF_0 = new RectangleF(bounds.X, bounds.Y, width, bounds.Height);
			degree.method_10(degree.rectangleF_0.Height);
			degree.method_4(0.5f, 0.5f);
		}
		argument.method_10(argument.rectangleF_0.Height / 2f);
		base.Arrange();
	}

	private void BuildRadicalSign()
	{
		FontMetrics metrics = method_19().imethod_3(method_22(), method_16().method_110(), System.Drawing.FontStyle.Regular);
		char radical = '√';
		SizeF signSize = metrics.method_17(radical.ToString());
		float thickness = method_16().method_110() / 30f;
		// The sign is 1.1 times the argument height and as wide as the measured √ glyph. Its
		// strokes run from the overbar's far end, down to 0.6 of the glyph width, up to a hook at
		// 0.2 and out to x = 0. A glyph 10 wide over an argument 40 by 20 gives a height of 22 and
		// an overbar from x 50 to 10.
		float height = argument.rectangleF_0.Height * 1.1f;
		PointF overbarEnd = new PointF(argument.rectangleF_0.Width + signSize.Width, 0f);
		PointF top = new PointF(signSize.Width, 0f);
		PointF bottom = new PointF(signSize.Width * 0.6f, height);
		PointF hook = new PointF(signSize.Width * 0.2f, height - metrics.method_11() / 2f);
		PointF tickStart = new PointF(0f, height - metrics.method_11() * 0.8f / 2f);
		ChartPathShape outline = new ChartPathShape();
		outline.method_14(new StrokeStyle(new SolidPaint(method_21()), thickness));
		LineSegment overbar = LineSegment.smethod_2(overbarEnd, top);
		LineSegment longStroke = LineSegment.smethod_2(top, bottom);
		LineSegment shortStroke = LineSegment.smethod_2(bottom, hook);
		LineSegment tick = LineSegment.smethod_2(hook, tickStart);
		outline.method_5(overbar);
		outline.method_5(longStroke);
		outline.method_5(shortStroke);
		outline.method_5(tick);
		ChartPathShape boldStroke = new ChartPathShape();
		boldStroke.method_14(new StrokeStyle(new SolidPaint(method_21()), thickness * 2f));
		// A second shape with twice the line thickness holds shortStroke.method_23().
		boldStroke.method_5(shortStroke.method_23());
		radicalSign.method_14().method_5(outline);
		radicalSign.method_14().method_5(boldStroke);
		radicalSign.rectangleF_0 = new RectangleF(radicalSign.rectangleF_0.X, radicalSign.rectangleF_0.Y, signSize.Width, height);
	}

	internal override bool IsStretchable()
	{
		return false;
	}
}
