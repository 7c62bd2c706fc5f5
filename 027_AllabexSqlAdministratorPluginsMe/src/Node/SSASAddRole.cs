/*
 * Creates a role in an SSAS database through the role edit form. The database name is the Name of
 * the selected node's leaf rather than the value from GetNodeDB, and the form gets empty strings
 * for its other two values. On OK, the parent of the selected node is refreshed with the
 * neighbour's name for selection. Otherwise nothing changes, and null is returned in both cases.
 */
using Allabex.Core.Plugins;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.WinViews.Forms;
using System;
using System.Collections;
using System.Windows.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
	/// <summary>
    /// Создание новой роли в базе данных SSAS
	/// </summary>
	[PluginArguments("NAVIGATOR")]
    class SSASAddRole : Plugin
	{
        /// <summary>
        /// Only a one-item list passes; a null list throws ArgumentNullException.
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
            SqlAdminNavigatorController navigatorController = (SqlAdminNavigatorController)argumentsList[0];

            //Выбранный узел
            object selectedNode = navigatorController.GetSelectedNode();
            //Элемент выбранного узла
            NavigatorLeaf selectedNodeLeaf = navigatorController.GetNodeLeaf(selectedNode);

            //Имя БД выбранного узла
            string dataBaseName = selectedNodeLeaf.Name;

            FormSSASEditRole formAddRole = new FormSSASEditRole(dataBaseName, String.Empty, String.Empty);

            if (formAddRole.ShowDialog() == DialogResult.OK)
                navigatorController.RefreshParentNode(selectedNode, navigatorController.GetNeighbourNodeName(selectedNode));

            return null;
		}
	}
}
