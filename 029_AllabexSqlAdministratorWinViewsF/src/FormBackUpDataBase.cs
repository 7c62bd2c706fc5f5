/*
 * Dialog that backs up one database to a file on the server. On load the server's default backup
 * folder is fetched in the background and fills the folder box if it is still empty. The file name
 * defaults to the database name plus a timestamp to the minute. BackupPath joins folder and file
 * and is used both for the backup call and for the success message.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
    /// <summary>
    /// Makes a backup of a database into a file in a folder of the server (by default the server's
    /// backup folder, the file named after the database and the date).
    /// </summary>
    public class FormBackUpDataBase : ServerDialog
    {
        private readonly string m_databaseName;
        private readonly TextBox m_folder;
        private readonly TextBox m_file;

        public FormBackUpDataBase(string databaseName)
        {
            m_databaseName = databaseName;
            Text = string.Format("Резервная копия базы данных {0}", databaseName);
            Size = new System.Drawing.Size(560, 200);
            m_folder = AddServerPath("Папка на сервере:", FormServerFolder.Mode.folder, null);
            // The timestamp is taken when the dialog is built, giving a name of the form
            // Sales_yyyyMMdd_HHmm.bak for database Sales.
            m_file = AddRow("Имя файла:", new TextBox { Text = string.Format("{0}_{1:yyyyMMdd_HHmm}.bak", databaseName, DateTime.Now) });
            Load += (s, e) => RunInBackground(() => DBServerOperationsController.GetDefaultBackupsSettings(), result =>
            {
                var settings = result as DataTable;
                // Only the first column of the first row is used, and a folder already typed is
                // not overwritten.
                if (settings != null && settings.Rows.Count > 0 && string.IsNullOrEmpty(m_folder.Text))
                    m_folder.Text = settings.Rows[0][0].ToString();
            });
        }

        /// <summary>
        /// Full name of the backup file on the server.
        /// </summary>
        public string BackupPath
        {
            get
            {
                // Trailing separators are trimmed first so none is doubled. A slash is used only
                // when the folder has slashes and no backslashes, otherwise a backslash; e.g.
                // 'E:\Bak\' gives 'E:\Bak\x.bak', '/var/bak/' gives '/var/bak/x.bak', and an empty
                // folder gives just 'x.bak'.
                var folder = m_folder.Text.TrimEnd('\\', '/');
                var separator = folder.Contains("/") && !folder.Contains("\\") ? "/" : "\\";
                return folder.Length == 0 ? m_file.Text : folder + separator + m_file.Text;
            }
        }

        protected override string WaitMessage
        {
            get { return "Пожалуйста подождите, идет резервное копирование базы данных..."; }
        }

        protected override string Validate()
        {
            return string.IsNullOrEmpty(m_file.Text) ? "Не указано имя файла резервной копии" : null;
        }

        protected override object Execute()
        {
            return DBServerOperationsController.BackUpDataBase(m_databaseName, BackupPath);
        }

        protected override bool Completed(object result)
        {
            // A false result returns false without showing any message.
            if (!(bool)result)
                return false;
            ChooseBox.Show(string.Format("Резервная копия базы данных '{0}' сохранена в файл {1}", m_databaseName, BackupPath), "Резервная копия", ChooseBoxButtons.OK, ChooseIcons.Information);
            return true;
        }
    }
}
