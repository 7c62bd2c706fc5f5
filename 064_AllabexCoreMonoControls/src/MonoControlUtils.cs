/*
 * Extension helpers that map between GTK widgets and MonoControl instances.
 */
using Gtk;

namespace Allabex.Core.MonoControls
{
	public static class MonoControlUtils
	{
		public static MonoControl ToMonoControl(this Widget widget)
		{
			// Checks the widget itself first, then each ancestor through Parent, and returns the
			// first MonoControl stored under the "MonoControl" data key, or null if there is none.
			if (widget.Data["MonoControl"] is MonoControl monoCtrl)
			{
				return monoCtrl;
			}
			Widget widget2 = widget.Parent;
			while (widget2 != null)
			{
				if (widget2.Data["MonoControl"] is MonoControl monoCtrl2)
				{
					return monoCtrl2;
				}
				widget2 = widget2.Parent;
			}
			return null;
		}

		public static Widget ToWidget(this MonoControl control)
		{
			return control.Bin;
		}
	}
}
