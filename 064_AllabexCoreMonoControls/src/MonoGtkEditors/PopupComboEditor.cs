using System;
using Gtk;

namespace Allabex.Core.MonoControls.MonoGtkEditors
{
	/// <summary>
	/// The drop-down list of a combo editor: a pop-up window with the items of the value list;
	/// choosing one raises Clicked, and the list closes (Closed) on a choice or a click outside.
	/// </summary>
	public class PopupComboEditor : Gtk.Window
	{
		/// <summary>
		/// Zero means "current time" for the GDK grab and ungrab calls.
		/// </summary>
		private const uint CurrentTime = 0;

		private MonoValueListItemsCollection m_items;
		private MonoListItemsControl m_list;
		private int m_itemHeight = 20;
		private int m_maxDropDownItems = 10;
		private int m_selectedIndex = -1;
		private int m_width;
		private bool m_closed;

		public event EventHandler<ListItemClickEventArgs> Clicked;
		public event EventHandler Closed;

		public PopupComboEditor() : base(WindowType.Popup)
		{
			Decorated = false;
			SkipPagerHint = true;
			SkipTaskbarHint = true;
			TypeHint = Gdk.WindowTypeHint.Combo;
			ButtonPressEvent += OnButtonPressed;
			KeyPressEvent += OnKeyPressed;
		}

		public MonoValueListItemsCollection Items
		{
			get { return m_items; }
			set
			{
				m_items = value;
				UpdateSize();
			}
		}

		public int DropDownListItemHeight
		{
			get { return m_itemHeight; }
			set
			{
				m_itemHeight = value;
				UpdateSize();
			}
		}

		public int MaxDropDownItems
		{
			get { return m_maxDropDownItems; }
			set
			{
				m_maxDropDownItems = value;
				UpdateSize();
			}
		}

		public int SelectedIndex
		{
			get { return m_selectedIndex; }
			set { m_selectedIndex = value; }
		}

		public int DropDownListWidth
		{
			get { return m_width; }
			set
			{
				m_width = value;
				UpdateSize();
			}
		}

		/// <summary>
		/// Shows the list with the pointer and keyboard grabbed.
		/// </summary>
		public void Run()
		{
			if (m_list == null)
			{
				m_list = new MonoListItemsControl(m_items)
				{
					DropDownListItemHeight = m_itemHeight,
					MaxDropDownItems = Math.Min(m_maxDropDownItems, Math.Max(1, m_items == null ? 1 : m_items.Count)),
					DropDownListWidth = m_width,
					SelectedIndex = m_selectedIndex
				};
				m_list.Clicked += OnItemClicked;
				Add(new Frame { m_list });
			}

			ShowAll();
			Grab.Add(this);

			if (Gdk.Pointer.Grab(GdkWindow, true, Gdk.EventMask.ButtonPressMask | Gdk.EventMask.ButtonReleaseMask | Gdk.EventMask.PointerMotionMask, null, null, CurrentTime) != Gdk.GrabStatus.Success
				|| Gdk.Keyboard.Grab(GdkWindow, true, CurrentTime) != Gdk.GrabStatus.Success)
			{
				Close();
			}
		}

		/// <summary>
		/// Releases the grabs, hides the list and raises Closed (once).
		/// </summary>
		public void Close()
		{
			if (m_closed)
				return;

			m_closed = true;
			Grab.Remove(this);
			Gdk.Pointer.Ungrab(CurrentTime);
			Gdk.Keyboard.Ungrab(CurrentTime);
			Hide();

			if (Closed != null)
				Closed(this, EventArgs.Empty);

			Destroy();
		}

		private void UpdateSize()
		{
			int count = m_items == null ? 1 : Math.Max(1, Math.Min(m_items.Count, m_maxDropDownItems));
			HeightRequest = count * m_itemHeight + 4;
			WidthRequest = Math.Max(m_width, 20);
		}

		private void OnItemClicked(object sender, ListItemClickEventArgs e)
		{
			if (Clicked != null)
				Clicked(this, e);

			Close();
		}

		private void OnButtonPressed(object o, ButtonPressEventArgs args)
		{
			int width, height;
			GdkWindow.GetSize(out width, out height);

			// A press outside the list (seen through the grab) closes it.
			if (args.Event.X < 0 || args.Event.Y < 0 || args.Event.X >= width || args.Event.Y >= height)
				Close();
		}

		private void OnKeyPressed(object o, KeyPressEventArgs args)
		{
			if (args.Event.Key == Gdk.Key.Escape)
				Close();
		}
	}
}
