using System.Drawing;

/// <summary>
/// A font dictionary that also holds a bounding rectangle.
/// </summary>
internal sealed class FontDictWithBounds : FontDict
{
	private RectangleF bounds;

	public FontDictWithBounds()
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
