namespace Allabex.Core.MonoControls.Dialogs
{
	using Gtk;
	
	public sealed class OpenFileDialog : FileDialog
	{
		public OpenFileDialog()
		{
			Dialog = new FileChooserDialog (string.Empty, null, Gtk.FileChooserAction.Open);

			// An OK answer (the button or a file double-clicked) copies the chosen path into FileNames;
			// the dialog stays alive (ShowDialog hides it) so FileName still reads the pick, and any
			// other answer clears the pick, so FileName is empty after a cancel.
			Dialog.AddButton("Oткрыть", (int)ResponseType.Ok);
			Dialog.AddButton("Отмена", (int)ResponseType.Cancel);
			Dialog.Response += (a, b) => {
				if (b.ResponseId == ResponseType.Ok) this.FileNames = new[] { FileName };
				else ((FileChooserDialog)Dialog).UnselectAll();
			};
		}
	}
}
