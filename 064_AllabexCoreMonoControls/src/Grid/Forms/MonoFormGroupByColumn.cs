using System;
using System.Linq;
using Gtk;

namespace Allabex.Core.MonoControls.Grid.Forms
{
	/// <summary>
	/// Pop-up list of the grid's columns, one group button each: choosing one raises
	/// ButtonSelected with that button as sender, for the grid to group by its column.
	/// </summary>
	public class MonoFormGroupByColumn : Window
	{
		private readonly MonoGridControl m_grid;
		private readonly VBox m_buttons;

		/// <summary>
		/// Zero means "current time" for the GDK grab and ungrab calls.
		/// </summary>
		private const uint CurrentTime = 0;

		public event EventHandler ButtonSelected;

		public MonoFormGroupByColumn(MonoGridControl grid) : base(WindowType.Popup)
		{
			Decorated = false;
			TypeHint = Gdk.WindowTypeHint.Tooltip;
			SkipPagerHint = true;
			SkipTaskbarHint = true;
			m_grid = grid;

			m_buttons = new VBox(false, 2) { BorderWidth = 2 };
			foreach (var column in m_grid.Columns.Cast<MonoGridColumn>().Where(column => !column.ExcludeFromColumnChooser))
			{
				var button = new MonoGroupButton(column);
				button.Selected += GroupButtonSelected;
				m_buttons.PackStart(button, false, false, 0);
			}

			var window = new ScrolledWindow { ShadowType = ShadowType.EtchedIn };
			window.SetPolicy(PolicyType.Never, PolicyType.Automatic);
			window.AddWithViewport(m_buttons);
			Add(window);
			SetSizeRequest(145, 170);

			ButtonPressEvent += OnButtonPressed;
		}

		/// <summary>
		/// Shows the list with the pointer and keyboard grabbed, so a click outside closes it.
		/// </summary>
		public new void ShowAll()
		{
			base.ShowAll();
			Grab.Add(this);

			if (Gdk.Pointer.Grab(GdkWindow, true, Gdk.EventMask.ButtonPressMask | Gdk.EventMask.ButtonReleaseMask, null, null, CurrentTime) != Gdk.GrabStatus.Success
				|| Gdk.Keyboard.Grab(GdkWindow, true, CurrentTime) != Gdk.GrabStatus.Success)
			{
				PopDown();
			}
		}

		public void PopDown()
		{
			Grab.Remove(this);
			Gdk.Pointer.Ungrab(CurrentTime);
			Gdk.Keyboard.Ungrab(CurrentTime);
			Hide();
		}

		private void OnButtonPressed(object o, ButtonPressEventArgs args)
		{
			int width, height;
			GdkWindow.GetSize(out width, out height);

			// A press outside the window (seen through the grab) closes the list.
			if (args.Event.X < 0 || args.Event.Y < 0 || args.Event.X >= width || args.Event.Y >= height)
				PopDown();
		}

		private void GroupButtonSelected(object sender, EventArgs e)
		{
			PopDown();

			if (ButtonSelected != null)
				ButtonSelected(sender, e);
		}
	}
}
