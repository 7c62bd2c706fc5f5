/*
 * A dockable pane that hosts a single MonoControl. It never accepts child panes, and activating it
 * needs only a Manager.
 */
namespace Allabex.Core.MonoControls.Dock
{
	public class MonoDockableControlPane : MonoDockablePaneBase
	{
		private MonoControl m_control;
		private System.WeakReference m_oldControl;
		private string m_controlName;
		private System.Drawing.Rectangle m_originalControlBounds = System.Drawing.Rectangle.Empty;

		public MonoDockableControlPane() {}
		public MonoDockableControlPane(MonoControl control)
			: this(string.Empty, control)
		{}

		public MonoDockableControlPane(string key)
			: base(key)
		{

		}

		public MonoDockableControlPane(string key, MonoControl control)
			: this(key, string.Empty, control)
		{}

		public MonoDockableControlPane(string key, string text) : base(key, text)
		{
		}

		public MonoDockableControlPane(string key, string text, MonoControl control) : base(key, text)
		{
			m_control = control;
		}

		/// <summary>
		/// The getter prefers the weakly held old control when one is set, so it can return null
		/// once that control has been collected. The setter returns early for the same control and
		/// drops the weak reference. It then records the new control's name and bounds, and clears
		/// them for null.
		/// </summary>
		public MonoControl Control {
			get {
				if (m_oldControl != null)
					return m_oldControl.Target as MonoControl;
				else
					return m_control;
			}
			set {
				if (Control == value)
					return;
				m_oldControl = null;
				// The flag is raised only when nothing else has already raised it, so this setter
				// never clears a reposition started by its caller.
				bool repositioning = value != null && !IsBeingRepositioned;
				if (repositioning)
					IsBeingRepositioned = true;
				m_control = value;
				if (value != null)
				{
					m_controlName = value.Name;
					m_originalControlBounds = value.Bounds;
				}
				else
				{
					m_controlName = null;
					m_originalControlBounds = System.Drawing.Rectangle.Empty;
				}
				if (repositioning)
					IsBeingRepositioned = false;
			}
		}

		/// <summary>
		/// The pane is active only when it has a control that is not disposing and a Manager is
		/// set.
		/// </summary>
		public override bool IsActive {
			get {
				if (m_control == null || m_control.Disposing || Manager == null)
					return false;
				else
					return true;
			}
		}

		public override bool IsVisible {
			get {
				return !IsAncestorClosed;
			}
		}

		public override bool Activate()
		{
			if (Manager == null)
				return false;
			return true;
		}

		/// <summary>
		/// Returns a new, empty control pane of the same kind.
		/// </summary>
		protected internal override MonoDockablePaneBase CreateNewPane() {
			return new MonoDockableControlPane();
		}
		protected internal override void HideControls()
		{
		}

		/// <summary>
		/// Returns false for every pane, so a control pane always stays a leaf.
		/// </summary>
		protected internal override bool CanParent(MonoDockablePaneBase pane) {
			return false;
		}
	}
}
