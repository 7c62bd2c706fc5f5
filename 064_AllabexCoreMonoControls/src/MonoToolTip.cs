/*
 * Wraps one Gtk Tooltips object so MonoControl instances can get tooltip text; CanExtend accepts
 * MonoControl targets only, excluding MonoToolTip itself.
 */
using System;
using Gtk;
using System.ComponentModel;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Компонент поддержки подсказок
	/// </summary>
	[Serializable]
	public class MonoToolTip : System.ComponentModel.Component, System.ComponentModel.IExtenderProvider
	{
		Tooltips m_tips;

		public MonoToolTip()
		{
			m_tips = new Tooltips();
		}

		public MonoToolTip(System.ComponentModel.IContainer cont) : this()
		{
			cont.Add(this);
		}

		public bool CanExtend(object target)
		{
			return target is MonoControl && !(target is MonoToolTip);
		}

		public void SetToolTip(MonoControl control, string caption)
		{
			// The caption goes to the control's Bin widget, not to the MonoControl itself.
			m_tips.SetTip(control.Bin, caption, null);
		}
	}
}
