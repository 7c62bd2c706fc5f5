/*
 * Menu plugin that restores users of a database through a modal form after a confirmation. It
 * works in two modes. With a navigator controller it takes the database from the selected node and
 * refreshes that node afterwards. Without one it takes the database name directly from the second
 * argument.
 */
using System;
using System.Collections;
using Allabex.Core.Plugins;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR", "DBNAME")]
    class RestoreUsers : Plugin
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
            // The question defaults to the second button, and any answer but Yes ends the command
            // before the arguments are read.
            ChooseBoxDialogResult chRes = ChooseBox.Show("Вы уверены, что хотите запустить восстановление пользователей?",
                        "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Error, ChooseBoxDefaultButton.Second);

            if (chRes != ChooseBoxDialogResult.Yes) return null;

            // The soft cast yields null when the first argument is not a navigator controller, and
            // that null selects the DBNAME path below.
            SqlAdminNavigatorController nc = argumentsList[0] as SqlAdminNavigatorController;

            object node = null;
            string dataBase;

            if (nc != null)
            {
                node = nc.GetSelectedNode();
                dataBase = nc.GetNodeDB(node);
            }
            else
            {
                // If the second argument is not a string, the database name becomes null and is
                // still passed to the form.
                dataBase = argumentsList[1] as string;
            }

            FormRestoreUsers frm = new FormRestoreUsers(dataBase);
            frm.ShowDialog();

            // The refresh happens only in the navigator case, where node holds the selection taken
            // before the form opened.
            if (nc != null)
                nc.RefreshNode(node);

            return null;
        }
    }
}
