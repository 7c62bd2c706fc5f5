/*
 * Vertical text orientation: Default, which is zero, bottom-to-top or top-to-bottom.
 */
namespace Allabex.Core.MonoControls.Misc
{
	public enum MonoGroupBoxVerticalTextOrientation
	{
        Default,
        BottomToTop,
        TopToBottom
	}
}
