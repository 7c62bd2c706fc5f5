using System.Windows.Forms;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects.DataHelpers;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
    /// <summary>
    /// Makes a backup of an analysis-services database into a file, optionally compressed and
    /// encrypted with a password.
    /// </summary>
    public class FormSSASBackupDB : ServerDialog
    {
        private readonly string m_databaseName;
        private readonly TextBox m_file;
        private readonly CheckBox m_overwrite;
        private readonly CheckBox m_pack;
        private readonly CheckBox m_encrypt;
        private readonly TextBox m_password;

        public FormSSASBackupDB(string databaseName)
        {
            m_databaseName = databaseName;
            Text = string.Format("Резервная копия базы данных {0}", databaseName);
            Size = new System.Drawing.Size(500, 260);
            m_file = AddRow("Файл:", new TextBox { Text = databaseName + ".abf" });
            m_overwrite = AddRow(null, new CheckBox { Text = "Перезаписать файл", AutoSize = true, Checked = true });
            m_pack = AddRow(null, new CheckBox { Text = "Сжать", AutoSize = true, Checked = true });
            m_encrypt = AddRow(null, new CheckBox { Text = "Зашифровать", AutoSize = true });
            m_password = AddRow("Пароль:", new TextBox { UseSystemPasswordChar = true, Enabled = false });
            m_encrypt.CheckedChanged += (s, e) => m_password.Enabled = m_encrypt.Checked;
        }

        protected override string Validate()
        {
            if (string.IsNullOrEmpty(m_file.Text))
                return "Не указан файл резервной копии";
            return m_encrypt.Checked && string.IsNullOrEmpty(m_password.Text) ? "Не указан пароль" : null;
        }

        protected override object Execute()
        {
            return SsasOperationsController.BackupDB(m_databaseName, m_file.Text, m_overwrite.Checked, m_pack.Checked, m_encrypt.Checked, m_password.Text);
        }

        protected override bool Completed(object result)
        {
            var ssas = (SSASResult)result;
            ChooseBox.Show(ssas.Message, Text, ChooseBoxButtons.OK, ssas.Success ? ChooseIcons.Information : ChooseIcons.Error);
            return ssas.Success;
        }
    }
}
