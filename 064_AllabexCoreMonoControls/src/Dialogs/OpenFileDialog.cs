namespace Allabex.Core.MonoControls.Dialogs
{
	using Gtk;
	
	public sealed class OpenFileDialog : FileDialog
	{
		public OpenFileDialog()
		{
			Dialog = new FileChooserDialog (string.Empty, null, Gtk.FileChooserAction.Open);

			// When OK is clicked, every selected path is copied into FileNames and then the dialog
			// is destroyed, so the same instance cannot be shown again.
			Gtk.Button ok = Dialog.AddButton("Oткрыть", (int)ResponseType.Ok) as Gtk.Button;
			if (ok != null)
			{
				ok.Clicked += (a,b) => {
					
					var dialog = Dialog as Gtk.FileChooserDialog;
					
					if (dialog != null) this.FileNames = dialog.Filenames;
					
					this.Dialog.Destroy ();
				};
			}
			
			Gtk.Button cancel = Dialog.AddButton("Отмена", (int)ResponseType.Cancel) as Gtk.Button;
			if (cancel != null)
			{
				cancel.Clicked += (a,b) => {
					
					this.Dialog.Destroy ();
					
				};
			}
		}
	}
}
