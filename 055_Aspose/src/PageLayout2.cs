/*
 * Places lines inside a page area while an effect timeline advances, and stops placing them once
 * the timeline refuses a line. The constructor hands the page width, height and area origin to the
 * timeline. Apply then marks each line as shown or hidden, updates it through the timeline and
 * aligns it horizontally between the indented area edges. AdvanceStart, AdvanceEnd and
 * AlignVertically move the timeline. The finished flag makes a refusal permanent for every later
 * line.
 */
using System.Drawing;

internal sealed class PageLayout2 : ILayout
{
	public PageLayout2(SizeF pageSize, RectangleF area, LayoutOptions2 options)
	{
		this.pageSize = pageSize;
		this.area = area;
		this.options = options;
		this.timeline = new EffectTimeline();
		this.timeline.imethod_7((double)pageSize.Width);
		this.timeline.imethod_5((double)pageSize.Height);
		this.timeline.imethod_9((double)area.X);
		this.timeline.method_4((double)area.Y);
	}

	/// <summary>
	/// After finished is set, every later line is hidden without consulting the timeline. A static
	/// layout skips the imethod_1 check entirely, so it can never become finished.
	/// </summary>
	public void Apply(ILine line, IEffectClock clock, double startIndent, double endIndent, Alignment alignment)
	{
		if (this.finished)
		{
			line.imethod_8(false);
			return;
		}
		if (!this.IsStatic() && !this.timeline.imethod_1(line, clock))
		{
			this.finished = true;
			line.imethod_8(false);
			return;
		}
		this.timeline.imethod_0(line, clock);
		line.imethod_8(true);
		this.AlignLine(line, alignment, startIndent, endIndent);
	}

	/// <summary>
	/// The right bound is measured from the area's left edge. For example, with X=10, Width=200,
	/// startIndent=5 and endIndent=15, the line is aligned between 15 and 195.
	/// </summary>
	private void AlignLine(ILine line, Alignment alignment, double startIndent, double endIndent)
	{
		line.imethod_0(alignment, (double)this.area.X + startIndent, (double)this.area.X + (double)this.area.Width - endIndent);
	}

	/// <summary>
	/// This has an effect only before the layout is finished.
	/// </summary>
	public void AdvanceStart(double distance)
	{
		if (!this.finished)
		{
			this.timeline.imethod_2(distance);
		}
	}

	public void AdvanceEnd(double distance)
	{
		if (!this.finished)
		{
			this.timeline.imethod_3(distance);
		}
	}

	public double Width
	{
		get
		{
			return (double)this.pageSize.Width;
		}
	}

	/// <summary>
	/// The offset is the free space left below the timeline's imethod_10 value. For example, with
	/// Height=100 and imethod_10=40, Center gives 30 and Bottom gives 60, so Y+30 or Y+60 is
	/// passed. An unlisted alignment keeps 0, as Top does.
	/// </summary>
	public void AlignVertically(Alignment2 alignment)
	{
		double num = 0.0;
		switch (alignment)
		{
		case Alignment2.Top:
			num = 0.0;
			break;
		case Alignment2.Center:
			num = ((double)this.area.Height - this.timeline.imethod_10()) / 2.0;
			break;
		case Alignment2.Bottom:
			num = (double)this.area.Height - this.timeline.imethod_10();
			break;
		}
		this.timeline.method_0((double)this.area.Y + num);
	}

	/// <summary>
	/// A layout is static only when flag bit 13 is clear and the effect type is None. If either
	/// test fails, each line goes through the timeline check.
	/// </summary>
	private bool IsStatic()
	{
		return !this.options.HasFlagBit13() && this.options.GetEffectType() == EffectType2.None;
	}

	private readonly SizeF pageSize;

	private readonly RectangleF area;

	private readonly LayoutOptions2 options;

	private readonly EffectTimeline timeline;

	/// <summary>
	/// Set in only one place in Apply and never cleared, so once a line is refused, the rest of
	/// this layout's lines stay hidden.
	/// </summary>
	private bool finished;
}
