/*
 * Lists archived copies of the host application kept in version-named subfolders next to its
 * config file, and lets the user run, open, delete or restore one, or make a desktop shortcut to
 * it. On load, GetArchiveInfoList scans the folders into m_archives, and a DataTable built from
 * that list is bound to the grid. CurrentArchive maps the grid's active row index back into
 * m_archives, so table rows must stay in list order. Deleting first checks with DirLocked that no
 * file is in use, then removes the folder and reloads the list. Running or shortcutting passes an
 * argument string produced by CreateArchiveKey, and restoring hands paths and the current process
 * id to a separate restore executable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Diagnostics;
using Allabex.ApplicationUpdate.Mono.Core;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.WCF.Common;
using Allabex.WCF.UpdateService.Common;
using ListChangedType = System.ComponentModel.ListChangedType;

namespace Allabex.ApplicationUpdate.Mono.Forms
{
	public class FormArchiveManager : MonoForm
	{
		/// <summary>
		/// Executable launched from RESTORY_DIRECTORY by btnRestory_Click.
		/// </summary>
		private const string RESTORY_FILE = "RestoreArchive.exe";

		private MonoLabel label1;
		private MonoButton btnOpen;
		private MonoButton btnDelete;
		private MonoButton btnClose;
		private MonoGridControl gridArchive;
		private MonoButton btnRun;
		private MonoGridColumn dataGridViewTextBoxColumn1;
		private MonoGridColumn CreationDate;
		private MonoCheckEditor chbOnlyLastBaseVersion;
		private MonoButton btnCreateLabel;
		/// <summary>
		/// Argument template; when non-empty, CreateArchiveKey expands it for both runs and
		/// shortcuts.
		/// </summary>
		private readonly string m_archiveKey;
		private readonly AppInfo m_appInfo;

		/// <summary>
		/// Per-user folder that holds the restore tool; btnRestory_Click creates it if it is
		/// missing.
		/// </summary>
		private readonly string RESTORY_DIRECTORY = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "RestoreSmart");

		private MonoButton btnRestory;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		private string m_archivePath;
		/// <summary>
		/// Archives as last scanned; index i must match grid row i for CurrentArchive to resolve
		/// correctly.
		/// </summary>
		private List<ArchiveInfo> m_archives;

		private FormArchiveManager()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public FormArchiveManager(AppInfo appInfo, string archiveKey) : this()
		{
			m_appInfo = appInfo;
			// For example, a config at /home/u/app/app.config gives /home/u/app joined with
			// AppUpdateConstants.ArchiveFolderName.
			this.ArchivePath = Path.Combine(Path.GetDirectoryName(appInfo.AppConfigFilePath), AppUpdateConstants.ArchiveFolderName);
			m_archiveKey = archiveKey;
			btnCreateLabel.Visible = false;
		}

		/// <summary>
		/// Ссылка на папку с архивной версией клиента
		/// </summary>
		public string ArchivePath
		{
			get { return m_archivePath; }
			private set { m_archivePath = value; }
		}

		private ArchiveInfo CurrentArchive
		{
			// Null when no row is active; each read re-resolves the active row.
			get { return gridArchive.ActiveRow == null ? null : m_archives[gridArchive.ActiveRow.Index]; }
		}

		private void FormArchiveManager_Load(object sender, EventArgs e)
		{
			this.chbOnlyLastBaseVersion.Visible = false;

			// Archive folders are matched by the host executable's file name, so each one must
			// contain an executable with that same name.
			// The grid binds a table (rows it can read), and its columns exist once it is bound.
			m_archives = GetArchiveInfoList(this.ArchivePath, Path.GetFileName(AppHostInfo.ExecutableFile));
			var table = new DataTable();
			table.Columns.Add("Name");
			table.Columns.Add("CreationDate", typeof(DateTime));
			// A null creation date becomes DBNull, which the typed DateTime column accepts.
			foreach (ArchiveInfo archive in m_archives)
				table.Rows.Add(archive.Name, (object)archive.CreationDate ?? DBNull.Value);
			gridArchive.DataSource = table;
			// Columns exist only after DataSource is set, so captions are applied after binding.
			this.dataGridViewTextBoxColumn1 = gridArchive.Columns["Name"];
			this.dataGridViewTextBoxColumn1.Header.Caption = "Версия";
			this.CreationDate = gridArchive.Columns["CreationDate"];
			this.CreationDate.Header.Caption = "Дата";
		}

		private void btnRun_Click(object sender, EventArgs e)
		{
			RunApp();
		}

		private void btnOpen_Click(object sender, EventArgs e)
		{
			try
			{
				// Any failure, including having no row selected, is swallowed silently.
				Process.Start("explorer.exe", Path.GetDirectoryName(CurrentArchive.ExecutableFile));
			}
		    catch
		    {
		    }
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			try
			{
				if (CurrentArchive != null)
				{
					MonoDialogResult res = MessageBox.Show("Удалить архив?",
					                                       "Внимание!",
					                                       MonoMessageBoxButtons.YesNo,
					                                       MonoMessageBoxIcon.Warning,
					                                       MonoMessageBoxDefaultButton.Button2);
					if (res == MonoDialogResult.Yes)
					{
						string dirname = Path.GetDirectoryName(CurrentArchive.ExecutableFile);

						// If any file in the folder cannot be opened exclusively, the folder
						// counts as in use and nothing is deleted.
						if (DirLocked(dirname))
						{
							MessageBox.Show(string.Format("Закройте архивную версию программы {0}\nи повторите операцию еще раз.", CurrentArchive.Name), "Внимание!", MonoMessageBoxButtons.OK, MonoMessageBoxIcon.Warning);
						}
						else
						{
							DeleteDirectory(dirname);
							// The list is read again, so the deleted version leaves it.
							FormArchiveManager_Load(sender, e);
						}
					}
				}
			}
			catch (Exception ex)
			{
				string s = "Ошибка при удалении архива." + Environment.NewLine + ex.GetExceptionMessage();
				MessageBox.Show(s, "Внимание!", MonoMessageBoxButtons.OK, MonoMessageBoxIcon.Error);
			}
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void btnCreateLabel_Click(object sender, EventArgs e)
		{
			if (CurrentArchive == null)
				return;

			if (CurrentArchive.Name == null)
				return;

			string destopPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

			string linkPath = destopPath + string.Format("\\{0}  {1}.lnk",
				CurrentArchive.AppName,
				CurrentArchive.Name.Remove(CurrentArchive.Name.LastIndexOf(".")));

			string arg = string.Empty;
			if (!string.IsNullOrEmpty(m_archiveKey))
				arg = CreateArchiveKey(m_archiveKey);

			// When there is no key, arg stays empty and the shortcut gets no arguments.
			PathHelper.CreateShortcut(CurrentArchive.ExecutableFile, arg, linkPath);
		}

		private void gridArchive_CellMouseDoubleClick(object sender, MonoMouseEventArgs e)
		{
			RunApp();
		}

		private void archiveBindingSource_ListChanged(object sender, ListChangedEventArgs e)
		{
			RefreshControls();
		}

		private void chbOnlyLastBaseVersion_CheckedChanged(object sender, EventArgs e)
		{
			if (chbOnlyLastBaseVersion.Checked)
			{
				if (gridArchive.DataSource != null)
				{
					List<ArchiveInfo> newList = new List<ArchiveInfo>();
					// The seed is compared with each entry's base version, so an entry whose base
					// version equals "0.0.0" is never kept.
					string currBaseVersion = "0.0.0";
					// An entry is kept only when its base version differs from the last kept one,
					// so only the first of each consecutive run survives. For base values A, A, B,
					// A it keeps entries 1, 3 and 4.
					foreach (ArchiveInfo archiveInfo in ((List<ArchiveInfo>)(gridArchive.DataSource)))
					{
						string baseVersion = UpdateUtils.BaseVersion(archiveInfo.Version, 3);
						if (!baseVersion.Equals(currBaseVersion))
						{
							newList.Add(archiveInfo);
							currBaseVersion = baseVersion;
						}
					}
					gridArchive.DataSource = newList;
				}
			}
			else
			{
				// Unchecking rescans the disk instead of restoring an earlier list.
				gridArchive.DataSource = GetArchiveInfoList(this.ArchivePath, Path.GetFileName(AppHostInfo.ExecutableFile));
			}
		}

		private void btnRestory_Click(object sender, EventArgs e)
		{
			if (CurrentArchive == null) return;

            if (!Directory.Exists(RESTORY_DIRECTORY)) Directory.CreateDirectory(RESTORY_DIRECTORY);
            string exefilename_Restory = Path.Combine(RESTORY_DIRECTORY, RESTORY_FILE);

            string archpath = Path.GetDirectoryName(CurrentArchive.ExecutableFile);
            string appdir = Path.GetDirectoryName(AppHostInfo.ExecutableFile);
            
            StringBuilder parameters = new StringBuilder();
            parameters.Append(String.Format("<ARCHIVE_PATH>{0}#", archpath));
            parameters.Append(" ");
            parameters.Append(String.Format("<APP_PATH>{0}#", appdir));
            parameters.Append(" ");
            parameters.Append(String.Format("<APP_FILENAME>{0}#", m_appInfo.Name));
            parameters.Append(" ");
            parameters.Append(String.Format("<PROCESSID>{0}#", Process.GetCurrentProcess().Id));

            Process process;

            Process p1 = new Process();
            p1.StartInfo.FileName = exefilename_Restory;
            p1.StartInfo.Arguments = parameters.ToString();
            p1.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            p1.EnableRaisingEvents = true;

            process = p1;

            process.Start();
            // Disposing only releases this handle; the started process keeps running and this form
            // stays open.
            process.Dispose();

        }

		private void RefreshControls()
		{
		}

		private void RunApp()
		{
			try
			{
				Process p = new Process();
				if (!string.IsNullOrEmpty(m_archiveKey))
					p.StartInfo.Arguments = CreateArchiveKey(m_archiveKey);
				p.StartInfo.FileName = CurrentArchive.ExecutableFile;
				p.Start();
				p.Dispose();
				// The form closes only after a successful start; otherwise the error is shown and
				// the form stays open.
				Close();
			}
			catch (Exception ee)
			{
				MessageBox.Show(ee.Message, "Внимание!", MonoMessageBoxButtons.OK, MonoMessageBoxIcon.Error);
			}
		}

		#region Функции работы с файлами

		private bool DirLocked(string dir)
		{
			bool locked = false;
			try
			{
				if (Directory.Exists(dir))
				{
					// The scan returns directories as well as files, so directories are filtered
					// out below.
					ArrayList ar_filesdir = GetFilesDir(dir);
					foreach (string file in ar_filesdir)
					{
						FileAttributes fileattr = File.GetAttributes(file);
						if ((fileattr & FileAttributes.Directory) != FileAttributes.Directory)
						{
							// File.Open with only a mode requests read/write access with no
							// sharing, so it fails when another process holds the file open and
							// also on read-only files.
							using (FileStream stream = File.Open(file, FileMode.Open))
							{ stream.Close(); }
						}
					}
				}
			}
			catch
			{
				// Any exception, including a failed scan, is reported as locked.
				locked = true;
			}
			return locked;
		}

		private void ClearDirectory(string dir)
		{
			DeleteDirectory(dir);
			// Leaves an empty folder at the same path.
			Directory.CreateDirectory(dir);
		}

		private void DeleteDirectory(string dir)
		{
			try
			{
				if (Directory.Exists(dir))
					Directory.Delete(dir, true);
			}
			catch
			{
				// Fallback when the recursive delete fails: each scanned entry is deleted, and on
				// failure its attributes are reset to Normal and the delete is retried. A second
				// failure propagates to the caller.
				ArrayList ar_filesdir = GetFilesDir(dir);
				foreach (string file in ar_filesdir)
				{
					try { File.Delete(file); }
					catch { File.SetAttributes(file, FileAttributes.Normal); File.Delete(file); }
				}
			}
		}

		private ArrayList GetFilesDir(string dir)
		{
			ArrayList alfilesdir = new ArrayList();
			try
			{
				GetFilesDirTemp(dir, alfilesdir);
				return alfilesdir;
			}
			catch (Exception ex)
			{
				// Scan errors are rethrown with the original exception kept as the inner
				// exception.
				throw new Exception("Ошибка при сканировании папки.", ex);
			}
		}

		private void GetFilesDirTemp(string path, ArrayList listfilesdir)
		{
			//сканируем корень
			if (!Directory.Exists(path))
			{
				// A missing path is created rather than reported, so scanning it yields an empty
				// list and leaves an empty folder behind.
				Directory.CreateDirectory(path);
			}
			else
			{
				// Any entry carrying the Directory attribute is recursed into, whatever its other
				// flags (hidden, read-only), and is listed as well.
				string[] array_filesdir = Directory.GetFileSystemEntries(path);
				foreach (string filesdir in array_filesdir)
				{
					FileAttributes fileattr = File.GetAttributes(filesdir);
					if ((fileattr & FileAttributes.Directory) == FileAttributes.Directory) GetFilesDirTemp(filesdir, listfilesdir); //если директория то уходим на докопы!
					// Children are added before their parent directory, so the list runs deepest
					// entries first.
					listfilesdir.Add(filesdir);
				}
			}
		}

		#endregion

		private List<ArchiveInfo> GetArchiveInfoList(string inputDir, string exeFileName)
		{
			try
			{
				List<ArchiveInfo> archiveInfoList = new List<ArchiveInfo>();

				if (Directory.Exists(inputDir))
				{
					string[] directories = Directory.GetDirectories(inputDir);
					foreach (string directory in directories)
					{
						string version;
						// Only subfolders whose name parses as a version count; others are skipped
						// even when they contain the executable.
						if (UpdateUtils.TryParseVersionFromString(new DirectoryInfo(directory).Name, out version, false))
						{
							string exeFile = Path.Combine(directory, exeFileName);
							if (File.Exists(exeFile))
							{
								string name = version;
								// Case-insensitive path match marks the version that is running
								// now.
								if (exeFile.Equals(AppHostInfo.ExecutableFile, StringComparison.CurrentCultureIgnoreCase))
									name += " (вы работаете в данной версии!)";
								ArchiveInfo archiveInfo =
									new ArchiveInfo(name, Path.GetFileNameWithoutExtension(exeFile));
								archiveInfo.Version = new Version(version);
								archiveInfo.ExecutableFile = exeFile;
								archiveInfoList.Add(archiveInfo);
							}
						}
					}
				}

				if (archiveInfoList.Count > 0)
				{
					// Sort uses ArchiveInfo's own ordering; Reverse then makes it descending.
					archiveInfoList.Sort();
					archiveInfoList.Reverse();
				}

				return archiveInfoList;
			}
			catch (Exception)
			{
				// Any failure yields null rather than an empty list.
				return null;
			}
		}

		private string CreateArchiveKey(string key)
		{
			string result = "";
			int startIndex = 0;
			while (key.IndexOf("<", startIndex, StringComparison.Ordinal) != -1)
			{
				int sIndex = key.IndexOf("<", startIndex, StringComparison.Ordinal);
				// Each '<' is expected to be followed by its closing '>'; the search for '>'
				// starts at the same index as the search for '<'.
				int eIndex = key.IndexOf(">", startIndex, StringComparison.Ordinal);
				string tagKey = key.Substring(sIndex + 1, eIndex - sIndex - 1);
				switch (tagKey)
				{
					case "ARCHIVE_PROFILE_PATH":
						result = key.Replace(key.Substring(sIndex, eIndex - sIndex + 1),
                            string.Format("\"{0}_profile\"", Path.GetDirectoryName(CurrentArchive.ExecutableFile)));
						break;
				}

				startIndex = eIndex + 1;
			}
			return result;
		}


		#region Windows Form Designer generated code

		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here; child controls are left to the base
			// class.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FormArchiveManager));
			this.label1 = new MonoLabel();
			this.btnOpen = new MonoButton();
			this.btnDelete = new MonoButton();
			this.btnClose = new MonoButton();
			this.gridArchive = new MonoGridControl();
			this.btnRun = new MonoButton();
			this.chbOnlyLastBaseVersion = new MonoCheckEditor();
			this.btnCreateLabel = new MonoButton();
			this.btnRestory = new MonoButton();
			// 
			// label1
			// 
			this.label1.BackColor = Color.Transparent;
			this.label1.AutoSize = true;
			this.label1.Location = new Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new Size(45, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Архивы";
			// 
			// btnOpen
			// 
			this.btnOpen.Anchor = ((MonoAnchorStyles)((MonoAnchorStyles.Top | MonoAnchorStyles.Right)));
			this.btnOpen.Location = new Point(405, 54);
			this.btnOpen.Name = "btnOpen";
			this.btnOpen.Size = new Size(95, 23);
			this.btnOpen.TabIndex = 3;
			this.btnOpen.Text = "Открыть";
			this.btnOpen.Click += new EventHandler(this.btnOpen_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Anchor = ((MonoAnchorStyles)((MonoAnchorStyles.Top | MonoAnchorStyles.Right)));
			this.btnDelete.Location = new Point(405, 83);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new Size(95, 23);
			this.btnDelete.TabIndex = 4;
			this.btnDelete.Text = "Удалить";
			this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((MonoAnchorStyles)((MonoAnchorStyles.Bottom | MonoAnchorStyles.Right)));
			this.btnClose.Location = new Point(405, 215);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new Size(95, 23);
			this.btnClose.TabIndex = 6;
			this.btnClose.Text = "Закрыть";
			this.btnClose.Click += new EventHandler(this.btnClose_Click);
			// 
			// gridArchive
			// 
			this.gridArchive.Anchor = ((MonoAnchorStyles)((((MonoAnchorStyles.Top | MonoAnchorStyles.Bottom) 
            | MonoAnchorStyles.Left) 
            | MonoAnchorStyles.Right)));
			this.gridArchive.Location = new Point(12, 25);
			this.gridArchive.Name = "gridArchive";
			this.gridArchive.Size = new Size(387, 188);
			this.gridArchive.MouseDoubleClick += new MonoMouseEventHandler(this.gridArchive_CellMouseDoubleClick);
			// 
			// btnRun
			// 
			this.btnRun.Anchor = ((MonoAnchorStyles)((MonoAnchorStyles.Top | MonoAnchorStyles.Right)));
			this.btnRun.Location = new Point(405, 25);
			this.btnRun.Name = "btnRun";
			this.btnRun.Size = new Size(95, 23);
			this.btnRun.TabIndex = 2;
			this.btnRun.Text = "Запустить";
			this.btnRun.Click += new EventHandler(this.btnRun_Click);
			// 
			// chbOnlyLastBaseVersion
			// 
			this.chbOnlyLastBaseVersion.AutoSize = true;
			this.chbOnlyLastBaseVersion.Location = new Point(12, 219);
			this.chbOnlyLastBaseVersion.Name = "chbOnlyLastBaseVersion";
			this.chbOnlyLastBaseVersion.Size = new Size(315, 17);
			this.chbOnlyLastBaseVersion.TabIndex = 1;
			this.chbOnlyLastBaseVersion.TabStop = false;
			this.chbOnlyLastBaseVersion.Text = "Показать только последние основные (базовые) версии";
			this.chbOnlyLastBaseVersion.CheckedChanged += new EventHandler(this.chbOnlyLastBaseVersion_CheckedChanged);
			// 
			// btnCreateLabel
			// 
			this.btnCreateLabel.Anchor = ((MonoAnchorStyles)((MonoAnchorStyles.Top | MonoAnchorStyles.Right)));
			this.btnCreateLabel.Location = new Point(405, 141);
			this.btnCreateLabel.Name = "btnCreateLabel";
			this.btnCreateLabel.Size = new Size(95, 23);
			this.btnCreateLabel.TabIndex = 5;
			this.btnCreateLabel.Text = "Создать ярлык";
			this.btnCreateLabel.Click += new EventHandler(this.btnCreateLabel_Click);
			// 
			// btnRestory
			// 
			this.btnRestory.Anchor = ((MonoAnchorStyles)((MonoAnchorStyles.Top | MonoAnchorStyles.Right)));
			this.btnRestory.Location = new Point(405, 112);
			this.btnRestory.Name = "btnRestory";
			this.btnRestory.Size = new Size(95, 23);
			this.btnRestory.TabIndex = 7;
			this.btnRestory.Text = "Восстановить";
			this.btnRestory.Click += new EventHandler(this.btnRestory_Click);
			// 
			// FormArchiveManager
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
			this.Size = new System.Drawing.Size(512, 248);
			this.Controls.Add(this.btnRestory);
			this.Controls.Add(this.btnCreateLabel);
			this.Controls.Add(this.chbOnlyLastBaseVersion);
			this.Controls.Add(this.btnRun);
			this.Controls.Add(this.gridArchive);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.btnOpen);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = Allabex.Core.MonoControls.MonoFormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormArchiveManager";
			this.ShowInTaskbar = false;
			this.StartPosition = Allabex.Core.MonoControls.MonoFormStartPosition.CenterParent;
			this.Text = "Менеджер архивов";
			this.Load += new EventHandler(this.FormArchiveManager_Load);
		}

		#endregion
	}
}
