namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// A control whose content can be larger than its client area and scrolled.
	/// </summary>
	public abstract class ScrollableControl : MonoControl
	{
	}
}
