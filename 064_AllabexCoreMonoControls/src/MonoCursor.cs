using System;
using System.Drawing;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// A mouse pointer shape, made of a GDK cursor (null means the pointer of the parent window).
	/// </summary>
	public class MonoCursor : IDisposable
	{
		private static MonoCursor current;

		private readonly Gdk.CursorType? cursorType;
		private Gdk.Cursor gdkCursor;

		public MonoCursor(Gdk.CursorType cursorType)
		{
			this.cursorType = cursorType;
		}

		public MonoCursor(Gdk.Cursor gdkCursor)
		{
			this.gdkCursor = gdkCursor;
		}

		/// <summary>
		/// The GDK cursor, made on first use (GTK must be initialized by then).
		/// </summary>
		public Gdk.Cursor GdkCursor
		{
			get
			{
				if (this.gdkCursor == null && this.cursorType.HasValue)
					this.gdkCursor = new Gdk.Cursor(this.cursorType.Value);

				return this.gdkCursor;
			}
		}

		/// <summary>
		/// The pointer shown over the windows of the application; setting it sets the pointer
		/// of every top-level window.
		/// </summary>
		public static MonoCursor Current
		{
			get { return current ?? MonoCursors.Default; }
			set
			{
				current = value;

				Gdk.Cursor cursor = value != null ? value.GdkCursor : null;
				foreach (Gtk.Window window in Gtk.Window.ListToplevels())
				{
					if (window.GdkWindow != null)
						window.GdkWindow.Cursor = cursor;
				}
			}
		}

		/// <summary>
		/// The position of the pointer on the screen.
		/// </summary>
		public static Point Position
		{
			get
			{
				int x, y;
				Gdk.Display.Default.GetPointer(out x, out y);
				return new Point(x, y);
			}
			set
			{
				Gdk.Display.Default.WarpPointer(Gdk.Screen.Default, value.X, value.Y);
			}
		}

		public void Dispose()
		{
			if (this.gdkCursor != null)
				this.gdkCursor.Dispose();

			this.gdkCursor = null;
		}

		public override string ToString()
		{
			return this.cursorType.HasValue ? this.cursorType.Value.ToString() : "Default";
		}
	}
}
