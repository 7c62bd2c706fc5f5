/*
 * Carries desktop mouse event data, adding a settable source object and a text-box flag to the
 * base arguments, which receive button, clicks, position and delta unchanged.
 */
using System;
using Allabex.Core.MonoControls;

namespace Allabex.Core.MonoViews.Controls.Desktop
{
	public class DesktopMouseEventArgs : MonoMouseEventArgs
	{
		private Object source;

		private Boolean textBox;

		public Object Source
		{
			get { return source; }
			set { source = value; }
		}

		public Boolean TextBox
		{
			get { return textBox; }
			set { textBox = value; }
		}

		/// <summary>
		/// Source stays null and TextBox false until a caller assigns them.
		/// </summary>
		public DesktopMouseEventArgs(MonoMouseButtons button, Int32 clicks, Int32 x, Int32 y, Int32 delta): base(button, clicks, x, y, delta)
		{
		}

	}
}
