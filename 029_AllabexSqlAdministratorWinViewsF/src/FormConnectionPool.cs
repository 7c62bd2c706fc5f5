/*
 * Dialog that lists the connections to one database and disconnects the selected one. The grid is
 * filled in the background on load. Execute takes the login from the first cell of the current row
 * and disconnects it, optionally killing its processes. The table handed to Completed then
 * replaces the grid's contents.
 */
using System.Data;
using System.Windows.Forms;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
    /// <summary>
    /// The connections of a database, with disconnecting a user (and killing the user's processes).
    /// </summary>
    public class FormConnectionPool : ServerDialog
    {
        private readonly string m_databaseName;
        private readonly DataGridView m_connections;
        private readonly CheckBox m_killProcess;

        public FormConnectionPool(string databaseName)
        {
            m_databaseName = databaseName;
            Text = string.Format("Подключения к базе данных {0}", databaseName);
            Size = new System.Drawing.Size(720, 420);
            m_connections = AddFill(new DataGridView { ReadOnly = true, AllowUserToAddRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, RowHeadersVisible = false });
            // Killing the user's processes is checked by default.
            m_killProcess = AddRow(null, new CheckBox { Text = "Завершить процессы пользователя", AutoSize = true, Checked = true });
            OkButton.Text = "Отключить";
            CloseButton.Text = "Закрыть";
            Load += (s, e) => RunInBackground(() => DBServerOperationsController.GetConnections(databaseName), ShowConnections);
        }

        protected override string Validate()
        {
            // Single, full-row selection makes CurrentRow the one connection that is acted on.
            return m_connections.CurrentRow == null ? "Не выбрано подключение" : null;
        }

        protected override object Execute()
        {
            // The login is read from the first column, so the connection table must keep it first.
            var login = m_connections.CurrentRow.Cells[0].Value.ToString();
            return DBServerOperationsController.DeleteConnection(m_databaseName, login, m_killProcess.Checked);
        }

        /// <summary>
        /// The window stays open with the connections left.
        /// </summary>
        protected override bool Completed(object result)
        {
            ShowConnections(result);
            return false;
        }

        private void ShowConnections(object connections)
        {
            // A result that is not a DataTable clears the grid.
            m_connections.DataSource = connections as DataTable;
        }
    }
}
