/*
 * Dialog that links a database to a messaging server. On load the servers found for the database
 * fill a drop-down list in the background, and the first one is preselected. Validate refuses to
 * continue with nothing selected, and Execute connects the selected server.
 */
using System.Windows.Forms;
using Allabex.SqlAdministrator.DomainControllers;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
    /// <summary>
    /// Connects a database to one of the messaging servers found for it.
    /// </summary>
    public class FormConnectMessagingServer : ServerDialog
    {
        private readonly string m_databaseName;
        private readonly ComboBox m_servers;

        public FormConnectMessagingServer(string databaseName)
        {
            m_databaseName = databaseName;
            Text = "Подключение сервера сообщений";
            Size = new System.Drawing.Size(460, 160);
            m_servers = AddRow("Сервер сообщений:", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
            Load += (s, e) => RunInBackground(() => DBServerOperationsController.SearchMessagingServers(databaseName), result =>
            {
                var servers = result as string[];
                // A null result leaves the list empty, which makes Validate report that no server
                // was found.
                if (servers == null)
                    return;
                m_servers.Items.AddRange(servers);
                if (servers.Length > 0)
                    m_servers.SelectedIndex = 0;
            });
        }

        protected override string Validate()
        {
            return m_servers.SelectedItem == null ? "Не найдено ни одного сервера сообщений" : null;
        }

        protected override object Execute()
        {
            return DBServerOperationsController.ConnectMessagingServers(m_databaseName, (string)m_servers.SelectedItem);
        }

        protected override bool Completed(object result)
        {
            // The connect call's result is read as a bool and returned unchanged.
            return (bool)result;
        }
    }
}
