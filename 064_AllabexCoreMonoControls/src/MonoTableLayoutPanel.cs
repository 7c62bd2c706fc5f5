/*
 * A table layout container that acts as an extender provider for its own child controls.
 */
using Allabex.Core.MonoControls.Layout;
using System.ComponentModel;

namespace Allabex.Core.MonoControls
{
	public class MonoTableLayoutPanel : MonoContainerControl, IExtenderProvider
	{
		public MonoTableLayoutPanel() { }

		/// <summary>
		/// True only for MonoControls whose Parent is this panel; any other object, including null,
		/// gives false.
		/// </summary>
		bool IExtenderProvider.CanExtend(object obj)
		{
			MonoControl ctl = obj as MonoControl;
			return ctl != null && ctl.Parent == this;
		}
	}
}
