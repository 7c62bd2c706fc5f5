/// <summary>
/// Holds mutable layout data for drawing: an enabled flag, a primary and a secondary
/// ChartPathShape, and a LineSegment. Nothing is validated; fields start as false or null and
/// change only through the paired getters and setters.
/// </summary>
internal sealed class LayoutState
{
	private bool enabled;

	private ChartPathShape path;

	private ChartPathShape secondaryPath;

	private LineSegment segment;

	public LayoutState()
	{
	}

	public bool GetEnabled()
	{
		return enabled;
	}

	public void SetEnabled(bool value)
	{
		enabled = value;
	}

	public ChartPathShape GetPath()
	{
		return path;
	}

	public void SetPath(ChartPathShape value)
	{
		path = value;
	}

	public ChartPathShape GetSecondaryPath()
	{
		return secondaryPath;
	}

	public void SetSecondaryPath(ChartPathShape value)
	{
		secondaryPath = value;
	}

	public LineSegment GetSegment()
	{
		return segment;
	}

	public void SetSegment(LineSegment value)
	{
		segment = value;
	}
}
