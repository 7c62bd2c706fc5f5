/*
 * Repairs the chosen tables of one database through
 * DBServerOperationsController.RepairDataBaseTable and shows the returned message, or the
 * exception message, in a read-only text box. The repair runs when the form loads and again on
 * each Refresh click. Save writes whatever text the box currently holds to a file the user picks.
 */
#region

using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Allabex.Core.Logging;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;

#endregion

namespace Allabex.SqlAdministrator.WinViews.Forms
{
    public partial class FormRepairTableResult : Form
    {
        private readonly string m_dataBaseName;
        private readonly List<string> m_selectedTable;


        #region Конструктор

        public FormRepairTableResult(string dataBaseName, List<string> selectedTable)
        {
            InitializeComponent();
            m_dataBaseName = dataBaseName;
            m_selectedTable = selectedTable;
        }

        #endregion

        #region Обработчики событий

        private void FormCheck_Load(object sender, EventArgs e)
        {
            UpdateInfo();
        }

        private void ubRefresh_Click(object sender, EventArgs e)
        {
            UpdateInfo();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Both Load and Refresh call this, so each call runs the repair again rather than
        /// re-showing an earlier result. Save is enabled once the box holds the result or the error
        /// text.
        /// </summary>
        private void UpdateInfo()
        {
            uteDbInfo.Value = "Подождите ... идет ремонт таблиц БД.";
            uteDbInfo.SelectionStart = 1;
            string tableInfo = GetTableInfo();
            uteDbInfo.Value = tableInfo;
            uteDbInfo.SelectionStart = 1;

            ubSave.Enabled = true;
        }

        /// <summary>
        /// Any exception from the repair call is logged, and its message is returned in place of
        /// the result, so the box shows the failure text.
        /// </summary>
        private string GetTableInfo()
        {
            try
            {
                var info = DBServerOperationsController.RepairDataBaseTable(m_dataBaseName, m_selectedTable);
                return info.InfoMessage;
            }
            catch (Exception e)
            {
                Loggers.Main.Error("Получить информацию таблицы. ", e);
                return e.Message;
            }
        }

        private void ubSave_Click(object sender, EventArgs e)
        {
            var sfd = new SaveFileDialog
                          {
                              InitialDirectory = @"c:\",
                              FileName = string.Format("{0}_table_repair", m_dataBaseName),
                              DefaultExt = ".txt",
                              Filter = @"txt files (*.txt)|*.txt|All files (*.*)|*.*",
                              FilterIndex = 1,
                              RestoreDirectory = true
                          };
            // If the user cancels the dialog, nothing is written.
            if (sfd.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            System.IO.FileStream fs = null;
            try
            {
                fs = (System.IO.FileStream)sfd.OpenFile();
                // Encoding.Unicode gives UTF-16 little-endian bytes, and GetBytes adds no
                // byte-order mark.
                byte[] byteData = Encoding.Unicode.GetBytes(uteDbInfo.Text);
                fs.Write(byteData, 0, byteData.Length);
                fs.Close();
            }
            catch (Exception ex)
            {
                string msg = string.Format("Ошибка сохранения файла: {0}", ex.Message);
                ChooseBox.Show(msg, "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);
            }
            finally
            {
                // This covers a Write failure after the file was opened. Calling Close again on an
                // already closed FileStream has no effect.
                if (fs != null)
                    fs.Close();
            }
        }

        #endregion
    }
}
