/*
 * A folder picker built on a Gtk.FileChooserDialog in folder-selection mode with OK and Cancel
 * buttons. An OK response copies the chooser's filename into SelectedPath before ShowDialog
 * returns.
 */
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
		
		/// <summary>
		/// When this flag is true and a path is set, the SelectedPath getter demands a
		/// PathDiscovery FileIOPermission. The setter clears it.
		/// </summary>
		private bool m_selectedPathNeedsCheck;

		private bool m_showNewFolderButton;

		public FolderBrowserDialog()
		{
			Dialog = new Gtk.FileChooserDialog (string.Empty, null, Gtk.FileChooserAction.SelectFolder);
			this.Dialog.AddButton ("OK", (int)ResponseType.Ok);
			this.Dialog.AddButton ("Отмена", (int)ResponseType.Cancel);
			// OK takes the folder picked as the selected path.
			this.Dialog.Response += (o, args) => { if (args.ResponseId == ResponseType.Ok) SelectedPath = ((Gtk.FileChooserDialog)Dialog).Filename; };
		}
		
		public bool ShowNewFolderButton {
			get {
				return m_showNewFolderButton;
			}
			// This switches the chooser's action between CreateFolder and SelectFolder, and only
			// when the value actually changes.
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
				if (!string.IsNullOrEmpty(m_selectedPath) && m_selectedPathNeedsCheck)
				{
					new FileIOPermission(FileIOPermissionAccess.PathDiscovery, m_selectedPath).Demand();
				}

				return m_selectedPath;
			}
			set {
				// Null is stored as an empty string. Only a non-empty path is pushed to the
				// chooser.
				m_selectedPath = value ?? string.Empty;
				m_selectedPathNeedsCheck = false;
				// The dialog opens at it.
				if (m_selectedPath.Length > 0)
					((Gtk.FileChooserDialog)Dialog).SetFilename (m_selectedPath);
			}
		}
		
		public Environment.SpecialFolder RootFolder {
			get {
				return m_rootFolder;
			}
			set {
				// Any value outside Environment.SpecialFolder throws an
				// InvalidEnumArgumentException that carries its integer value.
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
				// Null is stored as an empty string.
				m_descriptionText = value ?? string.Empty;
			}
		}
	}
}
