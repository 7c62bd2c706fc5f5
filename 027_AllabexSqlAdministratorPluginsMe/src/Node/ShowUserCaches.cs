/*
 * Menu plugin that opens a modal window with user caches for the database of the node selected in
 * the navigator; its only argument is the navigator controller.
 */
using System;
using System.Collections;

using Allabex.Core.Plugins;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    /// <summary>
    /// Просмотр кэшей
    /// </summary>
    [PluginArguments("NAVIGATOR")]
    class ShowUserCaches : Plugin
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
            
            // The database name is resolved from the selected node at the moment of the call, and
            // the form receives only this name.
            FormUserCaches nodeProperties = new FormUserCaches(nc.GetNodeDB(node));
            nodeProperties.ShowDialog();

            return null;
        }
    }
}
