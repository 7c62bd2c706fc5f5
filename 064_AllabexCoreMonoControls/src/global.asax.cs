/*
 * Puts values on the system CLIPBOARD through Gtk and requests its contents back. The provider
 * callback runs only when another client asks for the data, so the captured object is converted at
 * that moment, not when Copy is called.
 */
namespace Allabex.Core.MonoControls {
    public static class MonoClipboardActions {
        public static Gtk.Clipboard ClipBoard = Gtk.Clipboard.Get(Gdk.Atom.Intern("CLIPBOARD", false));
        public static void Copy(object data) {
            Gtk.TargetEntry[] targets = new Gtk.TargetEntry[] {
				new Gtk.TargetEntry ("text", 0, 0),
				new Gtk.TargetEntry ("image", 0, 0)
			};

            ClipBoard.SetWithData(targets, (clipboard, selection, info) => {
                // Byte arrays pass through unchanged; any other value becomes the UTF-8 bytes of
                // its string form, and null gives no bytes.
                byte[] bytes = data as byte[] ?? System.Text.Encoding.UTF8.GetBytes(System.Convert.ToString(data));
                selection.Set(selection.Target, 8, bytes);
            }, (clipboard) => {
            });
        }

        public static void Paste() {
            ClipBoard.RequestContents(Gdk.Atom.Intern("CLIPBOARD", false), RT);
        }

        private static void RT(Gtk.Clipboard clipboard1, Gtk.SelectionData selection_data) {
            byte[] data = selection_data.Data;
        }
    }
}
