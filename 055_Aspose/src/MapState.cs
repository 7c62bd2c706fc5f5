/*
 * Holds one map-mode configuration: the mode, page and window origins and sizes, and a clip
 * region. The constructor fills each field through its setter, and all of them but the clip region
 * can be changed later. Nothing is validated or derived; values are kept exactly as given.
 */
using System.Drawing;

internal sealed class MapState
{
	private MapMode2 mapMode;

	private PointF pageOrigin;

	private SizeF pageSize;

	private PointF windowOrigin;

	private SizeF windowSize;

	/// <summary>
	/// Fixed at construction; GetClipRegion returns the same object that was passed in.
	/// </summary>
	private readonly ClipRegion clipRegion;

	public MapState(MapMode2 mode, PointF pageOriginValue, SizeF pageSizeValue, PointF windowOriginValue, SizeF windowSizeValue, ClipRegion clip)
	{
		SetMapMode(mode);
		SetPageOrigin(pageOriginValue);
		SetPageSize(pageSizeValue);
		SetWindowOrigin(windowOriginValue);
		SetWindowSize(windowSizeValue);
		clipRegion = clip;
	}

	public MapMode2 GetMapMode()
	{
		return mapMode;
	}

	public void SetMapMode(MapMode2 value)
	{
		mapMode = value;
	}

	public PointF GetPageOrigin()
	{
		return pageOrigin;
	}

	public void SetPageOrigin(PointF value)
	{
		pageOrigin = value;
	}

	public SizeF GetPageSize()
	{
		return pageSize;
	}

	public void SetPageSize(SizeF value)
	{
		pageSize = value;
	}

	public PointF GetWindowOrigin()
	{
		return windowOrigin;
	}

	public void SetWindowOrigin(PointF value)
	{
		windowOrigin = value;
	}

	public SizeF GetWindowSize()
	{
		return windowSize;
	}

	public void SetWindowSize(SizeF value)
	{
		windowSize = value;
	}

	public ClipRegion GetClipRegion()
	{
		return clipRegion;
	}
}
