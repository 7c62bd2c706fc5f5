using System;
using System.Collections.Generic;

namespace Allabex.Core.MonoControls.Dock.Widgets
{
	/// <summary>
	/// Lays out dock items around a center item: each visible docked item is put on its side
	/// (from its DefaultLocation) of what is laid out so far, in a paned so the user can move the
	/// split; floating items get their own windows.
	/// </summary>
	public class DockFrame : Gtk.VBox
	{
		private readonly List<DockItem> items = new List<DockItem>();
		private readonly List<string> layouts = new List<string>();
		private string currentLayout;
		private bool updating;

		public DockFrame()
		{
		}

		/// <summary>
		/// How much room the frame gives to decoration (grips, titles): higher is more compact.
		/// </summary>
		public int CompactGuiLevel { get; set; }

		/// <summary>
		/// The items of the frame, in the order they were added.
		/// </summary>
		public DockItem[] GetItems()
		{
			return this.items.ToArray();
		}

		public DockItem GetItem(string id)
		{
			foreach (DockItem item in this.items)
			{
				if (item.Id == id)
					return item;
			}

			return null;
		}

		/// <summary>
		/// Adds an item; an id may be used once.
		/// </summary>
		public DockItem AddItem(string id)
		{
			if (this.GetItem(id) != null)
				throw new InvalidOperationException("An item with the id '" + id + "' already exists.");

			DockItem item = new DockItem(this, id);
			this.items.Add(item);
			return item;
		}

		public void RemoveItem(DockItem item)
		{
			if (!this.items.Remove(item))
				return;

			Detach(item.Widget);
			this.UpdateLayout();
		}

		public void CreateLayout(string name)
		{
			if (!this.layouts.Contains(name))
				this.layouts.Add(name);
		}

		public bool HasLayout(string name)
		{
			return this.layouts.Contains(name);
		}

		/// <summary>
		/// The layout in use; it must have been created.
		/// </summary>
		public string CurrentLayout
		{
			get { return this.currentLayout; }
			set
			{
				if (!this.layouts.Contains(value))
					throw new ArgumentException("Layout '" + value + "' does not exist.");

				this.currentLayout = value;
				this.UpdateLayout();
			}
		}

		/// <summary>
		/// Places the visible items again.
		/// </summary>
		internal void UpdateLayout()
		{
			if (this.updating)
				return;

			this.updating = true;
			try
			{
				foreach (Gtk.Widget child in this.Children)
				{
					this.Remove(child);
					DestroyPaneds(child);
				}

				foreach (DockItem item in this.items)
				{
					if (!item.IsFloating)
						Detach(item.Widget);

					item.UpdateFloating();
				}

				Gtk.Widget root = null;
				DockItem center = this.FindCenter();
				if (center != null)
					root = center.Widget;

				foreach (DockItem item in this.items)
				{
					if (item == center || !item.Visible || item.IsFloating)
						continue;

					root = root == null ? item.Widget : Join(root, item, SideOf(item));
				}

				if (root != null)
				{
					this.PackStart(root, true, true, 0);
					root.ShowAll();
				}
			}
			finally
			{
				this.updating = false;
			}
		}

		/// <summary>
		/// The item the others dock around: the one others name in their locations, else the
		/// first expanding one, else the first visible one.
		/// </summary>
		private DockItem FindCenter()
		{
			foreach (DockItem item in this.items)
			{
				string location = item.DefaultLocation;
				if (!item.Visible || item.IsFloating || string.IsNullOrEmpty(location) || location.IndexOf('/') < 0)
					continue;

				DockItem anchor = this.GetItem(location.Substring(0, location.IndexOf('/')));
				if (anchor != null && anchor.Visible && !anchor.IsFloating)
					return anchor;
			}

			foreach (DockItem item in this.items)
			{
				if (item.Visible && !item.IsFloating && item.Expand)
					return item;
			}

			foreach (DockItem item in this.items)
			{
				if (item.Visible && !item.IsFloating)
					return item;
			}

			return null;
		}

		private static DockPosition SideOf(DockItem item)
		{
			string location = item.DefaultLocation;
			string side = location == null ? string.Empty : location.Substring(location.IndexOf('/') + 1);

			switch (side.ToLowerInvariant())
			{
				case "left":
					return DockPosition.Left;
				case "top":
					return DockPosition.Top;
				case "bottom":
					return DockPosition.Bottom;
				default:
					return DockPosition.Right;
			}
		}

		/// <summary>
		/// Puts the item on the side of what is laid out so far; the laid-out part keeps the
		/// extra space.
		/// </summary>
		private static Gtk.Widget Join(Gtk.Widget laidOut, DockItem item, DockPosition side)
		{
			Gtk.Paned paned = side == DockPosition.Top || side == DockPosition.Bottom ? new Gtk.VPaned() : new Gtk.HPaned();

			if (side == DockPosition.Left || side == DockPosition.Top)
			{
				paned.Pack1(item.Widget, item.Expand, false);
				paned.Pack2(laidOut, true, false);
			}
			else
			{
				paned.Pack1(laidOut, true, false);
				paned.Pack2(item.Widget, item.Expand, false);
			}

			return paned;
		}

		private static void Detach(Gtk.Widget widget)
		{
			Gtk.Container parent = widget.Parent as Gtk.Container;
			if (parent != null)
				parent.Remove(widget);
		}

		/// <summary>
		/// Takes apart the paneds of an old layout, leaving the item widgets free.
		/// </summary>
		private static void DestroyPaneds(Gtk.Widget widget)
		{
			Gtk.Paned paned = widget as Gtk.Paned;
			if (paned == null)
				return;

			foreach (Gtk.Widget child in paned.Children)
			{
				paned.Remove(child);
				DestroyPaneds(child);
			}

			paned.Destroy();
		}
	}
}
