/*
 * Base for the dialog wrappers. A subclass stores a GTK dialog in Dialog, and ShowDialog runs it
 * modally, hides it and turns the GTK response into a MonoDialogResult.
 */
namespace Allabex.Core.MonoControls.Dialogs
{
	using Gtk;
	
	public abstract class CommonDialog : System.ComponentModel.Component
	{
		private Gtk.Dialog m_dialog;

		internal virtual Dialog Dialog {
			get {
				return this.m_dialog;
			}
			set {
				this.m_dialog = value;
			}
		}
	
		protected CommonDialog()
		{
		}
		
		/// <summary>
		/// The result is Cancel when no dialog is set, and also for any response not listed here,
		/// such as closing the window.
		/// </summary>
		public MonoDialogResult ShowDialog()
		{
			MonoDialogResult status = MonoDialogResult.Cancel;
			
			if (Dialog != null) 
			{
				int response = Dialog.Run ();
				// The dialog is closed once answered (Run leaves it on the screen).
				Dialog.Hide ();
				switch (response) 
				{
					case (int)ResponseType.Ok:
						status = MonoDialogResult.OK;
						break;
					case (int)ResponseType.No:
						status = MonoDialogResult.No;
						break;
					case (int)ResponseType.Yes: 
						status = MonoDialogResult.Yes;
						break;
					case (int)ResponseType.Cancel: 
						status = MonoDialogResult.Cancel;
						break;
				}
			}

			return status;
		}
		
		/// <summary>
		/// The owner is ignored, and this behaves exactly like ShowDialog().
		/// </summary>
		public MonoDialogResult ShowDialog (MonoForm owner)
		{
			return ShowDialog ();
		}
	}
}
