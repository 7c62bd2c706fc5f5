/*
 * Detaches the database named by the selected navigator node after two confirmations, refusing
 * while the server reports open connections to it. The arguments arrive as the node first and the
 * navigator manager second, in the order the attribute declares.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using Allabex.Core.Plugins;
using Allabex.SQLAdmin.Forms;
using Allabex.SQLAdmin.Share;

namespace Allabex.SQLAdmin.Plugins
{
    [PluginArgumentsAttribute("NODE,NAVIGATOR")]
    internal class DetachDataBase : IPlugin
    {
        private PluginCallBack m_pluginCallBack;

        #region IPlugin Members

        public object Execute(ArrayList argumentsList)
        {
            var node = (NavigatorItem)argumentsList[0];
            var navMngr = (NavigatorManager)argumentsList[1];
            // The node's own Name is taken as the database name.
            string databaseName = node.Name;

            string message = String.Format("Вы действительно хотите отсоединить базу '{0}'?", databaseName);
            DialogResult yesNo = MessageBox.Show(message, "Внимание", MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
                                                 MessageBoxDefaultButton.Button2);
            if (yesNo != DialogResult.Yes)
                return null;


            // A second prompt guards against an accidental detach; like the first, it defaults to
            // No.
            yesNo = MessageBox.Show("Вы уверены?", "Внимание", MessageBoxButtons.YesNo, MessageBoxIcon.Information,
                                    MessageBoxDefaultButton.Button2);
            if (yesNo != DialogResult.Yes)
                return false;

            //Проверка на конекшены
            string connectionNumber = DbServerService.ConnectionNumber(databaseName);

            // A null connection count ends the command without detaching.
            if (connectionNumber == null)
                return false;

            int connectionCount = int.Parse(connectionNumber);
            // Any open connection blocks the detach, and the processes form for that database is
            // shown instead.
            if (connectionCount > 0)
            {
                MessageBox.Show("База данных используется пользователями! Удаление не возможно!", "Ошибка",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                var processesInfoForm = new FormDataBaseProcessesInfo(databaseName);
                processesInfoForm.ShowDialog();
                return null;
            }

            DataSet dataSet = DbServerService.DetachDataBase(databaseName);

            // A missing or empty DataSet counts as success, and the parent node is refreshed so
            // the detached database drops out of the tree. When tables come back, nothing is shown
            // and nothing is refreshed.
            if (dataSet == null || dataSet.Tables.Count == 0)
            {
                navMngr.RefreshNode((NavigatorItem)node.Parent);
                string okMessage = String.Format("База данных '{0}' успешно отсоединена!", databaseName);
                MessageBox.Show(okMessage, "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            return null;
        }

        public bool SupportsOffline
        {
            get { return true; }
        }

        public PluginCallBack PluginCallBack
        {
            set { m_pluginCallBack = value; }
        }
        #endregion

    }
}
