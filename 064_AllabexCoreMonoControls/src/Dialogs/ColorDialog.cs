/*
 * Wraps a GTK colour selection dialog and converts its current colour to a System.Drawing.Color
 * through ColorUtils.
 */
namespace Allabex.Core.MonoControls.Dialogs
{
	using Gtk;
	
	public sealed class ColorDialog : CommonDialog
	{
		public System.Drawing.Color Color {
			get {
				return ColorUtils.ToDrawingColor(((Gtk.ColorSelectionDialog)Dialog).ColorSelection.CurrentColor);
			}
		}

		public ColorDialog()
		{
			Dialog = new Gtk.ColorSelectionDialog (string.Empty);
		}
	}
}
