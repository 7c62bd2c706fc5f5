/*
 * Deletes a server job after a Yes/No confirmation, then refreshes the selected node. It takes the
 * navigator controller and a property table that must hold job_name for the prompt and job_id for
 * the delete call.
 */
using System;
using System.Collections;
using Allabex.Core;
using Allabex.Core.Plugins;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;


namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR", "PROPERTIES")]
    class DeleteJob : Plugin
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
            var navigatorController = (SqlAdminNavigatorController)argumentsList[0];
            var hash = (Hashtable)argumentsList[1];
            // The node is captured before the dialog, so the refresh targets the node that was
            // selected when the command started.
            var node = navigatorController.GetSelectedNode();
            if (ChooseBox.Show(string.Format("Вы уверены что хотите удалить задачу '{0}'?", hash["job_name"]), "Удаление задачи", ChooseBoxButtons.YesNo, ChooseIcons.Question) == ChooseBoxDialogResult.Yes)
            {
                // hash["job_id"] must be non-null here or ToString throws. A No answer skips both
                // the delete and the refresh.
                DBServerOperationsController.DeleteJob(hash["job_id"].ToString());
                navigatorController.RefreshNode(node);
            }
            return null;
        }
    }
}
