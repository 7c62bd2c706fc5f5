using System.Collections.Specialized;
using System.Windows.Forms;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects.DataHelpers;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
    /// <summary>
    /// Adds a role to an analysis-services database, or edits one (its name, description, rights and
    /// members, one per line).
    /// </summary>
    public class FormSSASEditRole : ServerDialog
    {
        private readonly string m_databaseName;
        private readonly string m_roleId;
        private readonly TextBox m_name;
        private readonly TextBox m_description;
        private readonly CheckBox m_administer;
        private readonly CheckBox m_process;
        private readonly CheckBox m_readDefinition;
        private readonly TextBox m_members;
        private StringCollection m_oldMembers = new StringCollection();

        /// <param name="databaseName">The database.</param>
        /// <param name="roleId">The role edited; empty to add one.</param>
        /// <param name="roleName">Name of the role edited; empty to add one.</param>
        public FormSSASEditRole(string databaseName, string roleId, string roleName)
        {
            m_databaseName = databaseName;
            m_roleId = roleId;
            Text = string.IsNullOrEmpty(roleId) ? "Добавление роли" : string.Format("Роль {0}", roleName);
            Size = new System.Drawing.Size(520, 420);
            m_name = AddRow("Имя:", new TextBox { Text = roleName });
            m_description = AddRow("Описание:", new TextBox());
            m_administer = AddRow(null, new CheckBox { Text = "Полный доступ (администрирование)", AutoSize = true });
            m_process = AddRow(null, new CheckBox { Text = "Обработка базы данных", AutoSize = true });
            m_readDefinition = AddRow(null, new CheckBox { Text = "Чтение определения", AutoSize = true });
            AddRow(null, new Label { Text = "Участники (по одному в строке):", AutoSize = true });
            m_members = AddFill(new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical });
            if (!string.IsNullOrEmpty(roleId))
                Load += (s, e) => RunInBackground(() => SsasOperationsController.GetRoleProperties(databaseName, roleId), ShowRole);
        }

        private void ShowRole(object result)
        {
            var role = (RoleProperties)result;
            m_name.Text = role.Name;
            m_description.Text = role.Description;
            m_administer.Checked = role.Administer;
            m_process.Checked = role.Process;
            m_readDefinition.Checked = role.ReadDefinition;
            m_oldMembers = role.Members ?? new StringCollection();
            var members = new string[m_oldMembers.Count];
            m_oldMembers.CopyTo(members, 0);
            m_members.Lines = members;
        }

        protected override string Validate()
        {
            return string.IsNullOrEmpty(m_name.Text) ? "Не указано имя роли" : null;
        }

        protected override object Execute()
        {
            var members = new StringCollection();
            foreach (var line in m_members.Lines)
                if (line.Trim().Length > 0 && !members.Contains(line.Trim()))
                    members.Add(line.Trim());
            if (string.IsNullOrEmpty(m_roleId))
                return SsasOperationsController.AddRole(m_databaseName, m_name.Text, m_description.Text, m_administer.Checked, m_process.Checked, m_readDefinition.Checked, members);
            var toAdd = new StringCollection();
            var toRemove = new StringCollection();
            foreach (var member in members)
                if (!m_oldMembers.Contains(member))
                    toAdd.Add(member);
            foreach (var member in m_oldMembers)
                if (!members.Contains(member))
                    toRemove.Add(member);
            return SsasOperationsController.EditRole(m_databaseName, m_roleId, m_name.Text, m_description.Text, m_administer.Checked, m_process.Checked, m_readDefinition.Checked, toAdd, toRemove);
        }

        protected override bool Completed(object result)
        {
            var ssas = (SSASResult)result;
            if (!ssas.Success)
                ChooseBox.Show(ssas.Message, Text, ChooseBoxButtons.OK, ChooseIcons.Error);
            return ssas.Success;
        }
    }
}
