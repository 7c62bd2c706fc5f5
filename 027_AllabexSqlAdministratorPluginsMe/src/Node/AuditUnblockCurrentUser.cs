/*
 * Menu plugin that unblocks one or more users chosen in a list. It receives the navigator
 * controller and an array of property tables, one per user, and asks for confirmation. It then
 * collects each user's UID and passes them all to the controller in a single call with the block
 * flag false. Finally it refreshes the selected node.
 */
using System.Collections;
using Allabex.Core.Plugins;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using System.Collections.Generic;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR", "VALUES")]
    public class AuditUnblockCurrentUser : Plugin
    {
        protected override void CheckArguments(ArrayList argumentsList)
        {
            if (argumentsList == null)
                throw new System.ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");

            if (argumentsList.Count != 2)
                throw new System.Exception("Неверное число аргументов вызова");
        }

        protected override object InternalExec(ArrayList argumentsList)
        {
            var nc = (SqlAdminNavigatorController)argumentsList[0];
            var users = (Hashtable[])argumentsList[1];

            // A null or empty selection ends the command silently, before any prompt is shown.
            if (users == null || users.Length == 0) return null;

            string message;

            // One user is named in the prompt; for several users only the count appears, so three
            // selected rows give a prompt containing '3'.
            if (users.Length == 1)
            {
                message = string.Format("Вы действительно хотите разблокировать пользователя '{0}' ?", users[0]["NAME"]);
            }
            else
            {
                message = string.Format("Вы действительно хотите разблокировать '{0}' пользователей(я) ?", users.Length);
            }

            // Any answer other than Yes cancels the command without changes.
            if (ChooseBox.Show(message, "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Question) != ChooseBoxDialogResult.Yes) return null;

            // Each table must hold a UID entry; a missing one makes ToString throw before anything
            // is unblocked.
            var usersToUnlock = new List<string>();
            foreach (var user in users)
            {
                usersToUnlock.Add(user["UID"].ToString());
            }

            object node = nc.GetSelectedNode();
            string dataBase = nc.GetNodeDB(node);

            // All collected UIDs are unblocked at once in the database of the selected node, with
            // false as the block flag.
            nc.SetBlockDbUser(dataBase, usersToUnlock.ToArray(), false);

            nc.RefreshNode(node);
            return null;
        }
    }
}
