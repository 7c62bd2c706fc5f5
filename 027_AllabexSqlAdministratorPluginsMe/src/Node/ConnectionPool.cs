/*
 * Menu plugin that opens a modal window showing server connections for the database of the node
 * selected in the navigator; its only argument is the navigator controller.
 */
using System;
using System.Collections;

using Allabex.Core.Plugins;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    /// <summary>
    /// Показывает соединения к серверу
    /// </summary>
    [PluginArguments("NAVIGATOR")]
    class ConnectionPool : Plugin
    {
        protected override void CheckArguments(ArrayList argumentsList)
        {
            if (argumentsList == null)
                throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");

            if (argumentsList.Count != 1)
                throw new Exception("Неверное число аргументов вызова");
        }

        protected override object InternalExec(ArrayList argumentsList)
        {
            SqlAdminNavigatorController nc = (SqlAdminNavigatorController)argumentsList[0];
            object node = nc.GetSelectedNode();

            // The database name is taken from the selected node at the moment of the call, and the
            // form receives only this name.
            FormConnectionPool frmPool = new FormConnectionPool(nc.GetNodeDB(node));
            frmPool.ShowDialog();

            return null;
        }
    }
}
