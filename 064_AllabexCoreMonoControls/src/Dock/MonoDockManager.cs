using System.Collections.Generic;
using System.ComponentModel;

namespace Allabex.Core.MonoControls.Dock
{
	/// <summary>
	/// Docks panes around the host control: the dock areas are shown as items of a dock frame
	/// that fills the host.
	/// </summary>
	public class MonoDockManager : Component
	{
		private readonly MonoDockAreasCollection dockAreas;
		private readonly List<MonoDockablePaneBase> panes = new List<MonoDockablePaneBase>();
		private MonoDockFrameControl dockFrameControl;
		private MonoDockEventManager eventManager;
		private MonoControl hostControl;
		private bool visible = true;

		public MonoDockManager()
		{
			this.dockAreas = new MonoDockAreasCollection();
			this.dockAreas.InitControl(this);
		}

		public MonoDockManager(IContainer container) : this()
		{
			if (container != null)
				container.Add(this);
		}

		/// <summary>
		/// The dock areas (the panes docked to the host).
		/// </summary>
		public MonoDockAreasCollection DockAreas
		{
			get { return this.dockAreas; }
		}

		/// <summary>
		/// All panes known to the manager, the dock areas and the panes inside them.
		/// </summary>
		public IList<MonoDockablePaneBase> Panes
		{
			get { return this.panes.AsReadOnly(); }
		}

		/// <summary>
		/// The control the panes are docked in; the dock frame is added to it, filling it.
		/// </summary>
		public MonoControl HostControl
		{
			get { return this.hostControl; }
			set
			{
				if (this.hostControl == value)
					return;

				if (this.hostControl != null && this.dockFrameControl != null)
					this.hostControl.Controls.Remove(this.dockFrameControl);

				this.hostControl = value;

				if (this.hostControl != null)
					this.hostControl.Controls.Add(this.DockFrameControl);
			}
		}

		/// <summary>
		/// The dock frame that shows the dock areas, made on first use.
		/// </summary>
		public MonoDockFrameControl DockFrameControl
		{
			get
			{
				if (this.dockFrameControl == null)
				{
					this.dockFrameControl = new MonoDockFrameControl();
					this.dockFrameControl.Dock = MonoDockStyle.Fill;
				}

				return this.dockFrameControl;
			}
		}

		public MonoDockEventManager EventManager
		{
			get
			{
				if (this.eventManager == null)
					this.eventManager = new MonoDockEventManager(this);

				return this.eventManager;
			}
		}

		/// <summary>
		/// The key under which the layout of the panes is saved.
		/// </summary>
		public string SettingsKey { get; set; }

		public MonoDefaultableBoolean UseOsThemes { get; set; }

		/// <summary>
		/// False hides the dock frame and with it all docked panes.
		/// </summary>
		public bool Visible
		{
			get { return this.visible; }
			set
			{
				this.visible = value;
				if (this.dockFrameControl != null)
					this.dockFrameControl.Visible = value;
			}
		}

		internal void PaneAdded(MonoDockablePaneBase pane)
		{
			if (!this.panes.Contains(pane))
				this.panes.Add(pane);
		}

		internal void PaneRemoved(MonoDockablePaneBase pane)
		{
			this.panes.Remove(pane);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				this.HostControl = null;

			base.Dispose(disposing);
		}
	}
}
