/*
 * Plugin that opens the group edit form for the selected node's database and, when it closes with
 * OK, refreshes the selected node with the new group name.
 */
using System.Diagnostics.CodeAnalysis;
using Allabex.Core.Plugins;
using Allabex.Core.WinViews;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews.Forms;
using System;
using System.Collections;
using System.Windows.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    /// <summary>
    /// Класс реализует создание группы.
    /// </summary>
    [PluginArguments("NAVIGATOR")]
    class CreateGroup : Plugin
    {
        
        [ExcludeFromCodeCoverage]
        protected override void CheckArguments(ArrayList argumentsList)
        {
            if (argumentsList == null)
                throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");
            if (argumentsList.Count != 1)
                throw new Exception("Неверное число аргументов вызова");
        }

        protected override object InternalExec(ArrayList argumentsList)
        {
            var controller = (SqlAdminNavigatorController)argumentsList[0];
            // This node is used only to find the database; the refresh below reads the selected
            // node again.
            object node = controller.GetSelectedNode();


            var formNew = new FormEditGroup(controller.GetNodeDB(node));
            formNew.ShowDialog();

            // ShowDialog has returned by this point, so the form's DialogResult property holds the
            // value the dialog closed with.
            if (formNew.DialogResult == DialogResult.OK)
            {
                // Re-reading the selection means the node refreshed is whatever is selected after
                // the form closes.
                controller.RefreshNode(controller.GetSelectedNode(), formNew.NewGroupName);                
            }
            return null;
        }
       
    }
}
