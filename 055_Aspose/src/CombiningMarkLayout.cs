/*
 * Lays out one combining mark character as a path shape. The constructor classifies the mark once
 * into a MarkPosition. Render builds the shape and then stretches it to the SetScale value,
 * stretches it to half that value, scales it, or leaves it as it is. It then applies an offset
 * built from the negated bounds origin and stores only the width and height in rectangleF_0.
 * Render reads scale, so SetScale is expected to have been called before it.
 */
using System.Drawing;

internal sealed class CombiningMarkLayout : CharacterRun
{
	private float scale;

	private readonly char mark;

	private readonly MarkPosition position;

	internal CombiningMarkLayout(Aspose.Words.DocumentBase document, char markChar, RunProperties properties) : base(document, markChar.ToString(), properties)
	{
		this.mark = markChar;
		this.position = CombiningMarkLayout.GetMarkPosition(this.mark);
	}

	protected override void Render()
	{
		ChartPathShape shape = this.method_34();
		this.method_14().method_5(shape);
		switch (this.position)
		{
		case MarkPosition.FullWidth:
			this.StretchToWidth(this.scale, shape);
			break;
		case MarkPosition.HalfWidth:
			// Half-width marks use half the set scale as their target, so a scale of 12 gives 6.
			this.StretchToWidth(this.scale / 2f, shape);
			break;
		case MarkPosition.Scaled:
			ShapeScaler.smethod_0(shape, this.scale);
			break;
		case MarkPosition.None:
			break;
		}
		BoundsCalculator obj = new BoundsCalculator();
		RectangleF bounds = obj.method_2(shape);
		ClipRegion transform = new ClipRegion();
		// The transform is built from the negated top-left of the bounds, so bounds at (3, -12)
		// give arguments (-3, 12).
		transform.method_13(-bounds.X, -bounds.Y);
		shape.method_22(transform);
		this.rectangleF_0 = new RectangleF(0f, 0f, bounds.Width, bounds.Height);
	}

	private void StretchToWidth(float width, ChartPathShape shape)
	{
		BoundsCalculator obj = new BoundsCalculator();
		RectangleF bounds = obj.method_2(shape);
		// This step only widens a shape. A shape that is already at least as wide as the target is
		// returned unchanged.
		if (bounds.Width >= width)
		{
			return;
		}
		// For example, a width of 4 and a target of 10 give 2.5, which is passed with 1 so the
		// height factor stays unchanged.
		float num = width / bounds.Width;
		ClipRegion transform = new ClipRegion();
		transform.method_11(num, 1f);
		shape.method_22(transform);
	}

	internal void SetScale(float value)
	{
		this.scale = value;
	}

	/// <summary>
	/// Only the listed characters map to None, HalfWidth or Scaled, and every other character
	/// defaults to FullWidth.
	/// </summary>
	private static MarkPosition GetMarkPosition(char markChar)
	{
		switch (markChar)
		{
		case '\u0300':
		case '\u0301':
		case '\u0307':
		case '\u0308':
		case '\u20db':
		case '\u20dc':
			return MarkPosition.None;
		case '\u0302':
		case '\u0303':
		case '\u0306':
		case '\u030c':
			return MarkPosition.HalfWidth;
		case '\u20d0':
		case '\u20d1':
		case '\u20d6':
		case '\u20d7':
		case '\u20e1':
			return MarkPosition.Scaled;
		default:
			return MarkPosition.FullWidth;
		}
	}
}
