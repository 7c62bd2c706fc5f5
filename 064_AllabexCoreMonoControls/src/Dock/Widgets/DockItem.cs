using System;

namespace Allabex.Core.MonoControls.Dock.Widgets
{
	/// <summary>
	/// One item of a DockFrame: a widget (Content) shown docked at DefaultLocation, or floating
	/// in its own window.
	/// </summary>
	public class DockItem
	{
		private readonly DockFrame frame;
		private readonly string id;
		private readonly Gtk.EventBox holder = new Gtk.EventBox();
		private Gtk.Widget content;
		private bool visible;
		private bool expand;
		private string defaultLocation;
		private DockItemStatus defaultStatus = DockItemStatus.Dockable;
		private Gtk.Window floatingWindow;

		internal DockItem(DockFrame frame, string id)
		{
			this.frame = frame;
			this.id = id;
		}

		public string Id
		{
			get { return this.id; }
		}

		/// <summary>
		/// The widget shown by the item.
		/// </summary>
		public Gtk.Widget Content
		{
			get { return this.content; }
			set
			{
				if (this.content == value)
					return;

				if (this.content != null && this.content.Parent == this.holder)
					this.holder.Remove(this.content);

				this.content = value;

				if (this.content != null)
				{
					if (this.content.Parent is Gtk.Container)
						((Gtk.Container)this.content.Parent).Remove(this.content);

					this.holder.Add(this.content);
					this.content.Show();
				}
			}
		}

		/// <summary>
		/// Where the item docks: "ID/Side" puts it on that side (Left, Right, Top, Bottom) of the
		/// item ID; null or an unknown item docks it beside the center.
		/// </summary>
		public string DefaultLocation
		{
			get { return this.defaultLocation; }
			set
			{
				this.defaultLocation = value;
				this.frame.UpdateLayout();
			}
		}

		public DockItemStatus DefaultStatus
		{
			get { return this.defaultStatus; }
			set
			{
				this.defaultStatus = value;
				this.frame.UpdateLayout();
			}
		}

		public DockItemBehavior Behavior { get; set; }

		/// <summary>
		/// True lets the item take the space left over (the center item does).
		/// </summary>
		public bool Expand
		{
			get { return this.expand; }
			set
			{
				this.expand = value;
				this.frame.UpdateLayout();
			}
		}

		public bool Visible
		{
			get { return this.visible; }
			set
			{
				this.visible = value;
				this.frame.UpdateLayout();
			}
		}

		public string Label { get; set; }

		/// <summary>
		/// The widget the frame places: it holds the content.
		/// </summary>
		internal Gtk.Widget Widget
		{
			get { return this.holder; }
		}

		internal bool IsFloating
		{
			get { return this.defaultStatus == DockItemStatus.Floating; }
		}

		/// <summary>
		/// Shows the floating item in its own window (or hides that window).
		/// </summary>
		internal void UpdateFloating()
		{
			bool show = this.visible && this.IsFloating;

			if (show && this.floatingWindow == null)
			{
				this.floatingWindow = new Gtk.Window(this.Label ?? this.id);
				this.floatingWindow.DeleteEvent += (o, args) => { args.RetVal = true; this.Visible = false; };
			}

			if (this.floatingWindow == null)
				return;

			if (show)
			{
				if (this.holder.Parent != this.floatingWindow)
				{
					if (this.holder.Parent is Gtk.Container)
						((Gtk.Container)this.holder.Parent).Remove(this.holder);

					this.floatingWindow.Add(this.holder);
				}

				this.floatingWindow.ShowAll();
			}
			else
			{
				if (this.holder.Parent == this.floatingWindow)
					this.floatingWindow.Remove(this.holder);

				this.floatingWindow.Hide();
			}
		}
	}
}
