/*
 * Menu plugin that shows the properties of an Analysis Services server in a modal form; the server
 * is identified by the Name of the selected navigator leaf.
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
    [PluginArguments("NAVIGATOR")]
    class SSASProperties : Plugin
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
            NavigatorLeaf nodeLeaf = nc.GetNodeLeaf(node);

            // The properties arrive as a single string, and the form receives it unchanged.
            string properties = SsasOperationsController.GetServerProperties(nodeLeaf.Name);
            // A null or empty string opens no form and shows no message; the command just ends.
            if (string.IsNullOrEmpty(properties))
                return null;

            FormServerProperties nodeProperties = new FormServerProperties(properties);
            nodeProperties.ShowDialog();

            return null;
        }
    }
}
