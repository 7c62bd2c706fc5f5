/*
 * Menu plugin that edits a job in a modal form opened for the job_id taken from the property
 * table, and then refreshes the navigator so the changes show.
 */
using System;
using System.Collections;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Plugins;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.WinViews.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR", "PROPERTIES")]
    class EditJob : Plugin
    {
        protected override void CheckArguments(ArrayList argumentsList)
        {
            if (argumentsList == null)
                throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");

            if (argumentsList.Count != 2)
                throw new Exception("Неверное число аргументов вызова");
        }

        protected override object InternalExec(ArrayList argumentsList)
        {
            SqlAdminNavigatorController nc = (SqlAdminNavigatorController)argumentsList[0];
            object node = nc.GetSelectedNode();
            // The leaf is read before the form opens, so the type check below uses the node that
            // was selected when the command started.
            NavigatorLeaf nodeLeaf = nc.GetNodeLeaf(node);
            Hashtable properties = (Hashtable)argumentsList[1];

            // A missing job_id entry makes ToString throw before the form is created.
            string job_id = properties["job_id"].ToString();

            FormAddEditJob nodeProperties = new FormAddEditJob(job_id);
            if (nodeProperties.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // When the selected node is of type ucJob, its parent is refreshed with the form's
                // NewJobName; for other node types the node itself is refreshed. If the form does
                // not return OK, nothing is refreshed.
                if (nodeLeaf.SqlAdminNodeType == SqlAdminNodeType.ucJob)
                    nc.RefreshParentNode(node, nodeProperties.NewJobName);
                else
                    nc.RefreshNode(node);
            }

            return null;
        }
    }
}
