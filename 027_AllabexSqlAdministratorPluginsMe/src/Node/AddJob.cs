/*
 * Menu plugin that opens the job add/edit form and, when it closes with OK, refreshes the
 * navigator so the new job appears. It refreshes the parent node or the selected node, depending
 * on the selected node's type.
 */
using System.Diagnostics.CodeAnalysis;
using Allabex.Core.Plugins;
using Allabex.Core.WinViews;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews.Forms;
using System;
using System.Collections;
using Allabex.SqlAdministrator.DomainObjects;
using System.Windows.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR")]
    class AddJob : Plugin
    {
        [ExcludeFromCodeCoverage]
        protected override void CheckArguments(ArrayList argumentsList)
        {
            if (argumentsList == null)
                throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");
            // Exactly one argument, the navigator controller, is accepted.
            if (argumentsList.Count != 1)
                throw new Exception("Неверное число аргументов вызова");
        }

        protected override object InternalExec(ArrayList argumentsList)
        {
            var controller = (SqlAdminNavigatorController)argumentsList[0];

            var formAEJob = new FormAddEditJob();
            // The selected node is read only after the dialog returns OK, so the refresh targets
            // whatever is selected at that moment.
            if (formAEJob.ShowDialog() == DialogResult.OK)
            {
                object node = controller.GetSelectedNode();
                NavigatorLeaf selectedNodeLeaf = controller.GetNodeLeaf(node);

                // When a job category is selected, its parent is refreshed with the new job name;
                // for any other node type the selected node itself is refreshed.
                if (selectedNodeLeaf.SqlAdminNodeType == SqlAdminNodeType.JobCategory)
                {
                    controller.RefreshParentNode(node, formAEJob.NewJobName);
                }
                else
                {
                    controller.RefreshNode(node, formAEJob.NewJobName);
                }
            }
            // Null is returned both after a refresh and on cancel.
            return null;
        }
    }
}
