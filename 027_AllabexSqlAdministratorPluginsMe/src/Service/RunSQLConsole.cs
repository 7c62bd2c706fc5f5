/*
 * Service command that opens a SQL query window on the selected node's database without blocking
 * and returns at once.
 */
using System;
using System.Collections;

using Allabex.Core.Plugins;

using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Service
{
    [PluginArguments("NAVIGATOR")]
    class RunSQLConsole : Plugin
    {
        protected override void CheckArguments(ArrayList argumentsList)
        {
            if (argumentsList == null)
            {
                throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");
            }

            // Only the navigator controller is expected.
            if (argumentsList.Count != 1)
            {
                throw new Exception("Неверное число аргументов вызова");
            }
        }

        protected override object InternalExec(ArrayList argumentsList)
        {
            SqlAdminNavigatorController navigatorController = (SqlAdminNavigatorController)argumentsList[0];
            object selectedNode = navigatorController.GetSelectedNode();
            FormSQLQuery form = new FormSQLQuery(navigatorController.GetNodeDB(selectedNode));

            // Handed to WinViews.AddQueryForm before it is shown; Show does not block, so each
            // call opens a further console window.
            WinViews.WinViews.AddQueryForm(form);

            form.Show();
            return null;
        }
    }
}
