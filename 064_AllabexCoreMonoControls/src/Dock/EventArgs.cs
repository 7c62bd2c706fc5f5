/*
 * Event argument classes for the docking panes. Each one stores the pane, pane array or button it
 * is given and exposes it read-only. The Cancelable variants derive from CancelEventArgs, so a
 * handler can set Cancel. BeforeDockChangeEventArgs adds the target location, change type, parent
 * group and index. PaneDisplayedEventArgs and PaneHiddenEventArgs only subclass
 * ControlPaneEventArgs, so the two events can be told apart by type.
 */
namespace Allabex.Core.MonoControls.Dock {
	using System;

	/// <summary>
	/// Pane returns the constructor argument unchanged, including null.
	/// </summary>
	public class PaneEventArgs : EventArgs {
		MonoDockablePaneBase pane = null;
		public PaneEventArgs(MonoDockablePaneBase pane)
		{
			this.pane = pane;
		}

		public MonoDockablePaneBase Pane {
			get {
				return pane;
			}
		}
	}

	/// <summary>
	/// The same as PaneEventArgs, but typed to a control pane.
	/// </summary>
	public class ControlPaneEventArgs : EventArgs
	{
		MonoDockableControlPane pane = null;
		public ControlPaneEventArgs(MonoDockableControlPane pane)
		{
			this.pane = pane;
		}

		public MonoDockableControlPane Pane {
			get {
				return pane;
			}
		}
	}

	public class CancelablePaneEventArgs : System.ComponentModel.CancelEventArgs {
		private MonoDockablePaneBase pane;

		public CancelablePaneEventArgs(MonoDockablePaneBase pane)
		{
			this.pane = pane;
		}

		public MonoDockablePaneBase Pane {
			get {
				return pane;
			}
		}
	}

	/// <summary>
	/// Pairs a pane with one of its buttons.
	/// </summary>
	public class PaneButtonEventArgs : EventArgs
	{
		private PaneButton button;
		private MonoDockablePaneBase pane;
		public PaneButtonEventArgs(MonoDockablePaneBase pane, PaneButton button)
		{
			this.pane = pane;
			this.button = button;
		}

		public PaneButton Button {
			get {
				return button;
			}
		}

		public MonoDockablePaneBase Pane {
			get {
				return pane;
			}
		}
	}

	/// <summary>
	/// A cancelable form of PaneButtonEventArgs. Cancel starts false, as in CancelEventArgs.
	/// </summary>
	public class CancelablePaneButtonEventArgs : System.ComponentModel.CancelEventArgs
	{
		private PaneButton button;
		private MonoDockablePaneBase pane;
		public CancelablePaneButtonEventArgs(MonoDockablePaneBase pane, PaneButton button)
		{
			this.pane = pane;
			this.button = button;
		}

		public PaneButton Button {
			get {
				return button;
			}
		}

		public MonoDockablePaneBase Pane {
			get {
				return pane;
			}
		}
	}

	/// <summary>
	/// The caller's array is kept as is, not copied, so later changes to it show through Panes.
	/// </summary>
	public class PanesEventArgs : EventArgs {
		MonoDockablePaneBase[] panes = null;
		public PanesEventArgs(MonoDockablePaneBase[] panes)
		{
			this.panes = panes;
		}

		public MonoDockablePaneBase[] Panes {
			get {
				return panes;
			}
		}
	}

	public class CancelablePanesEventArgs : System.ComponentModel.CancelEventArgs {
		MonoDockablePaneBase[] panes = null;
		public CancelablePanesEventArgs(MonoDockablePaneBase[] panes)
		{
			this.panes = panes;
		}

		public MonoDockablePaneBase[] Panes {
			get {
				return panes;
			}
		}
	}

	/// <summary>
	/// CreatedAutomatically passes on the flag given by whoever created the pane.
	/// </summary>
	public class InitializePaneEventArgs : EventArgs {
		MonoDockablePaneBase pane = null;
		bool createdAutomatically = false;
		public InitializePaneEventArgs(MonoDockablePaneBase pane, bool createdAutomatically)
		{
			this.pane = pane;
			this.createdAutomatically = createdAutomatically;
		}

		public MonoDockablePaneBase Pane {
			get {
				return pane;
			}
		}

		public bool CreatedAutomatically {
			get {
				return createdAutomatically;
			}
		}
	}

	/// <summary>
	/// The pane goes to CancelablePaneEventArgs. The other four values describe where the pane
	/// would dock if the change is not cancelled.
	/// </summary>
	public class BeforeDockChangeEventArgs : CancelablePaneEventArgs {
		DockedLocation newLocation;
		DockChangeType changeType;
		MonoDockableGroupPane parent;
		int newIndex;
		public BeforeDockChangeEventArgs(DockedLocation newLocation, DockChangeType changeType, MonoDockableGroupPane parent, int newIndex, MonoDockablePaneBase pane) : base(pane)
		{
			this.newLocation = newLocation;
			this.changeType = changeType;
			this.parent = parent;
			this.newIndex = newIndex;
		}

		public DockedLocation NewDockedLocation {
			get {
				return newLocation;
			}
		}

		public DockChangeType ChangeType {
			get {
				return changeType;
			}
		}

		public MonoDockableGroupPane Parent {
			get {
				return parent;
			}
		}

		public int NewIndex {
			get {
				return newIndex;
			}
		}
	}

	/// <summary>
	/// A cancelable argument that carries a control pane.
	/// </summary>
	public class CancelableControlPaneEventArgs : System.ComponentModel.CancelEventArgs
	{
		private MonoDockableControlPane pane = null;
		public CancelableControlPaneEventArgs(MonoDockableControlPane pane)
		{
			this.pane = pane;
		}

		public MonoDockableControlPane Pane {
			get {
				return pane;
			}
		}
	}

	public class PaneDisplayedEventArgs : ControlPaneEventArgs {
		public PaneDisplayedEventArgs(MonoDockableControlPane pane) : base(pane)
		{
		}
	}
	public class PaneHiddenEventArgs : ControlPaneEventArgs {
		public PaneHiddenEventArgs(MonoDockableControlPane pane) : base(pane)
		{
		}
	}
}
