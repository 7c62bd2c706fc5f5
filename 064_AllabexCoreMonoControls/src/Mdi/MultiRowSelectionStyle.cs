/*
 * Multi-row selection style. Default is an alias of DefaultForStyle, and both are zero.
 */
namespace Allabex.Core.MonoControls.Mdi
{
	public enum MultiRowSelectionStyle
	{
		DefaultForStyle,
		SwapRow,
		HighlightTab,
		ScrollRow,
		ScrollRowWrap,
		Default = DefaultForStyle,
	}
}
