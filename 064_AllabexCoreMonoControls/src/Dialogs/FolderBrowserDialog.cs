namespace Allabex.Core.MonoControls.Dialogs
{
	using System;
	using System.ComponentModel;
	using System.Security;
	using Gtk;
	using System.Security.Permissions;
	
	public sealed class FolderBrowserDialog : CommonDialog
	{
		private string m_descriptionText;

		private Environment.SpecialFolder m_rootFolder;
		
		private string m_selectedPath;
		
		private bool m_selectedPathNeedsCheck;

		private bool m_showNewFolderButton;

		public FolderBrowserDialog()
		{
			// The OK button uses response 0 and the cancel button uses response 1, so ShowDialog
			// maps both to Cancel.
			Dialog = new Gtk.FileChooserDialog (string.Empty, null, Gtk.FileChooserAction.SelectFolder);
			this.Dialog.AddButton ("OK", 0);
			this.Dialog.AddButton ("Отмена", 1);
		}
		
		public bool ShowNewFolderButton {
			get {
				return m_showNewFolderButton;
			}
			set {
				if (value != m_showNewFolderButton)
				{
					m_showNewFolderButton = value;
	
					((Gtk.FileChooserDialog)Dialog).Action = value ? Gtk.FileChooserAction.CreateFolder : Gtk.FileChooserAction.SelectFolder;
				}
			}
		}
		
		public string SelectedPath {
			get {
				// The permission demand only runs when the flag is set, and the setter always
				// clears that flag.
				if (!string.IsNullOrEmpty(m_selectedPath) && m_selectedPathNeedsCheck)
				{
					new FileIOPermission(FileIOPermissionAccess.PathDiscovery, m_selectedPath).Demand();
				}

				return m_selectedPath;
			}
			set {
				m_selectedPath = value ?? string.Empty;
				m_selectedPathNeedsCheck = false;
			}
		}
		
		public Environment.SpecialFolder RootFolder {
			get {
				return m_rootFolder;
			}
			set {
				// Rejects any value that is not a named SpecialFolder member, including combined
				// or cast integers.
				if (!Enum.IsDefined(typeof(Environment.SpecialFolder), value))
				{
					throw new InvalidEnumArgumentException("value", (int) value, typeof(Environment.SpecialFolder));
				}

				m_rootFolder = value;
			}
		}
	
		public string Description {
			get {
				return m_descriptionText;
			}
			set {
				m_descriptionText = value ?? string.Empty;
			}
		}
	}
}
