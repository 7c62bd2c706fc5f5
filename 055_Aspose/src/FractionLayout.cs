/*
 * Lays out a fraction from two holder boxes that AddChild fills with numerator and denominator
 * parts. Layout picks a builder by the fraction's type: a stacked pair with or without a bar, a
 * skewed pair in a two-by-two matrix, or a linear pair side by side. Each builder attaches its
 * container through base.AddChild and runs base.Layout. It then passes a value to method_10 and
 * draws any rule with DrawLine, whose width is the method_110() value divided by 20.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Aspose.Words;
using Aspose.Words.Math;

internal sealed class FractionLayout : LayoutBox
{
	private LayoutBox numerator;

	private LayoutBox denominator;

	internal FractionLayout(OfficeMath officeMath) : base(officeMath)
	{
		numerator = new LayoutBox(officeMath, false);
		denominator = new LayoutBox(officeMath, false);
	}

	internal override void AddChild(LayoutBox child)
	{
		// Routes each child by its element kind; any kind other than a numerator or denominator
		// part throws ArgumentException.
		switch (child.method_17().method_48().vmethod_17())
		{
		case ElementKind.Denominator:
			denominator.AddChild(child);
			break;
		case ElementKind.Numerator:
			numerator.AddChild(child);
			break;
		default:
			throw new ArgumentException("Fraction element can have only numerator and denominator parts.");
		}
	}

	protected override void Layout()
	{
		switch (GetFraction().method_44())
		{
		case FractionType.Bar:
		// Bar and every unlisted type, including Undefined, build the stacked form with a bar.
		default:
			BuildStacked(true);
			break;
		case FractionType.Linear:
			BuildLinear();
			break;
		case FractionType.NoBar:
			BuildStacked(false);
			break;
		case FractionType.Skewed:
			BuildSkewed();
			break;
		}
		method_1();
	}

	private void BuildStacked(bool drawBar)
	{
		LayoutStack stack = new LayoutStack(method_17());
		base.AddChild(stack);
		stack.AddChild(numerator);
		stack.AddChild(denominator);
		base.Layout();
		// The numerator height plus half the stack's row gap goes to method_10. The bar is drawn
		// one line thickness below method_9() across the full width, which is why base.Layout must
		// run first.
		method_10(numerator.rectangleF_0.Height + stack.GetRowGap() / 2f);
		if (drawBar)
		{
			DrawLine(0f, method_9() + GetLineThickness(), rectangleF_0.Width, method_9() + GetLineThickness());
		}
		if (ShouldShrink())
		{
			method_4(0.75f, 0.75f);
		}
	}

	private bool ShouldShrink()
	{
		// Returns true only when method_17().method_45() is true and method_5 accepts these four
		// part kinds; otherwise no method_4 call is made.
		if (method_17().method_45())
		{
			return method_5(new ElementKind[4]
			{
				ElementKind.Numerator,
				ElementKind.Denominator,
				ElementKind.SubscriptPart,
				ElementKind.SuperscriptPart
			});
		}
		return false;
	}

	private void BuildSkewed()
	{
		float gap = method_16().method_110() / 2f;
		MatrixLayout matrix = new MatrixLayout(method_17(), 2);
		matrix.SetColumnGap(gap);
		base.AddChild(matrix);
		MatrixColumn upperRow = new MatrixColumn(matrix, method_17());
		matrix.AddChild(upperRow);
		MatrixColumn lowerRow = new MatrixColumn(matrix, method_17());
		matrix.AddChild(lowerRow);
		upperRow.AddChild(numerator);
		upperRow.AddChild(new LayoutBox(method_17()));
		lowerRow.AddChild(new LayoutBox(method_17()));
		lowerRow.AddChild(denominator);
		base.Layout();
		method_10(numerator.rectangleF_0.Height);
		// The rule is the line y = offset - 8/3·x, and offset is chosen so the line passes through
		// the middle of the column gap at height method_9(). For a numerator 10 wide and a gap of
		// 4, that point is x = 12. The line runs from two thirds down the denominator up to one
		// third of the numerator height.
		float offset = method_9() - (numerator.rectangleF_0.Width + gap / 2f) * -2.6666667f;
		float startY = numerator.rectangleF_0.Height + denominator.rectangleF_0.Height * 2f / 3f;
		float endY = numerator.rectangleF_0.Height / 3f;
		float startX = (startY - offset) / -2.6666667f;
		float endX = (endY - offset) / -2.6666667f;
		DrawLine(startX, startY, endX, endY);
	}

	private void BuildLinear()
	{
		numerator.method_0();
		denominator.method_0();
		float numeratorBaseline = numerator.method_9();
		float denominatorDescent = denominator.rectangleF_0.Height - denominator.method_9();
		// Pads whichever is smaller, the numerator's method_9 value or the denominator's height
		// below its method_9, so the two match. When the numerator grows, its method_9 value is
		// raised by the same amount.
		if (numeratorBaseline > denominatorDescent)
		{
			denominator.rectangleF_0 = new RectangleF(0f, 0f, denominator.rectangleF_0.Width, denominator.rectangleF_0.Height + (numeratorBaseline - denominatorDescent));
		}
		else if (numeratorBaseline < denominatorDescent)
		{
			numerator.rectangleF_0 = new RectangleF(0f, 0f, numerator.rectangleF_0.Width, numerator.rectangleF_0.Height + (denominatorDescent - numeratorBaseline));
			numerator.method_10(numerator.method_9() + (denominatorDescent - numeratorBaseline));
		}
		float startY = (numerator.method_9() + (denominator.rectangleF_0.Height - denominator.method_9())) * 5f / 6f;
		float endY = (numerator.method_9() + (denominator.rectangleF_0.Height - denominator.method_9())) * 1f / 6f;
		float numeratorWidth = numerator.rectangleF_0.Width;
		// Solving the -8/3 slope gives endX = numeratorWidth + (startY - endY) * 3/8. With a
		// combined height of 12, startY is 10, endY is 2 and the column gap is 3, so the slash
		// exactly spans the gap.
		float endX = (endY - (startY - numerator.rectangleF_0.Width * -2.6666667f)) / -2.6666667f;
		MatrixLayout matrix = new MatrixLayout(method_17(), 2);
		matrix.SetColumnGap(endX - numeratorWidth);
		base.AddChild(matrix);
		MatrixColumn row = new MatrixColumn(matrix, method_17());
		matrix.AddChild(row);
		row.AddChild(numerator);
		row.AddChild(denominator);
		base.Layout();
		method_10(numerator.method_9());
		DrawLine(numeratorWidth, startY, endX, endY);
	}

	private void DrawLine(float x1, float y1, float x2, float y2)
	{
		ChartPathShape shape = new ChartPathShape();
		shape.method_14(new StrokeStyle(new SolidPaint(method_21()), GetLineThickness()));
		shape.method_5(LineSegment.smethod_2(new PointF(x1, y1), new PointF(x2, y2)));
		method_14().method_5(shape);
	}

	internal override bool IsStretchable()
	{
		return false;
	}

	private FractionElement GetFraction()
	{
		return (FractionElement)(object)method_17().method_48();
	}

	private float GetLineThickness()
	{
		return method_16().method_110() / 20f;
	}
}
