/*
 * Shows the server processes connected to one database in a details list and lets the user end a
 * selected one. The database name is fixed at construction. Loading the form and the refresh
 * button both call UpdateProcessesInfo, which asks DBServerOperationsController for a DataTable
 * and rebuilds the list row by row. Ending a process reads the spid and login name back from the
 * selected list item, asks for confirmation, calls KillProcess and refreshes only when that call
 * returns true. Both help triggers open the topic registered in the constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using Allabex.Core.Logging;
using Allabex.Core.WinViews.Utils;
using Allabex.Core.Utils;

using Allabex.SqlAdministrator.Configuration;
using Allabex.SqlAdministrator.DomainControllers;

using Allabex.SqlAdministrator.Resources;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
    /// <summary>
    ///   Форма, отображающая список процессов использующих базу.
    /// </summary>
    public partial class FormDataBaseProcessesInfo : Form
    {
        /// <summary>
        /// Combined with ".htm" in the constructor to form the help topic name used by both help
        /// handlers.
        /// </summary>
        private const string HELP_ID = "260102010901";

        /// <summary>
        /// Set once in the constructor; every fetch of process data is made for this name.
        /// </summary>
        private readonly string m_dataBaseName;

        /// <summary>
        ///   Создает экземпляр класса 
        /// <see cref="FormDataBaseProcessesInfo"/>.
        /// </summary>
        /// <param name="dataBaseName">Имя БД.</param>
        public FormDataBaseProcessesInfo(string dataBaseName)
        {
             m_dataBaseName = dataBaseName;
            InitializeComponent();
            // Registers the topic for this form, so the help handlers below call
            // HelpManager.ShowHelp with only the form itself.
            HelpManager.SetShowHelpTopic(this, string.Format("{0}.htm", HELP_ID));
        }

        #region События

        #region Methods

        private void FormDataBaseProcessesInfo_Load(object sender, EventArgs e)
        {
            // The list starts empty and is first filled here, once the form has loaded.
            UpdateProcessesInfo();
        }

        /// <summary>
        ///   Обновляет список процессов.
        /// </summary>
        private void UpdateProcessesInfo()
        {
            DataTable processesList;
            try
            {
                processesList = DBServerOperationsController.GetDataBaseProcessesInfo(m_dataBaseName);
                // A null table is handled like a failed query, so both cases share the logging and
                // message below.
                if (processesList == null)
                    throw new Exception("Не инициализированы данные.");
            }
            catch (Exception ex)
            {
                Loggers.Main.Error(
                    string.Format("Ошибка получения информации о процессах использующих базу {0}", m_dataBaseName), ex);
                ChooseBox.Show(
                    "Ошибка получения данных о процессах!",
                    "Ошибка",
                    ChooseBoxButtons.OK,
                    ChooseIcons.Error);
                // Returning before the Clear call leaves the previously shown rows in place when a
                // refresh fails.
                return;
            }

            var lvProcesses = lvProcessesInfo;
            lvProcesses.Items.Clear();

            // Columns are read by position 0 to 9, so the table needs at least ten columns in this
            // order. Column 0 becomes the item text with image 0 of ilProcImage, and the rest
            // become trimmed sub-items.
            foreach (DataRow r in processesList.Rows)
            {
                // Создаем элемент.
                var item = new ListViewItem(r[0].ToString(), 0);

                // Вытаскиваем информацию о процессе.
                var blockt = r[1].ToString().Trim();
                var opentran = r[2].ToString().Trim();
                var cpu = r[3].ToString().Trim();
                var dbname = r[4].ToString().Trim();
                var loginname = r[5].ToString().Trim();
                var hostname = r[6].ToString().Trim();
                var status = r[7].ToString().Trim();
                var cmd = r[8].ToString().Trim();
                var programm = r[9].ToString().Trim();

                item.SubItems.AddRange(new string[]
                                           {
                                               blockt,
                                               opentran,
                                               cpu,
                                               dbname,
                                               loginname,
                                               hostname,
                                               status,
                                               cmd,
                                               programm
                                           }
                    );

                // Добавляем к списку.
                lvProcesses.Items.Add(item);
            }
        }

        /// <summary>
        ///   Обработчик события клика на кнопке "Обновить".
        /// </summary>
        /// <param name="sender">Отправитель.</param>
        /// <param name="e">Параметры.</param>
        private void ubRefresh_Click(object sender, EventArgs e)
        {
            UpdateProcessesInfo();
        }

        /// <summary>
        ///   Обработчик события клика на кнопке "Завершить процесс".
        /// </summary>
        /// <param name="sender">Отправитель.</param>
        /// <param name="e">Параметры.</param>
        private void ubKill_Click(object sender, EventArgs e)
        {
            // MultiSelect is off in the designer, so the count is 0 or 1, and 0 means nothing was
            // chosen.
            if (lvProcessesInfo.SelectedItems == null || lvProcessesInfo.SelectedItems.Count != 1)
            {
                ChooseBox.Show(
                    "Не выбран процесс для завершения.",
                    "Внимание",
                    ChooseBoxButtons.OK,
                    ChooseIcons.Information);
                return;
            }

            var spid = lvProcessesInfo.SelectedItems[0];
            var sid = spid.Text;
            // SubItems[0] holds the item text (the spid), so index 5 is the fifth added value:
            // blocked 1, open_tran 2, cpu 3, db_name 4, login_name 5.
            var userName = spid.SubItems[5].Text;

            var message = string.Format("Вы действительно хотите завершить процесс {0} пользователя {1}?", sid,
                                        userName);
            var result = ChooseBox.Show(message, "Внимание", ChooseBoxButtons.OKCancel, ChooseIcons.Question);

            if (result == ChooseBoxDialogResult.OK)
            {
                // Exceptions from KillProcess, or from the refresh after it, are logged and shown
                // here, and the form stays open.
                try
                {
                    var ret = DBServerOperationsController.KillProcess(sid);
                    // A false result leaves the list unchanged and shows no message.
                    if (ret)
                    {
                        UpdateProcessesInfo();
                    }
                }
                catch (Exception ex)
                {
                    Loggers.Main.Error("Ошибка получения информации о процессах.", ex);

                    ChooseBox.Show(
                        "Ошибка получения информации о процессах.",
                        "Ошибка",
                        ChooseBoxButtons.OK,
                        ChooseIcons.Error);
                }
            }

            // Runs on every path past the selection check, including cancel and error, so keyboard
            // focus returns to the list.
            lvProcessesInfo.Focus();
        }

        #endregion

        #region Обработчики событий для работы со справочной системой

        #region MouseEvents

        private void FormDataBaseProcessesInfo_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            HelpManager.ShowHelp(this);
        }

        #endregion

        #region KeyboardEvents

        /// <summary>
        /// F1 leads to the same help page as the title-bar help button.
        /// </summary>
        private void FormDataBaseProcessesInfo_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpManager.ShowHelp(this);
        }

        #endregion

        #endregion

        #endregion
    }
}
