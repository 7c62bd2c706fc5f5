/*
 * Menu plugin that turns a user's roaming profile into the base profile. It reads the user name
 * from the NAME property and the database from the selected node. It checks through
 * DBServerOperationsController that a roaming profile exists, and only then copies it and reports
 * success.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Allabex.Core.Plugins;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.Core.Utils;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    /// <summary>
    /// Плугин для создания стандартного профиля из универсального профиля
    /// </summary>
    [PluginArguments("NAVIGATOR", "PROPERTIES")]
    class ProfileCopyToBase : Plugin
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
            Hashtable properties = (Hashtable)argumentsList[1];

            object node = nc.GetSelectedNode();
            string userName = properties["NAME"].ToString();
            string dbName = nc.GetNodeDB(node);

            // Without a roaming profile the user sees an error, nothing is copied, and the method
            // returns false rather than null.
            if (!DBServerOperationsController.ProfileCheckMove(dbName, userName))
            {
                ChooseBox.Show("У пользователя отсутствует перемещаемый профиль.", "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Error);
                return false;
            }
            else
            {
                // The success message is shown only after the copy call returns; if the copy
                // throws, no message appears.
                DBServerOperationsController.ProfileCopyToBase(dbName, userName);
                ChooseBox.Show("Профиль пользователя сделан базовым", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Info);
            }

            return null;
        }
    }
}
