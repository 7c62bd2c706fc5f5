/*
 * Renames the database behind the selected node. It asks for a new name, checks that nobody is
 * connected and that no database already has that name, and only then asks the server to rename
 * it. On success the node's Name property, Name and Text are all set to the new name in place,
 * without refreshing the tree.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using Allabex.Core.Configuration;
using Allabex.Core.Plugins;
using Allabex.SQLAdmin.Forms;
using Allabex.SQLAdmin.Share;

namespace Allabex.SQLAdmin.Plugins
{
    [PluginArgumentsAttribute("NODE,NAVIGATOR")]
    internal class RenameDataBase : IPlugin
    {
        private PluginCallBack m_pluginCallBack;

        #region IPlugin Members

        public object Execute(ArrayList argumentsList)
        {
            var node = (NavigatorItem)argumentsList[0];
            var navMngr = (NavigatorManager)argumentsList[1];

            string databaseName = navMngr.GetDatabaseNameForNode(node);
            string newDatabaseName;
            FormRenameDataBase form = new FormRenameDataBase(databaseName);
            form.ShowDialog();

            // Any result other than OK cancels the rename before any server call.
            if (form.DialogResult == DialogResult.OK)
                newDatabaseName = form.NewDataBaseName;
            else
                return null;

            //Проверка на конекшены
            string connectionNumber = DbServerService.ConnectionNumber(databaseName);

            // A null connection count stops the command before the remaining checks and the
            // rename.
            if (connectionNumber == null)
                return false;

            int connectionCount = int.Parse(connectionNumber);
            // Any open connection blocks the rename and opens the processes form for the current
            // name.
            if (connectionCount > 0)
            {
                MessageBox.Show("База данных используется пользователями! Переименование не возможно!", "Ошибка",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                FormDataBaseProcessesInfo processesInfoForm = new FormDataBaseProcessesInfo(databaseName);
                processesInfoForm.ShowDialog();
                return null;
            }
            //Проверка на существование базы с таким именем
            bool existsDataBase = DbServerService.IfExistsDataBase(newDatabaseName);

            // The name clash check runs only after the connection check has passed.
            if (existsDataBase)
            {
                MessageBox.Show("База данных с таким именем уже существует!", "Ошибка",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            DataSet dataSet = DbServerService.RenameDataBase(databaseName, newDatabaseName);

            // A missing or empty DataSet counts as success; when tables come back, the node stays
            // unchanged and no message appears.
            if (dataSet == null || dataSet.Tables.Count == 0)
            {
                string message = String.Format("База данных '{0}' успешно переименована!", databaseName);
                MessageBox.Show(message, "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
                node.Properties["Name"] = node.Name = node.Text = newDatabaseName;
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
