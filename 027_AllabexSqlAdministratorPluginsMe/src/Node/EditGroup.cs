/*
 * Navigator command that opens the group editor for a selected group row. It reads the group's
 * name, numeric UID and NOTE_ID from the row and opens the form on the selected node's database.
 * The node is refreshed unless the form is cancelled. The form can look up arguments through
 * ResolverArgument, which answers from the controller field set at the start of InternalExec.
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
using Allabex.SqlAdministrator.Views;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR", "PROPERTIES")]
    internal class EditGroup : Plugin
    {
        /// <summary>
        /// Kept in a field so ResolverArgument can return it when the form asks while open.
        /// </summary>
        private SqlAdminNavigatorController m_navigatorController;

        protected override void CheckArguments(ArrayList argumentsList)
        {
            if (argumentsList == null)
            {
                throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");
            }

            if (argumentsList.Count != 2)
            {
                throw new Exception("Неверное число аргументов вызова");
            }
        }

        protected override object InternalExec(ArrayList argumentsList)
        {

            m_navigatorController = (SqlAdminNavigatorController)argumentsList[0];
            Hashtable row = (Hashtable)argumentsList[1];

            object selectedNode = m_navigatorController.GetSelectedNode();
            string name = row["NAME"].ToString();
            // UID is turned into a string before conversion: a row value of 5 or "5" gives 5, and
            // non-numeric text throws FormatException.
            int uid = Convert.ToInt32(row["UID"].ToString());
            string noteId = row["NOTE_ID"].ToString();
            string selectedDB = m_navigatorController.GetNodeDB(selectedNode);


            var groupForm = new FormEditGroup(selectedDB, uid, name, noteId);
            // Must be set before ShowDialog so the form can resolve arguments while it is open.
            groupForm.ArgumentResolver = new ArgumentValueGetter(ResolverArgument);

            // Any result other than Cancel refreshes the node.
            if (groupForm.ShowDialog() != DialogResult.Cancel)
            {
                m_navigatorController.RefreshNode(selectedNode);
            }

            return null;

        }

        /// <summary>
        /// Answers the form's argument lookups: only the key NAVIGATOR is known and returns the
        /// controller; any other key returns null.
        /// </summary>
        private object ResolverArgument(string key)
        {
            switch (key)
            {
                case "NAVIGATOR": return m_navigatorController;
            }
            return null;
        }
    }

}
