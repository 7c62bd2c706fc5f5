namespace Allabex.Core.MonoControls.MonoWinScrollBar
{
	/// <summary>
	/// Called to fill in the appearance of a part of a scroll bar instead of the look's own
	/// appearances.
	/// </summary>
	public delegate void ResolveAppearanceCallback(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps);
}
