/*
 * Dialog that attaches a database to the server from its primary data file. On load the owner list
 * is filled in the background from the server's sysadmins. Typing a path prefills the database
 * name, and leaving the path box fetches the files recorded in that primary file into the grid.
 * Execute packs the primary path and the other listed files into a numbered Hashtable and passes
 * it with the name and owner to the attach call. Completed records the name and tells the user.
 */
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
    /// <summary>
    /// Attaches a database from its primary data file on the server: the files of the database are
    /// read from the primary file, the name defaults to the file's.
    /// </summary>
    public class FormAttachBase : ServerDialog
    {
        private readonly TextBox m_path;
        private readonly TextBox m_name;
        private readonly ComboBox m_owner;
        private readonly DataGridView m_files;

        public FormAttachBase()
        {
            Text = "Подключение базы данных";
            Size = new System.Drawing.Size(620, 400);
            m_path = AddServerPath("Основной файл (mdf):", FormServerFolder.Mode.file, "*.mdf");
            m_name = AddRow("Имя базы данных:", new TextBox());
            m_owner = AddRow("Владелец:", new ComboBox { DropDownStyle = ComboBoxStyle.DropDown });
            m_files = AddFill(new DataGridView { ReadOnly = true, AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, RowHeadersVisible = false });
            // The name is filled only while it is empty, so a name the user typed is kept; e.g.
            // path D:\Data\Sales.mdf gives Sales.
            m_path.TextChanged += (s, e) =>
            {
                if (string.IsNullOrEmpty(m_name.Text) && m_path.Text.Length > 0)
                    m_name.Text = Path.GetFileNameWithoutExtension(m_path.Text.Replace('\\', '/'));
            };
            // Files are read on Leave rather than on every keystroke, so one server query runs per
            // edit of the path.
            m_path.Leave += (s, e) => ReadFiles();
            Load += (s, e) => RunInBackground(() => DBServerOperationsController.GetSysAdmins(), result =>
            {
                var admins = result as DataSet;
                // A null result or an empty DataSet leaves the owner list empty; the drop-down
                // still accepts typed text.
                if (admins == null || admins.Tables.Count == 0)
                    return;
                foreach (DataRow row in admins.Tables[0].Rows)
                    m_owner.Items.Add(row[0].ToString());
            });
        }

        /// <summary>
        /// Name of the attached database, once attached.
        /// </summary>
        public string NewDbName { get; private set; }

        private void ReadFiles()
        {
            var path = m_path.Text;
            if (string.IsNullOrEmpty(path))
                return;
            RunInBackground(() => DBServerOperationsController.MdfInfo(path), result =>
            {
                var info = result as DataSet;
                // The last table of the result is shown when there is one. A result that is not
                // usable clears the grid, which Execute then treats as no extra files.
                m_files.DataSource = info != null && info.Tables.Count > 0 ? info.Tables[info.Tables.Count - 1] : null;
            });
        }

        protected override string Validate()
        {
            if (string.IsNullOrEmpty(m_path.Text))
                return "Не указан основной файл базы данных";
            if (string.IsNullOrEmpty(m_name.Text))
                return "Не указано имя базы данных";
            return null;
        }

        protected override object Execute()
        {
            // Key 0 always holds the primary file; the other files get keys 1, 2, … in grid order.
            var files = new Hashtable();
            files[0] = m_path.Text;
            var table = m_files.DataSource as DataTable;
            if (table != null && table.Columns.Contains("filename"))
            {
                var index = 1;
                foreach (DataRow row in table.Rows)
                {
                    var file = row["filename"].ToString().Trim();
                    // The primary file is skipped if it appears again in the list, compared
                    // trimmed and without case, so it is not passed twice; e.g. rows for the path
                    // and for log.ldf give {0: path, 1: log.ldf}.
                    if (!string.Equals(file, m_path.Text, System.StringComparison.OrdinalIgnoreCase))
                        files[index++] = file;
                }
            }
            return DBServerOperationsController.AttachDataBase(m_name.Text, m_owner.Text, files);
        }

        protected override bool Completed(object result)
        {
            // The name is recorded only here, so NewDbName stays null if the attach never
            // completes.
            NewDbName = m_name.Text;
            ChooseBox.Show(string.Format("База данных '{0}' подключена.", NewDbName), "Подключение базы данных", ChooseBoxButtons.OK, ChooseIcons.Information);
            return true;
        }
    }
}
