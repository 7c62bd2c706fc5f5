/*
 * A save-mode file chooser whose Save and Cancel buttons answer OK and Cancel to ShowDialog.
 */
namespace Allabex.Core.MonoControls.Dialogs
{
	using Gtk;
	
	public sealed class SaveFileDialog : FileDialog
	{
		public SaveFileDialog()
		{
			Dialog = new FileChooserDialog (string.Empty, null, Gtk.FileChooserAction.Save);
			Dialog.AddButton ("Сохранить", (int)ResponseType.Ok);
			Dialog.AddButton ("Отмена", (int)ResponseType.Cancel);
		}
	}
}
