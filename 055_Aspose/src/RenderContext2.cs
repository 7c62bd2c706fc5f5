/*
 * Holds the mutable drawing state for rendering: the target surface, the current mapping state,
 * colors, pen position, mode values and the records selected for drawing. Each field is a plain
 * get/set pair with no checks, so callers decide when a value is valid. The current position
 * starts at PointF.Empty, and the other fields start at their defaults. Dispose releases only the
 * surface; referenced objects such as the style provider or layout state are left to whoever
 * created them.
 */
using System;
using System.Drawing;

internal sealed class RenderContext2 : IDisposable
{
	private DrawingSurface surface;

	/// <summary>
	/// Carries mode, origins, sizes and clip region together; SetMapState replaces the whole set in
	/// one step.
	/// </summary>
	private MapState mapState;

	private ColorValue foreColor;

	private PointF currentPosition = PointF.Empty;

	private ObjectKindFlag objectKindFlag;

	private GraphicsModeKind graphicsMode;

	private int level;

	private ObjectSelectKind fontStyle;

	private ColorValue backColor;

	/// <summary>
	/// Uses MapMode, a different type from the MapMode2 kept in MapState.
	/// </summary>
	private MapMode displayMode;

	/// <summary>
	/// Any ObjectRecord, such as a ConstantStyleProvider, whose GetStyle yields the brush for a
	/// drawing state.
	/// </summary>
	private ObjectRecord styleProvider;

	private BrushRecord tracker;

	private FontMetrics layoutInfo;

	private PenDefinition pageInfo;

	private StrokeStyle converter;

	/// <summary>
	/// Held by reference, so changes made through the LayoutState are seen by everyone holding it.
	/// </summary>
	private LayoutState layoutState;

	public RenderContext2()
	{
	}

	public void Dispose()
	{
		// A context that never received a surface disposes without error; the reference is kept
		// after disposal.
		if (surface != null)
		{
			surface.Dispose();
		}
	}

	public DrawingSurface GetSurface()
	{
		return surface;
	}

	public void SetSurface(DrawingSurface value)
	{
		surface = value;
	}

	public MapState GetMapState()
	{
		return mapState;
	}

	public void SetMapState(MapState value)
	{
		mapState = value;
	}

	public ColorValue GetForeColor()
	{
		return foreColor;
	}

	public void SetForeColor(ColorValue value)
	{
		foreColor = value;
	}

	public PointF GetCurrentPosition()
	{
		return currentPosition;
	}

	public void SetCurrentPosition(PointF value)
	{
		currentPosition = value;
	}

	public ObjectKindFlag GetObjectKindFlag()
	{
		return objectKindFlag;
	}

	public void SetObjectKindFlag(ObjectKindFlag value)
	{
		objectKindFlag = value;
	}

	public GraphicsModeKind GetGraphicsMode()
	{
		return graphicsMode;
	}

	public void SetGraphicsMode(GraphicsModeKind value)
	{
		graphicsMode = value;
	}

	public int GetLevel()
	{
		return level;
	}

	public void SetLevel(int value)
	{
		level = value;
	}

	public ObjectSelectKind GetFontStyle()
	{
		return fontStyle;
	}

	public void SetFontStyle(ObjectSelectKind value)
	{
		fontStyle = value;
	}

	public ColorValue GetBackColor()
	{
		return backColor;
	}

	public void SetBackColor(ColorValue value)
	{
		backColor = value;
	}

	public MapMode GetDisplayMode()
	{
		return displayMode;
	}

	public void SetDisplayMode(MapMode value)
	{
		displayMode = value;
	}

	public ObjectRecord GetStyleProvider()
	{
		return styleProvider;
	}

	public void SetStyleProvider(ObjectRecord value)
	{
		styleProvider = value;
	}

	public BrushRecord GetTracker()
	{
		return tracker;
	}

	public void SetTracker(BrushRecord value)
	{
		tracker = value;
	}

	public FontMetrics GetLayoutInfo()
	{
		return layoutInfo;
	}

	public void SetLayoutInfo(FontMetrics value)
	{
		layoutInfo = value;
	}

	public PenDefinition GetPageInfo()
	{
		return pageInfo;
	}

	public void SetPageInfo(PenDefinition value)
	{
		pageInfo = value;
	}

	public StrokeStyle GetConverter()
	{
		return converter;
	}

	public void SetConverter(StrokeStyle value)
	{
		converter = value;
	}

	public LayoutState GetLayoutState()
	{
		return layoutState;
	}

	public void SetLayoutState(LayoutState value)
	{
		layoutState = value;
	}
}
