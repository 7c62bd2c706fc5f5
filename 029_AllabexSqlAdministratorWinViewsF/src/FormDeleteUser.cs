/*
 * Dialog that deletes a list of users from a database. It shows their names, warns when the
 * caller's own account was requested, and offers to drop the matching logins too. Execute passes
 * the whole list and the checkbox state to one delete call. On a true result Completed raises
 * UserDeleted and then reports the count.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
    /// <summary>
    /// Deletes users of a database, and optionally their SQL Server logins; the current user's own
    /// account is not among them (the caller has taken it out and says so).
    /// </summary>
    public class FormDeleteUser : ServerDialog
    {
        private readonly string m_databaseName;
        private readonly List<string> m_users;
        private readonly CheckBox m_deleteLogins;

        public FormDeleteUser(string databaseName, List<string> users, bool isMyAccount)
        {
            m_databaseName = databaseName;
            // The list is kept by reference, and its Count is used in the final message.
            m_users = users;
            Text = "Удаление пользователей";
            Size = new System.Drawing.Size(460, 320);
            OkButton.Text = "Удалить";
            var list = AddFill(new ListBox());
            foreach (var user in users)
                list.Items.Add(user);
            if (isMyAccount)
                AddRow(null, new Label { Text = "Собственная учётная запись не удаляется.", AutoSize = true, ForeColor = System.Drawing.Color.DarkRed });
            m_deleteLogins = AddRow(null, new CheckBox { Text = "Удалить также имена входа SQL Server", AutoSize = true });
        }

        /// <summary>
        /// The users were deleted.
        /// </summary>
        public event EventHandler UserDeleted;

        protected override string WaitMessage
        {
            get { return "Пожалуйста подождите, идет удаление пользователей..."; }
        }

        protected override object Execute()
        {
            return DBServerOperationsController.DeleteUser(m_databaseName, m_users, m_deleteLogins.Checked);
        }

        protected override bool Completed(object result)
        {
            if (!(bool)result)
                return false;
            // Copying the delegate before the null check means a handler removed in between cannot
            // cause a call on null.
            var handler = UserDeleted;
            if (handler != null)
                handler(this, EventArgs.Empty);
            // The count shown is that of the list passed in, not a number returned by the server.
            ChooseBox.Show(string.Format("Удалено пользователей: {0}", m_users.Count), "Удаление пользователей", ChooseBoxButtons.OK, ChooseIcons.Information);
            return true;
        }
    }
}
