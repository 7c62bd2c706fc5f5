/// <summary>
/// Groups a label with six separately settable StrokeSpec slots (fill, outline, shadow, highlight,
/// border and glow) and inherits default-value handling from ChartElementBase. Each slot starts
/// null. The setters store the reference they are given, so one StrokeSpec can be shared by several
/// slots, and a later change to it shows in each of them.
/// </summary>
internal sealed class StrokeStyle2 : ChartElementBase
{
	private string _label;

	private StrokeSpec _fill;

	private StrokeSpec _outline;

	private StrokeSpec _shadow;

	private StrokeSpec _highlight;

	private StrokeSpec _border;

	private StrokeSpec _glow;

	public StrokeStyle2()
	{
	}

	internal string GetLabel()
	{
		return _label;
	}

	internal void SetLabel(string label)
	{
		_label = label;
	}

	internal StrokeSpec GetFill()
	{
		return _fill;
	}

	internal void SetFill(StrokeSpec value)
	{
		_fill = value;
	}

	internal StrokeSpec GetOutline()
	{
		return _outline;
	}

	internal void SetOutline(StrokeSpec value)
	{
		_outline = value;
	}

	internal StrokeSpec GetShadow()
	{
		return _shadow;
	}

	internal void SetShadow(StrokeSpec value)
	{
		_shadow = value;
	}

	internal StrokeSpec GetHighlight()
	{
		return _highlight;
	}

	internal void SetHighlight(StrokeSpec value)
	{
		_highlight = value;
	}

	internal StrokeSpec GetBorder()
	{
		return _border;
	}

	internal void SetBorder(StrokeSpec value)
	{
		_border = value;
	}

	internal StrokeSpec GetGlow()
	{
		return _glow;
	}

	internal void SetGlow(StrokeSpec value)
	{
		_glow = value;
	}
}
