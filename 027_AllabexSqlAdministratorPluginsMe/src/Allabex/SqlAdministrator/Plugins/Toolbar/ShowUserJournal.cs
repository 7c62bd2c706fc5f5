/*
 * Toolbar plugin that shows one user's journal as HTML in a modal window. The host validates the
 * argument list with CheckArguments and then calls InternalExec. InternalExec casts the navigator
 * controller and the user's property table, and asks the controller for that user's journal in the
 * selected node's database. It then shows the returned HTML code in an HtmlForm titled with the
 * user's name.
 */
using System;
using System.Collections;

using Allabex.Core.Plugins;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.Core.WinViews.Forms;
using Allabex.Core.Utils;

namespace Allabex.SqlAdministrator.Plugins.Toolbar
{
    /// <summary>
    /// Показывает журнал пользователя
    /// </summary>
    [PluginArguments("NAVIGATOR", "PROPERTIES")]
    public class ShowUserJournal : Plugin
    {
        /// <summary>
        /// Rejects a null list with ArgumentNullException and any count other than two with a plain
        /// Exception, so InternalExec can index 0 and 1 without range checks.
        /// </summary>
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

            // A null property table means no user is selected; the user gets a warning and no
            // journal is requested.
            if (argumentsList[1] == null)
            {
                ChooseBox.Show("Необходимо выбрать пользователя", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning);
                return null;
            }

            Hashtable properties = (Hashtable)argumentsList[1];
            var node = nc.GetSelectedNode();
            var dataBase = nc.GetNodeDB(node);

            // UID picks the user for the journal request, while NAME only titles the window; a
            // missing UID entry gives null, and ToString then throws before any form opens.
            var html = nc.GetUserJournal(dataBase, properties["UID"].ToString());
            var frmHtml = new HtmlForm(string.Format("Журнал пользователя {0}", properties["NAME"]), html.HtmlCode, false);
            frmHtml.ShowDialog();

            return null;
        }
    }
}
