/*
 * Shows the server processes that use one database in a list and lets the user end a selected one.
 * The database name given to the constructor is kept in a field and read by every refresh. The
 * list is filled on Load and again after Refresh or a confirmed kill, each time by reloading the
 * whole table from DbServerService.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Allabex.Core.Logging;
using Infragistics.Win.Misc;
using Allabex.SQLAdmin.Share;


namespace Allabex.SQLAdmin.Forms
{
    public partial class FormDataBaseProcessesInfo : Form
    {
        private string m_dataBaseName;

        public FormDataBaseProcessesInfo(string m_dataBaseName)
        {
            this.m_dataBaseName = m_dataBaseName;
            InitializeComponent();
            Functions.FormInit(this);
        }

        private void FormDataBaseProcessesInfo_Load(object sender, EventArgs e)
        {
            UpdateProcessesInfo();
        }


        /// <summary>
        /// Rebuilds the list from scratch. On a null table it logs, shows an error and leaves the
        /// current rows as they were. Each data row is read by position and needs at least ten
        /// columns. The first column becomes the item text with image 0, and the rest are trimmed
        /// and added as subitems in the order of the column headers.
        /// </summary>
        private void UpdateProcessesInfo()
        {
            DataTable dt = DbServerService.GetDataBaseProcessesInfo(m_dataBaseName);
            if (dt == null)
            {
                Loggers.Main.Error(string.Format("Ошибка получения информации о процессах использующих базу {0}", m_dataBaseName));
                MessageBox.Show("Ошибка получения данных о процессах!", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            ListView m_lvProcessesInfo = this.lvProcessesInfo;
            m_lvProcessesInfo.Items.Clear();
            
            foreach (DataRow row in dt.Rows)
            {
                ListViewItem lvi = new ListViewItem(row[0].ToString(), 0);
                string procBlocked = row[1].ToString().Trim();
                string procOpenTran = row[2].ToString().Trim();
                string procCpu = row[3].ToString().Trim();
                string procDataBaseName = row[4].ToString().Trim();
                string procLoginName = row[5].ToString().Trim();
                string procHostName = row[6].ToString().Trim();
                string procStatus = row[7].ToString().Trim();
                string procCmd = row[8].ToString().Trim();
                string procAdditional = row[9].ToString().Trim();

                lvi.SubItems.AddRange(new string[] { procBlocked, procOpenTran, procCpu, procDataBaseName, procLoginName, procHostName, procStatus, procCmd, procAdditional });

                m_lvProcessesInfo.Items.Add(lvi);
            }
        }

        private void ubRefresh_Click(object sender, EventArgs e)
        {
            UpdateProcessesInfo();
        }

        private void ubKill_Click(object sender, EventArgs e)
        {
            // Exactly one item must be selected; since MultiSelect is off, the usual failure here
            // is having nothing selected.
            if (lvProcessesInfo.SelectedItems == null || lvProcessesInfo.SelectedItems.Count != 1)
            {
                MessageBox.Show("Не выбран процесс для завершения.", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            ListViewItem selectedListViewItem = lvProcessesInfo.SelectedItems[0];
            string procSpid = selectedListViewItem.Text;
            // Subitem indexes count the item text as 0 (spid 0, blocked 1, open_tran 2, cpu 3,
            // db_name 4), so index 5 is the login name.
            string procLoginName = selectedListViewItem.SubItems[5].Text;
            
            string msg = string.Format("Вы действительно хотите завершить процесс {0} пользователя {1}?", procSpid, procLoginName);
            // Button2 makes No the default, so pressing Enter does not end the process.
            DialogResult dr = MessageBox.Show(msg, "Внимание", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            if (dr == DialogResult.Yes)
            {
                // The list is reloaded so the ended process disappears; choosing No leaves the
                // list unchanged.
                DbServerService.KillProcess(procSpid);
                UpdateProcessesInfo();
            }
            lvProcessesInfo.Focus();
        }
    }
}
