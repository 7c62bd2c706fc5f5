/*
 * Navigator command that opens the report server editor for the selected row's LINK value, on the
 * server and database of the selected node. The node is refreshed only when the dialog returns OK.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Allabex.Core.Plugins;
using Allabex.Core.Utils;
using Allabex.Core.Multithreading;
using Allabex.Core.DomainControllers.UI;

using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.WinViews.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR", "PROPERTIES")]
    class EditReportServer : Plugin
    {
        protected override void CheckArguments(ArrayList argumentsList)
        {
            if (argumentsList == null)
            {
                throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");
            }

            // Requires the navigator controller and the selected report server row, in that order.
            if (argumentsList.Count != 2)
            {
                throw new Exception("Неверное число аргументов вызова");
            }
        }

        protected override object InternalExec(ArrayList argumentsList)
        {

            SqlAdminNavigatorController navigatorController = (SqlAdminNavigatorController)argumentsList[0];
            Hashtable reportServerRow = (Hashtable)argumentsList[1];


            object selectedNode = navigatorController.GetSelectedNode();
            string selectedServer = navigatorController.GetNodeServer(selectedNode);
            string selectedDB = navigatorController.GetNodeDB(selectedNode);
            // LINK must be in the row; a missing key yields null and makes ToString throw before
            // the form opens.
            string sLink = reportServerRow["LINK"].ToString();

            FormEditReportServer reportServerForm = new FormEditReportServer(selectedServer, selectedDB, sLink);
            WinViews.Utils.SetIconFormNode(reportServerForm, selectedNode);
            if (reportServerForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Other dialog results leave the navigator as it was.
                navigatorController.RefreshNode(selectedNode);
            }
            return null;

        }
    }
}
