using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
    /// <summary>
    /// Chooses a workstation (АРМ) of the list: its key (first column) and name (second column).
    /// </summary>
    public class FormArmSelector : ServerDialog
    {
        private readonly ListBox m_arms;

        public FormArmSelector(DataTable arms)
        {
            Text = "Выбор АРМ";
            Size = new System.Drawing.Size(420, 360);
            m_arms = AddFill(new ListBox { DisplayMember = "Value" });
            foreach (DataRow row in arms.Rows)
                m_arms.Items.Add(new KeyValuePair<int, string>(Convert.ToInt32(row[0]), Convert.ToString(row[arms.Columns.Count > 1 ? 1 : 0])));
            m_arms.DoubleClick += (s, e) => OkButton.PerformClick();
        }

        /// <summary>
        /// Selects the workstation of the key.
        /// </summary>
        public void SelectArm(int key)
        {
            for (int i = 0; i < m_arms.Items.Count; i++)
                if (((KeyValuePair<int, string>)m_arms.Items[i]).Key == key)
                    m_arms.SelectedIndex = i;
        }

        /// <summary>
        /// The chosen workstation; key 0 when none is chosen.
        /// </summary>
        public KeyValuePair<int, string> GetSelectedArm()
        {
            return m_arms.SelectedItem == null ? new KeyValuePair<int, string>(0, null) : (KeyValuePair<int, string>)m_arms.SelectedItem;
        }

        protected override string Validate()
        {
            return m_arms.SelectedItem == null ? "Не выбран АРМ" : null;
        }
    }
}
