/*
 * Navigator command that blocks one or more selected logins in the database of the selected node.
 * It takes the navigator controller and an array of login rows and asks the user to confirm. It
 * then collects each row's UID and NAME into pairs and passes them to the controller's
 * SetBlockLogin with true as the last argument. The returned HTML report appears in a modal window
 * and the node is refreshed. An empty selection or a declined prompt does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Allabex.Core.Plugins;
using Allabex.Core.Utils;
using Allabex.Core.Multithreading;
using Allabex.Core.DomainControllers.UI;

using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.WinViews.Forms;
using Allabex.Core.WinViews.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR", "VALUES")]
    public class AuditBlockCurrentLogin : Plugin
    {
        /// <summary>
        /// Requires exactly two arguments, read by position: the navigator controller at index 0,
        /// then the selected rows.
        /// </summary>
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
            SqlAdminNavigatorController navigatorController = (SqlAdminNavigatorController)argumentsList[0];
            Hashtable[] logins = ((Hashtable[])argumentsList[1]);

            // A null or empty selection exits before any prompt, so nothing is blocked.
            if (logins == null || logins.Length == 0)
            {
                return null;
            }

            string mesage;

            // A single login is named in the prompt; for several, only the count is shown, e.g.
            // three rows give a prompt quoting 3.
            if (logins.Length == 1)
            {
                mesage = string.Format("Вы действительно хотите заблокировать имя входа '{0}' ?", logins[0]["NAME"]);
            }
            else
            {
                mesage = string.Format("Вы действительно хотите заблокировать {0} имя(ен) входа ?", logins.Length);
            }

            var result = ChooseBox.Show(mesage, "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Question);
            if (result != ChooseBoxDialogResult.Yes)
            {
                return null;
            }

            var usersList = new List<string[]>();

            foreach (Hashtable row in logins)
            {
                // Each row becomes a two-element array {UID, NAME}; a row lacking either key
                // yields null and throws on ToString.
                usersList.Add(new string[] { row["UID"].ToString(), row["NAME"].ToString() });
            }

            object selectedNode = navigatorController.GetSelectedNode();
            // The target database comes from the currently selected navigator node, not from the
            // rows.
            string selectedDB = navigatorController.GetNodeDB(selectedNode);

            Core.DomainObjects.HtmlResult htmlResult = navigatorController.SetBlockLogin(selectedDB, usersList.ToArray(), true);
            var htmlForm = new HtmlForm("Результат", htmlResult.HtmlCode, false);
            htmlForm.ShowDialog();

            // Refreshes the node after the report dialog closes, so its list shows the changed
            // logins.
            navigatorController.RefreshNode(selectedNode);
            return null;
        }
    }

}
