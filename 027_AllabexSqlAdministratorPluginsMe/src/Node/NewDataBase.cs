/*
 * Menu plugin that creates a database through a modal form and then refreshes the navigator tree
 * so the new database appears. Its only argument is the navigator controller. The form exposes the
 * created name as NewDbName, which the refresh receives.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Plugins;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.WinViews.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    /// <summary>
    /// Создает базу данных
    /// </summary>
    [PluginArguments("NAVIGATOR")]
    class NewDataBase : Plugin
    {
        /// <summary>
        /// Rejects a null list and any count other than one, since only index 0 is read.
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
            
            FormCreateBase frmCreateUser = new FormCreateBase();
            // Any result other than OK leaves the tree unchanged.
            if (frmCreateUser.ShowDialog() == DialogResult.OK)
            {
                object node = nc.GetSelectedNode();
                NavigatorLeaf nodeLeaf = nc.GetNodeLeaf(node);
                // With a ucDatabases node selected the parent is refreshed; otherwise the selected
                // node is refreshed, and both calls pass NewDbName.
                if (nodeLeaf.SqlAdminNodeType == SqlAdminNodeType.ucDatabases)
                    nc.RefreshParentNode(node, frmCreateUser.NewDbName);
                else
                    nc.RefreshNode(node, frmCreateUser.NewDbName);
            }

            return null;
        }
    }
}
