/*
 * Two desktop display modes, icon and list, numbered 0 and 1.
 */
namespace Allabex.Core.MonoViews.Controls.Desktop
{
	public enum DesktopView
	{
		Icon = 0,
		List = 1,
	}
}
