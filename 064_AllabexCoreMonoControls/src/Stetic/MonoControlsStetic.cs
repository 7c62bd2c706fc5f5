/*
 * Support types in the Stetic namespace. Initialize only records a flag. IconLoader resolves an
 * icon from stock, then from the icon theme, then from a drawn placeholder. ActionGroups lookups
 * return null.
 */
using System;
using Gtk;
using Mono.Posix;
using Stetic;
using Gdk;

namespace Stetic
{
	internal class Gui
	{
		private static bool initialized;

		// Initialize the Gui library
		internal static void Initialize (Gtk.Widget iconRenderer)
		{
			if (!initialized) {
				initialized = true;
			}
		}
	}
	
	// Loads images for stock icons.
	internal class IconLoader
	{
		public static Gdk.Pixbuf LoadIcon (Gtk.Widget widget, string name, Gtk.IconSize size)
		{
			// Stock icons are tried first, through the widget's style.
			Pixbuf pix = widget.RenderIcon (name, size, null);
			if (pix != null)
				return pix;
				
			int w, h;
			Gtk.Icon.SizeLookup (size, out w, out h);
			
			try {
				return Gtk.IconTheme.Default.LoadIcon (name, w, 0);
			} catch (Exception) {
				// On a theme failure it retries once with "gtk-missing-image". The name check
				// keeps that retry from recursing again.
				if (name != "gtk-missing-image")
					return LoadIcon (widget, "gtk-missing-image", size);
				
				// Draws a w×w white square with a black border and a red cross. For w = 16 the
				// diagonals run from (4,4) to (11,11) and from (11,4) to (4,11).
				Gdk.Pixmap pm = new Gdk.Pixmap (Gdk.Screen.Default.RootWindow, w, w);
				using (Gdk.GC gc = new Gdk.GC (pm)) {
					gc.RgbFgColor = new Gdk.Color (255, 255, 255);
					pm.DrawRectangle (gc, true, 0, 0, w, w);
				
					gc.RgbFgColor = new Gdk.Color (0, 0, 0);
					pm.DrawRectangle (gc, false, 0, 0, w -1, w -1);
					
					gc.SetLineAttributes (3, Gdk.LineStyle.Solid, Gdk.CapStyle.Round, Gdk.JoinStyle.Round);
				
					gc.RgbFgColor = new Gdk.Color (255, 0, 0);
					pm.DrawLine (gc, w/4, w/4, w - 1 - w/4, w - 1 - w/4);
					pm.DrawLine (gc, w - 1 - w/4, w/4, w/4, w - 1 - w/4);
				}
			
				return Gdk.Pixbuf.FromDrawable (pm, pm.Colormap, 0, 0, 0, 0, w, w);
			}
		}
	}
	
	internal class ActionGroups
	{	
		public static Gtk.ActionGroup GetActionGroup (System.Type type)
		{
			return GetActionGroup (type.FullName);
		}
			
		/// <summary>
		/// Returns null for every name, so the Type overload, which passes the type's full name,
		/// returns null too.
		/// </summary>
		public static Gtk.ActionGroup GetActionGroup (string name)
		{
			return null;
		}
	}
}
