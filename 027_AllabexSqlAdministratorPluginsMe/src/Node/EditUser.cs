/*
 * Navigator command that edits a selected user row by opening the user form prefilled from it. On
 * OK it refreshes the node, writes the new admin flags and note id back into the same row, and
 * returns that row.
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

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR", "PROPERTIES")]
    class EditUser : Plugin
    {
        protected override void CheckArguments(ArrayList argumentsList)
        {
            if (argumentsList == null)
            {
                throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");
            }

            // Requires the navigator controller and the selected user row, in that order.
            if (argumentsList.Count != 2)
            {
                throw new Exception("Неверное число аргументов вызова");
            }
        }

        protected override object InternalExec(ArrayList argumentsList)
        {

            SqlAdminNavigatorController navigatorController = (SqlAdminNavigatorController)argumentsList[0];
            Hashtable userRow = (Hashtable)argumentsList[1];
            object selectedNode = navigatorController.GetSelectedNode();

            // UID and the three ADM_ flags go through Convert.ToInt32 on the raw value, so a null
            // flag becomes 0. A missing NAME or NOTE_ID throws on ToString.
            FormEditUser editUserForm = new FormEditUser(navigatorController.GetNodeDB(selectedNode),
                        Convert.ToInt32(userRow["UID"]), userRow["NAME"].ToString(),
                        Convert.ToInt32(userRow["ADM_SYS"]), Convert.ToInt32(userRow["ADM_ARM"]),
                        Convert.ToInt32(userRow["ADM_BANK"]), userRow["NOTE_ID"].ToString());

            // Anything but OK returns null and leaves the row untouched.
            if (editUserForm.ShowDialog() != DialogResult.OK)
            {
                return null;
            }

            navigatorController.RefreshNode(selectedNode);
            //rebind
            userRow["ADM_ARM"] = editUserForm.NewAdmArm;
            userRow["ADM_SYS"] = editUserForm.NewAdmSys;
            userRow["ADM_BANK"] = editUserForm.NewAdmBank;
            userRow["NOTE_ID"] = editUserForm.NewNoteId;
            return userRow;

        }
    }

}
