namespace Allabex.Core.MonoControls.Dialogs
{
	using Gtk;
	
	public sealed class SaveFileDialog : FileDialog
	{
		public SaveFileDialog()
		{
			Dialog = new FileChooserDialog (string.Empty, null, Gtk.FileChooserAction.Save);
			// Uses responses 0 and 1, which ShowDialog maps to Cancel.
			Dialog.AddButton ("Сохранить", 0);
			Dialog.AddButton ("Отмена", 1);
		}
	}
}
