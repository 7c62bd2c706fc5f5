/*
 * Navigator command that restores an SSAS database. When the selected node is a database, the form
 * opens for that database's code and, on OK, refreshes through RefreshParentNode with the new
 * name. For any other node an empty form opens and the node itself is refreshed.
 */
using System;
using System.Collections;

using Allabex.Core.Plugins;
using Allabex.Core.DomainObjects.Nodes;

using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR")]
    class SSASRestoreBD : Plugin
    {
        protected override void CheckArguments(ArrayList argumentsList)
        {
            if (argumentsList == null)
            {
                throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");
            }

            if (argumentsList.Count != 1)
            {
                throw new Exception("Неверное число аргументов вызова");
            }
        }

        protected override object InternalExec(ArrayList argumentsList)
        {
            SqlAdminNavigatorController navigatorController = (SqlAdminNavigatorController)argumentsList[0];
            object selectedNode = navigatorController.GetSelectedNode();
            // The leaf supplies both the node type and, for databases, the Code passed to the
            // form.
            DomainObjects.NavigatorLeaf leaf = navigatorController.GetNodeLeaf(selectedNode);

            FormSSASRestoreDB restoreForm;

            if (leaf.SqlAdminNodeType == DomainObjects.SqlAdminNodeType.DataBase)
            {
                restoreForm = new FormSSASRestoreDB(leaf.Code);
                if (restoreForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Passes NewSSASName so the refresh can take in the name the restore produced.
                    navigatorController.RefreshParentNode(selectedNode, restoreForm.NewSSASName);
                }
            }
            else
            {
                restoreForm = new FormSSASRestoreDB();
                if (restoreForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    navigatorController.RefreshNode(selectedNode);
                }
            }
            return null;
        }
    }
}
