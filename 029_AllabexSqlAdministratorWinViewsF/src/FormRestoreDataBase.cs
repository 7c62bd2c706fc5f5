using System.Collections;
using System.Data;
using System.Windows.Forms;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
    /// <summary>
    /// Restores a database from a backup file on the server: the files of the backup are listed with
    /// the place each is restored to (editable); the database name defaults to the node's.
    /// </summary>
    public class FormRestoreDataBase : ServerDialog
    {
        private const string LOGICAL = "LogicalName";
        private const string PHYSICAL = "PhysicalName";
        private readonly TextBox m_path;
        private readonly TextBox m_name;
        private readonly DataGridView m_files;
        private readonly CheckBox m_restoreUsers;

        /// <param name="files">Files of the database (logical and physical names), or null.</param>
        /// <param name="baseName">The database restored by default.</param>
        public FormRestoreDataBase(DataTable files, string baseName)
        {
            Text = "Восстановление базы данных";
            Size = new System.Drawing.Size(640, 420);
            m_path = AddServerPath("Файл резервной копии:", FormServerFolder.Mode.file, "*.bak");
            m_name = AddRow("Имя базы данных:", new TextBox { Text = baseName });
            m_restoreUsers = AddRow(null, new CheckBox { Text = "Пересоздать пользователей базы данных", AutoSize = true, Checked = true });
            m_files = AddFill(new DataGridView { AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, RowHeadersVisible = false });
            ShowFiles(files);
            m_path.Leave += (s, e) =>
            {
                var path = m_path.Text;
                if (path.Length > 0)
                    RunInBackground(() => DBServerOperationsController.GetBackUpFileInfo(path), result => ShowFiles(result as DataTable));
            };
        }

        /// <summary>
        /// The users of the restored database are to be created again (linked to the server's logins).
        /// </summary>
        public bool RestoreUsers
        {
            get { return m_restoreUsers.Checked; }
        }

        /// <summary>
        /// Name of the restored database, once restored.
        /// </summary>
        public string NewDbName { get; private set; }

        protected override string WaitMessage
        {
            get { return "Пожалуйста подождите, идет восстановление базы данных..."; }
        }

        private void ShowFiles(DataTable files)
        {
            if (files == null || !files.Columns.Contains(LOGICAL) || !files.Columns.Contains(PHYSICAL))
                return;
            m_files.DataSource = files.DefaultView.ToTable(false, LOGICAL, PHYSICAL);
            m_files.Columns[LOGICAL].ReadOnly = true;
            m_files.Columns[LOGICAL].HeaderText = "Файл";
            m_files.Columns[PHYSICAL].HeaderText = "Восстановить в";
        }

        protected override string Validate()
        {
            if (string.IsNullOrEmpty(m_path.Text))
                return "Не указан файл резервной копии";
            return string.IsNullOrEmpty(m_name.Text) ? "Не указано имя базы данных" : null;
        }

        protected override object Execute()
        {
            m_files.EndEdit();
            var files = new Hashtable();
            var table = m_files.DataSource as DataTable;
            if (table != null)
                foreach (DataRow row in table.Rows)
                    files[row[LOGICAL].ToString()] = row[PHYSICAL].ToString();
            return DBServerOperationsController.RestoreDataBase(m_name.Text, m_path.Text, files, 0);
        }

        protected override bool Completed(object result)
        {
            NewDbName = m_name.Text;
            ChooseBox.Show(string.Format("База данных '{0}' восстановлена.", NewDbName), "Восстановление базы данных", ChooseBoxButtons.OK, ChooseIcons.Information);
            return true;
        }
    }
}
