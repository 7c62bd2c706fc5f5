namespace Allabex.Core.MonoControls.Utils
{
	public static class GtkUtils
	{
		/// <summary>
		/// The allocation of the widget in screen coordinates.
		/// </summary>
		public static Gdk.Rectangle GetRectInScreen(Gtk.Widget widget)
		{
			int x = 0, y = 0;
			if (widget.GdkWindow != null)
				widget.GdkWindow.GetOrigin(out x, out y);

			Gdk.Rectangle allocation = widget.Allocation;
			if (widget.IsNoWindow)
			{
				x += allocation.X;
				y += allocation.Y;
			}

			return new Gdk.Rectangle(x, y, allocation.Width, allocation.Height);
		}
	}
}
