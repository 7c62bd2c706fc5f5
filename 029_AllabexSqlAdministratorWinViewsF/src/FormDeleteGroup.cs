/*
 * Confirmation dialog for deleting one group of a database. It only shows the question. Execute
 * calls the delete with the stored names, and Completed returns that call's bool result.
 */
using System.Windows.Forms;
using Allabex.SqlAdministrator.DomainControllers;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
    /// <summary>
    /// Deletes a group (database role) after the user confirms.
    /// </summary>
    public class FormDeleteGroup : ServerDialog
    {
        private readonly string m_databaseName;
        private readonly string m_groupName;

        public FormDeleteGroup(string databaseName, string groupName)
        {
            m_databaseName = databaseName;
            m_groupName = groupName;
            Text = "Удаление группы";
            Size = new System.Drawing.Size(420, 160);
            // The OK button is relabelled as the delete action, so pressing it is the
            // confirmation.
            OkButton.Text = "Удалить";
            AddRow(null, new Label { Text = string.Format("Удалить группу '{0}' из базы данных '{1}'?", groupName, databaseName), AutoSize = true });
        }

        protected override object Execute()
        {
            return DBServerOperationsController.DeleteGroup(m_databaseName, m_groupName);
        }

        protected override bool Completed(object result)
        {
            return (bool)result;
        }
    }
}
