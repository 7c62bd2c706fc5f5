using System.Drawing;

/// <summary>
/// An entry that holds a bounding rectangle.
/// </summary>
internal sealed class BoundsEntry : CffFontBase
{
	private RectangleF bounds;

	public BoundsEntry()
	{
	}

	internal RectangleF GetBounds()
	{
		return bounds;
	}

	internal void SetBounds(RectangleF value)
	{
		bounds = value;
	}
}
