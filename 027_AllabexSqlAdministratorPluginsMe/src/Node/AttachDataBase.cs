/*
 * Menu plugin that attaches a database through a modal form and then refreshes the navigator tree
 * so the new database appears. Its only argument is the navigator controller. The form collects
 * the details and exposes the resulting name as NewDbName, which the refresh receives.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Plugins;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.WinViews.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    /// <summary>
    /// Подключает базу данных
    /// </summary>
    [PluginArguments("NAVIGATOR")]
    class AttachDataBase : Plugin
    {
        /// <summary>
        /// Rejects a null list and any count other than one, since InternalExec reads only index 0.
        /// </summary>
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

            FormAttachBase frmCreateUser = new FormAttachBase();
            // Cancelling or closing the form with any result but OK leaves the tree untouched.
            if (frmCreateUser.ShowDialog() == DialogResult.OK)
            {
                object node = nc.GetSelectedNode();
                NavigatorLeaf nodeLeaf = nc.GetNodeLeaf(node);
                // If the selected node is of type ucDatabases, its parent is refreshed; from any
                // other node type the node itself is refreshed, and in both cases NewDbName is
                // passed along.
                if (nodeLeaf.SqlAdminNodeType == SqlAdminNodeType.ucDatabases)
                    nc.RefreshParentNode(node, frmCreateUser.NewDbName);
                else
                    nc.RefreshNode(node, frmCreateUser.NewDbName);
            }

            return null;
        }
    }
}
