using System;
using System.Collections;
using System.Collections.Generic;
using Allabex.Core.DomainObjects;
using Allabex.Core.Plugins;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews.Forms;
using Infragistics.Win.UltraWinGrid;
using Allabex.Core.Utils;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    /// <summary>
    /// Плугин для удаления пользователя
    /// </summary>
    [PluginArguments("NAVIGATOR", "PROPERTIES", "GRID")]
    class DeleteUser : Plugin
    {
        /// <summary>
        /// Kept in a field because the UserDeleted handler needs the controller after the dialog
        /// closes.
        /// </summary>
        private SqlAdminNavigatorController m_navigatorController; //контроллер
        /// <summary>
        /// Captured before the dialog opens so the refresh targets the node the deletion started
        /// from, even if selection changes.
        /// </summary>
        private object m_node; //выделенный узел
        protected override void CheckArguments(ArrayList argumentsList)
        {
            if (argumentsList == null)
                throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");

            if (argumentsList.Count != 3)
                throw new Exception("Неверное число аргументов вызова");
        }

        protected override object InternalExec(ArrayList argumentsList)
        {
            m_navigatorController = (SqlAdminNavigatorController)argumentsList[0];
            Hashtable hash = (Hashtable)argumentsList[1]; //строка грида в виде hashtable
            UltraGrid m_grid = (UltraGrid)argumentsList[2];

            //взять название пользователя на который указывает курсор на гриде
            string userName = hash["NAME"].ToString();

            //лист с пользователями которые нужно удалить
            List<string> deleteUsers = new List<string>();

            //тут проверяем чекбоксы, если кто-то отметится - добавится в лист на удаление
            m_grid.UpdateData();

            // The CHECKED column index is read from the first row and reused for every row; an
            // empty grid gives -1 and skips the checkbox scan.
            int indexCheck = (m_grid.Rows.Count > 0)
                    ? m_grid.Rows[0].Cells.IndexOf("CHECKED")
                    : -1;
            if (indexCheck >= 0)
            {
                foreach (UltraGridRow row in m_grid.Rows)
                {
                    try
                    {
                        // Rows whose cells cannot be read or converted are skipped silently by the
                        // empty catch, so one bad row does not stop the scan.
                        var o = row.Cells[indexCheck].Value;
                        var name = ((object)row.Cells["NAME"].Value).ToString();
                        // A checked value of 1 marks the row; duplicate names are added once.
                        if (Convert.ToInt32(o) == 1 && !deleteUsers.Contains(name))
                        {
                            deleteUsers.Add(name);
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
            }

            // With nothing checked, only the user under the cursor is deleted.
            if (deleteUsers.Count == 0)
            {
                deleteUsers.Add(userName);
            }


            //выбранный узел
            m_node = m_navigatorController.GetSelectedNode();

            //проверяем себя
            bool isMyAccount = false;
            string currentUserName = DBServerOperationsController.GetCurrentUsername();
            foreach (var user in deleteUsers)
            {
                // Comparison ignores case, so "Admin" and "admin" count as the current account.
                if (string.Compare(user, currentUserName, true) == 0)
                {
                    isMyAccount = true;
                    break;
                }
            }

            //было указано на удаление своего аккаунта
            if (isMyAccount)
            {
                //удаляем из листа свой аккаунт
                deleteUsers.RemoveAll(u => string.Compare(u, currentUserName, true) == 0);

                //может не остаться ни одного пользователя на удаление
                if (deleteUsers.Count == 0)
                {
                    // Reached only when the current account was the sole candidate; returns false
                    // and no dialog opens.
                    ChooseBox.Show("Нельзя удалить свой аккаунт",
                                   "Внимание",
                                   ChooseBoxButtons.Ok,
                                   ChooseIcons.Information);
                    return false;
                }
            }

            //диалог удаления
            FormDeleteUser frmDelete = new FormDeleteUser(m_navigatorController.GetNodeDB(m_node),
                                                          deleteUsers,
                                                          isMyAccount);
            // The node is refreshed only when the form reports a deletion, not on every close.
            frmDelete.UserDeleted += (FormOnUserDeleted);
            frmDelete.ShowDialog();

            return null;
        }

        private void FormOnUserDeleted(object sender, EventArgs args)
        {
            m_navigatorController.RefreshNode(m_node);
        }
    }
}
