/// <summary>
/// Describes one stroke: a cap style that starts at Flat, a join style that starts at Miter, and an
/// optional dash array. HasDashes returns false for both a null array and an empty one, so callers
/// need not check for null first.
/// </summary>
internal sealed class StrokeSpec
{
	private DashElement[] _dashes;

	private CapStyle _capStyle = CapStyle.Flat;

	private JoinStyle2 _joinStyle = JoinStyle2.Miter;

	public StrokeSpec()
	{
	}

	internal CapStyle GetCapStyle()
	{
		return _capStyle;
	}

	internal void SetCapStyle(CapStyle capStyle)
	{
		_capStyle = capStyle;
	}

	internal JoinStyle2 GetJoinStyle()
	{
		return _joinStyle;
	}

	internal void SetJoinStyle(JoinStyle2 joinStyle)
	{
		_joinStyle = joinStyle;
	}

	internal DashElement[] GetDashes()
	{
		return _dashes;
	}

	internal void SetDashes(DashElement[] dashes)
	{
		_dashes = dashes;
	}

	internal bool HasDashes()
	{
		return GetDashes() != null && GetDashes().Length != 0;
	}
}
