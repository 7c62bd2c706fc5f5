using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
    /// <summary>
    /// The SQL console: query tabs (<see cref="FormSQLQueryTabForm"/>) on a database chosen from the
    /// server's databases; a toolbar runs the query of the active tab (results in a grid, as text or
    /// to a file), cancels it, opens and saves query files.
    /// </summary>
    public class FormSQLQuery : Form
    {
        /// <summary>
        /// How the results of a query are shown.
        /// </summary>
        public enum QueryResultsMode
        {
            Grid,
            Text,
            File
        }

        private readonly TabControl m_tabs = new TabControl { Dock = DockStyle.Fill };
        private readonly ToolStripComboBox m_database = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
        private readonly ToolStripComboBox m_mode = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly string m_databaseName;
        private int m_tabNumber;

        public FormSQLQuery(string databaseName)
        {
            m_databaseName = databaseName;
            Text = "Консоль SQL";
            Size = new Size(900, 640);
            Icon = Properties.Resources.ks_sql;
            var toolbar = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
            toolbar.Items.Add(new ToolStripButton("Новый запрос", null, (s, e) => AddTab(null, null)));
            toolbar.Items.Add(new ToolStripButton("Открыть...", null, (s, e) => OpenQuery()));
            toolbar.Items.Add(new ToolStripButton("Сохранить...", null, (s, e) => SaveQuery()));
            toolbar.Items.Add(new ToolStripSeparator());
            toolbar.Items.Add(new ToolStripLabel("База данных:"));
            toolbar.Items.Add(m_database);
            m_mode.Items.AddRange(new object[] { "В таблицу", "В текст", "В файл" });
            m_mode.SelectedIndex = 0;
            toolbar.Items.Add(m_mode);
            toolbar.Items.Add(new ToolStripButton("Выполнить (F5)", null, (s, e) => ExecuteQuery()));
            toolbar.Items.Add(new ToolStripButton("Остановить", null, (s, e) => { if (ActiveTab != null) ActiveTab.CancelExecute(); }));
            Controls.Add(m_tabs);
            Controls.Add(toolbar);
            KeyPreview = true;
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.F5)
                {
                    ExecuteQuery();
                    e.Handled = true;
                }
            };
            Load += (s, e) => LoadDatabases();
            AddTab(null, null);
        }

        /// <summary>
        /// The query tab shown.
        /// </summary>
        public FormSQLQueryTabForm ActiveTab
        {
            get { return m_tabs.SelectedTab == null ? null : (FormSQLQueryTabForm)m_tabs.SelectedTab.Tag; }
        }

        /// <summary>
        /// Adds a query tab with the query (of the file).
        /// </summary>
        public FormSQLQueryTabForm AddTab(string query, string fileName)
        {
            var form = new FormSQLQueryTabForm { TopLevel = false, FormBorderStyle = FormBorderStyle.None, Dock = DockStyle.Fill, FileName = fileName };
            var page = new TabPage(fileName == null ? string.Format("Запрос {0}", ++m_tabNumber) : Path.GetFileName(fileName)) { Tag = form };
            page.Controls.Add(form);
            m_tabs.TabPages.Add(page);
            m_tabs.SelectedTab = page;
            form.Show();
            if (query != null)
                form.SetQuery(query);
            return form;
        }

        private void LoadDatabases()
        {
            try
            {
                foreach (DataRow row in DBServerOperationsController.GetDataBaseNameList().Rows)
                    m_database.Items.Add(row[0].ToString());
            }
            catch (Exception ex)
            {
                ErrorHelper.ShowError("Получение списка баз данных", ex);
            }
            if (!string.IsNullOrEmpty(m_databaseName) && !m_database.Items.Contains(m_databaseName))
                m_database.Items.Insert(0, m_databaseName);
            if (m_database.Items.Count > 0)
                m_database.SelectedItem = string.IsNullOrEmpty(m_databaseName) ? m_database.Items[0] : m_databaseName;
        }

        private void ExecuteQuery()
        {
            var tab = ActiveTab;
            if (tab == null || tab.InWork)
                return;
            tab.ExecuteQuery((QueryResultsMode)m_mode.SelectedIndex, (string)m_database.SelectedItem ?? m_databaseName);
        }

        private void OpenQuery()
        {
            using (var dialog = new OpenFileDialog { Filter = "Запросы SQL (*.sql)|*.sql|Все файлы (*.*)|*.*" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    AddTab(File.ReadAllText(dialog.FileName), dialog.FileName);
            }
        }

        private void SaveQuery()
        {
            var tab = ActiveTab;
            if (tab == null)
                return;
            using (var dialog = new SaveFileDialog { Filter = "Запросы SQL (*.sql)|*.sql|Все файлы (*.*)|*.*", FileName = tab.FileName ?? "query.sql" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                File.WriteAllText(dialog.FileName, tab.GetQuery());
                tab.FileName = dialog.FileName;
                m_tabs.SelectedTab.Text = Path.GetFileName(dialog.FileName);
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            foreach (TabPage page in m_tabs.TabPages)
                ((FormSQLQueryTabForm)page.Tag).CancelExecute();
            base.OnFormClosing(e);
        }
    }
}
