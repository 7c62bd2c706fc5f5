/*
 * Binds a control to a tooltip manager and clears both references when the control is disposed or
 * Dispose is called. Calling Initialize again rebinds it, detaching the handler from the previous
 * control first so that only one subscription exists.
 */
using System;
using Allabex.Core.MonoControls;

namespace Allabex.Core.MonoViews.Utils
{
	public class UltraToolTipContextHelper : IDisposable
	{
		public UltraToolTipContextHelper(MonoControlBase control, MonoToolTipManager toolTipManager)
		{
			Initialize(control, toolTipManager);
		}

		protected MonoControlBase Control { get; private set; }

		/// <summary>
		/// Fetched from the manager on each access, so it needs a bound control and manager;
		/// Dispose sets both to null.
		/// </summary>
		private MonoToolTipInfo ToolTipInfo
		{
			get { return m_toolTipManager.GetUltraToolTip(Control); }
		}

		private MonoToolTipManager m_toolTipManager;

		public void Initialize(MonoControlBase control, MonoToolTipManager toolTipManager)
		{
			if (control == null) throw new ArgumentNullException("control");
			if (toolTipManager == null) throw new ArgumentNullException("toolTipManager");

			Dispose();

			Control = control;
			m_toolTipManager = toolTipManager;

			Control.Disposed += control_Disposed;
		}

		public void Dispose()
		{
			if (Control != null)
			{
				Control.Disposed -= control_Disposed;
			}

			Control = null;
			m_toolTipManager = null;
		}

		private void control_Disposed(Object sender, EventArgs e)
		{
			Dispose();
		}
	}
}
