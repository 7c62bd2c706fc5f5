/*
 * Shows a calendar in an undecorated popup window that takes the Gtk, pointer and keyboard grabs
 * when shown, and releases them and hides on a button press on the window. Callers reach the
 * calendar through Calendar to subscribe to its events. ShowAll here hides the base method, so it
 * must be called through a FormCalendar reference for the grabs to be taken.
 */
using Gdk;
using Gtk;
using Allabex.Core.MonoControls.Grid;
using Color = Gdk.Color;

namespace Allabex.Core.MonoControls.Grid.Renderers
{
	/// <summary>
	/// FormCalendar
	/// </summary>
	public class FormCalendar : Gtk.Window
	{
		/// <summary>
		/// GDK treats an event time of 0 as the current time in grab and ungrab calls.
		/// </summary>
		private const uint CurrentTime = 0;

		private readonly Calendar m_calendar;

		/// <summary>
		/// Gets the calendar.
		/// </summary>
		public Calendar Calendar
		{
			get { return m_calendar; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FormCalendar"/> class.
		/// </summary>
		public FormCalendar()
			: base(Gtk.WindowType.Popup)
		{
			m_calendar = new Calendar();
			Decorated = false;
			TypeHint = WindowTypeHint.Tooltip;
			SkipPagerHint = true;
			SkipTaskbarHint = true;
			FocusOnMap = false;
			AppPaintable = true;

			SetSizeRequest(145, 170);

			ButtonPressEvent += OnButtonPressed;
			Add(m_calendar);
		}

		/// <summary>
		/// Shows all.
		/// </summary>
		public new void ShowAll()
		{
			base.ShowAll();
			GrabFocus();

			Grab.Add(this);

			GrabStatus grabPointer = Pointer.Grab(GdkWindow, true, EventMask.PointerMotionMask | EventMask.ButtonPressMask | EventMask.ButtonReleaseMask, null, null, CurrentTime);
			// If the pointer or keyboard grab fails, the Gtk grab is dropped and the popup hidden
			// again.
			if (grabPointer == GrabStatus.Success)
			{
				GrabStatus grabKeyboard = Keyboard.Grab(GdkWindow, true, CurrentTime);
				if (grabKeyboard != GrabStatus.Success)
				{
					Grab.Remove(this);
					Hide();
				}
			}
			else
			{
				Grab.Remove(this);
				Hide();
			}
		}

		private void OnButtonPressed(object o, ButtonPressEventArgs args) { PopDown(); }

		/// <summary>
		/// Pops down.
		/// </summary>
		public void PopDown()
		{
			// Undoes all three grabs taken by ShowAll before hiding.
			Grab.Remove(this);
			Pointer.Ungrab(CurrentTime);
			Keyboard.Ungrab(CurrentTime);
			Hide();
		}
	}
}
