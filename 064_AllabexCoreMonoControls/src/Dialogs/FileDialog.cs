/*
 * Base for the open and save dialogs. Its properties read and write a Gtk.FileChooserDialog, which
 * the subclass constructor must store in Dialog before any chooser-backed member is used. Other
 * members keep their values only in fields.
 */
namespace Allabex.Core.MonoControls.Dialogs
{
	using System;
	using System.IO;
	using Gtk;
	
	public abstract class FileDialog  : CommonDialog
	{	
		private string m_filter = string.Empty;
		private string m_defaultExt;
		private string m_initialDirectory;
		private string m_title;
		private string[] m_fileNames;

		/// <summary>
		/// The value holds names and pattern lists joined by '|', and patterns within a list are
		/// separated by ';'. For example, "Text|*.txt|All|*.txt;*.*" becomes a Text filter (*.txt)
		/// and an All filter (*.txt, *.*). An odd count of parts throws. Because of the equality
		/// check, an empty string is accepted only while the filter is already empty.
		/// </summary>
		public string Filter {
			get {
				return m_filter;
			}
			set {
				if (value != m_filter)
				{
					// The new text is stored only after it is parsed, so after an ArgumentException
					// the property keeps the previous string.
					string[] s = value.Split ('|');

					if (s.Length%2 == 0)
					{
						// Filters already on the chooser are removed before the new ones are added.
						foreach (Gtk.FileFilter old in ((Gtk.FileChooserDialog)Dialog).Filters)
							((Gtk.FileChooserDialog)Dialog).RemoveFilter (old);
						// The index moves by two each step, so s[i] is a filter's name and s[i+1]
						// is its patterns.
						for(int i = 0; i < s.Length; i++, i++)
						{
							Gtk.FileFilter filter = new Gtk.FileFilter();
							filter.Name = s[i];

							string[] globs = s[i+1].Split(';');
							
							foreach (string glob in globs)
							{
								filter.AddPattern (glob);
							}
							
							((Gtk.FileChooserDialog)Dialog).AddFilter (filter);
						}
						m_filter = value;
					}
					else
					{
						throw new ArgumentException ("FileDialogInvalidFilter");
					}
				}
			}
		}
		
		/// <summary>
		/// The file name is read from and written to the chooser itself, not kept in a field.
		/// </summary>
		public string FileName
		{
			get {
				return ((Gtk.FileChooserDialog)Dialog).Filename;
			}
			set {
				((Gtk.FileChooserDialog)Dialog).SetFilename (value);
			}
		}
		
		public string[] FileNames {
			get {
				return m_fileNames;
			}
			internal set {
				m_fileNames = value;
			}
		}
		
		/// <summary>
		/// A folder that does not exist is ignored without an error, and the previous value stays.
		/// </summary>
		public string InitialDirectory {
			get {
				return m_initialDirectory;
			}
			set {
				if (value != m_initialDirectory)
				{
					if (Directory.Exists(value))
					{
						m_initialDirectory = value;
						
						((Gtk.FileChooserDialog)Dialog).SetCurrentFolder (m_initialDirectory);
					}
				}
			}
		}
		
		public string DefaultExt {
			get {
				if (m_defaultExt != null)
					return m_defaultExt;
				else
					return "";
			}
			// One leading dot is removed, so ".txt" becomes "txt". An empty string is stored as
			// null, and the getter reports null as "". A lone "." becomes "", not null.
			set {
				if (value != null)
				{
					if (value.StartsWith("."))
						value = value.Substring (1);
					else if (value.Length == 0)
						value = null;
				}
				m_defaultExt = value;
			}
		}

		public string Title {
			get {
				if (m_title != null)
					return m_title;
				else
					return "";
			}
			// Setting the title also renames the dialog window.
			set {
				m_title = value;

				((Gtk.Window)Dialog).Title = m_title;
			}
		}
	}
}
