/*
 * Searches for the vertical position where a paragraph's line fits. LayoutLine stores the
 * paragraph and its line breaker in fields. It then has CreateLineBox build candidate boxes at
 * increasing top positions, and FindBreakIndex judges each one. The search ends when a break index
 * falls inside the box or the top reaches the limit. The static helpers work out horizontal edges
 * from container bounds and indents.
 */
using System;
using System.Drawing;

internal sealed partial class ParagraphLineLayout
{
	internal void LayoutLine(Paragraph2 target)
	{
		this.paragraph = target;
		// The breaker comes from the column when method_66 is true and from the enclosing page
		// otherwise; CreateLineBox depends on it.
		this.lineBreaker = (this.paragraph.method_66() ? ((ColumnLayout2)this.paragraph.vmethod_12()).method_59(false) : ((PageLayout)this.paragraph.vmethod_21(NodeKind.Page)).method_65(false));
		this.spacing.method_0(this.paragraph, -2147483648);
		if (!this.paragraph.method_1())
		{
			return;
		}
		this.paragraph.method_44(this.paragraph.vmethod_29());
		if (LineBreaker.smethod_3(target))
		{
			return;
		}
		// When method_66 is set, coordinates stay relative and location is empty, so CreateLineBox
		// skips its offset and shift-back steps.
		Point location = this.paragraph.method_66() ? Point.Empty : this.paragraph.vmethod_12().vmethod_40();
		Rectangle bounds = this.GetBounds(location);
		if (bounds.Width <= 0)
		{
			return;
		}
		int top = this.paragraph.vmethod_29();
		// Line height, used as the step size. It is at least 1, so the rounding division below
		// never divides by zero.
		int lineCount = Math.Max(1, this.paragraph.vmethod_33());
		LineBox2 line = this.CreateLineBox(top, lineCount, lineCount - 1, location, bounds);
		if (!ParagraphLineLayout.HasRoom(line, bounds.Width))
		{
			return;
		}
		for (;;)
		{
			if (!this.paragraph.method_2() && this.paragraph.class1170_1 != null && this.paragraph.method_51().method_69().vmethod_45() == 21513)
			{
				top = line.method_2();
			}
			int previousCount = 0;
			bool fits;
			// Retries at the same top and feeds each box's method_1 back in as previousCount. It
			// stops when that count reaches lineCount or the break index lands within 0 to
			// method_1.
			for (;;)
			{
				line = this.CreateLineBox(top, lineCount, previousCount, location, bounds);
				bool multiLine = line.method_0().method_32() > 1 || line.method_3();
				int breakIndex = this.FindBreakIndex(line, this.paragraph, multiLine);
				fits = 0 <= breakIndex && breakIndex <= line.method_1();
				if (!fits && line.method_0().method_32() > 0)
				{
					this.paragraph.method_44(top);
				}
				previousCount = line.method_1();
				if (previousCount >= lineCount || fits)
				{
					break;
				}
			}
			// Rounds the advance up to a whole number of line heights. For example, top 100,
			// lineCount 12 and method_2 125 give offset 25, steps 3 and a new top of 136.
			if (line.method_0().method_32() > 1)
			{
				int offset = line.method_2() - top;
				int steps = offset / lineCount;
				if (offset % lineCount != 0)
				{
					steps++;
				}
				top += lineCount * steps;
			}
			else
			{
				top = line.method_2();
			}
			// The limit equals the bounds height from GetBounds, so the search stops even if no
			// position fits.
			if (fits || top >= 1073741823)
			{
				return;
			}
		}
	}

	/// <summary>
	/// Shifts the origin by the container's offsets. Width is floored at zero so LayoutLine can
	/// reject the bounds, and height is set to the same limit that ends the search.
	/// </summary>
	private Rectangle GetBounds(Point location)
	{
		int x = location.X + this.paragraph.vmethod_12().vmethod_44();
		int y = location.Y + this.paragraph.vmethod_12().vmethod_45();
		int width = Math.Max(0, this.paragraph.vmethod_12().method_18());
		return new Rectangle(x, y, width, 1073741823);
	}

	/// <summary>
	/// With containerRight 500 and indent 20, a right of 500 becomes 480, 450 stays 450, and 490
	/// becomes 480.
	/// </summary>
	private static int ClampRight(Paragraph2 target, int right)
	{
		int containerRight = target.vmethod_12().vmethod_48();
		int indent = target.vmethod_52() ? MetricsHelper.smethod_16(target) : target.method_49().method_36();
		int limit = containerRight - indent;
		return (right == containerRight) ? limit : Math.Min(limit, right);
	}

	/// <summary>
	/// When method_73 holds, vmethod_27 is returned directly. Otherwise the indented start is
	/// measured from the right edge when vmethod_52 holds and from the left edge otherwise. A left
	/// at or before the container's left edge returns that start. Any other left is shifted by the
	/// first-line offset but is never placed before the start.
	/// </summary>
	private static int GetLineStart(Paragraph2 target, int left)
	{
		if (target.method_73())
		{
			return target.vmethod_27();
		}
		int indent = MetricsHelper.smethod_16(target);
		int start = target.vmethod_52() ? (target.vmethod_12().vmethod_48() - (indent + target.vmethod_31())) : (target.vmethod_12().vmethod_44() + indent);
		if (left <= target.vmethod_12().vmethod_44())
		{
			return start;
		}
		int shifted = left + ParagraphLineLayout.GetFirstLineOffset(target);
		return Math.Max(shifted, start);
	}

	/// <summary>
	/// With leftIndent 30 and firstLineIndent -10: if method_79 holds and firstLine is false, the
	/// hanging branch gives 30. If method_79 does not hold but firstLine and applyIndent do, the
	/// result is 30 plus the hanging 10, so 40.
	/// </summary>
	private static int GetFirstLineOffset(Paragraph2 target)
	{
		int leftIndent = target.method_49().method_34();
		int firstLineIndent = target.method_49().method_35();
		bool positiveFirstLine;
		bool hanging;
		bool firstLine;
		bool applyIndent;
		int hangingIndent = -firstLineIndent;
		hanging = !(positiveFirstLine = (firstLineIndent >= 0));
		firstLine = target.method_0().method_68();
		applyIndent = target.method_49().method_25().method_49();
		int offset = 0;
		if (target.method_79())
		{
			if (firstLine)
			{
				if (applyIndent)
				{
					offset = leftIndent;
				}
			}
			else if (hanging)
			{
				offset = leftIndent;
			}
			if (positiveFirstLine)
			{
				offset += firstLineIndent;
			}
		}
		else if (firstLine && applyIndent)
		{
			offset = leftIndent;
			if (hanging)
			{
				offset += hangingIndent;
			}
		}
		return offset;
	}

	/// <summary>
	/// True only when the node and the node found after it both pass CharacterRules.smethod_2, the
	/// node fails method_93, its text does not end in an en dash, em dash or hyphen, and its kind
	/// is not 9752.
	/// </summary>
	private static bool CanJoinWithNext(ContentNode node)
	{
		bool result;
		if (CharacterRules.smethod_2(node.vmethod_45()))
		{
			if (!node.method_93())
			{
				char c = node.vmethod_46()[node.vmethod_46().Length - 1];
				if (c != '–' && c != '—' && c != '-')
				{
					if (node.vmethod_45() == 9752)
					{
						result = false;
					}
					else
					{
						ContentNode next = TextCursor.smethod_0(node.method_55(), null, null, true, false);
						result = CharacterRules.smethod_2(next.vmethod_45());
					}
				}
				else
				{
					result = false;
				}
			}
			else
			{
				result = false;
			}
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Returns a plain box of the given height when there is no breaker, when the breaker's
	/// method_4 count is zero, or when its method_1 holds.
	/// </summary>
	private LineBox2 CreateLineBox(int top, int height, int previousCount, Point location, Rectangle bounds)
	{
		Rectangle area = new Rectangle(bounds.X - location.X, top, bounds.Width, height);
		if (this.lineBreaker != null && this.lineBreaker.method_4().method_1() != 0)
		{
			if (this.lineBreaker.method_1())
			{
				return new LineBox2(area, height);
			}
			if (!location.IsEmpty)
			{
				area = new Rectangle(area.X + location.X, area.Y + location.Y, area.Width, area.Height);
			}
			int spaceBefore = this.paragraph.method_59().method_2();
			int spaceAfter = this.paragraph.method_59().method_3();
			int areaTop = area.Y;
			int areaHeight = area.Height;
			// When method_88 holds, int_8 is subtracted from the space after, and the area height
			// shrinks by what remains, floored at zero.
			if (this.paragraph.method_0().method_88() && spaceAfter > 0)
			{
				spaceAfter -= this.paragraph.method_59().int_8;
				areaHeight = Math.Max(0, height - spaceAfter);
			}
			// For example, height 40 with spaceBefore 6 and spaceAfter 4 gives a textHeight of 30
			// that starts 6 below the area top.
			int textHeight = area.Height - spaceBefore - spaceAfter;
			textHeight = Math.Max(textHeight, 0);
			int textTop = area.Y + spaceBefore;
			LineBox2 line = this.lineBreaker.method_10(area, areaTop, areaHeight, textTop, textHeight, previousCount);
			// Undoes the earlier shift so the returned box is back in relative coordinates.
			if (!location.IsEmpty)
			{
				line.method_5(-location.X, -location.Y);
			}
			return line;
		}
		return new LineBox2(area, height);
	}

	/// <summary>
	/// Set on each LayoutLine call and read by CreateLineBox, so an instance holds the state of one
	/// paragraph at a time.
	/// </summary>
	private Paragraph2 paragraph;

	private LineBreaker lineBreaker;

	private readonly SpacingCalculator spacing = new SpacingCalculator();
}
