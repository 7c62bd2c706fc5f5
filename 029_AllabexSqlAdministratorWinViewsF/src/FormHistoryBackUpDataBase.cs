using System;
using System.Collections.Generic;
using Allabex.Core.WinViews.Forms;
using System.Data;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Infragistics.Win.UltraWinGrid;
using Allabex.Core.WinViews.Utils;
using Allabex.Core.DomainObjects;
using Allabex.SqlAdministrator.DomainObjects;
using System.Windows.Forms;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.Core.Logging;


namespace Allabex.SqlAdministrator.WinViews.Forms
{
    /// <summary>
    /// Класс для вывода истории резервного копирования БД 
    /// </summary>
    public partial class FormHistoryBackUpDataBase : Form
    {
        #region Fields
        /// <summary>
        /// Идентификатор раздела справки
        /// </summary>
        private const string HELP_ID = "26010201030204";

        /// <summary>
        /// Константа-идентификатор операции
        /// </summary>
        private const string m_show = "show";

        /// <summary>
        /// Имя БД
        /// </summary>
        private readonly string m_dataBaseName;

        /// <summary>
        /// Фоновый обработчик
        /// </summary>
        private IBackgroundHandler m_bgHandler;

        /// <summary>
        /// Отключенные в форме контролы
        /// </summary>
        string[] m_skipControls;
        #endregion

        #region Cons
        /// <summary>
        /// Создает экземпляр класа
        /// </summary>
        /// <param name="dataBaseName">Имя БД</param>
        public FormHistoryBackUpDataBase(string dataBaseName)
        {
            //Передаем имя БД
            m_dataBaseName = dataBaseName;
            InitializeComponent();
            // The topic file name comes from HELP_ID, as in "26010201030204.htm".
            HelpManager.SetShowHelpTopic(this, string.Format("{0}.htm", HELP_ID));
        } 
        #endregion

        private void FormRestoreDataBase_Load(object sender, EventArgs e)
        {
            // The checkbox starts unchecked, so the first load passes zero.
            UpdateListView();
        }
        
        /// <summary>
        /// Обновление данных на форме
        /// </summary>
        private void UpdateListView()
        {
            int  rowNumbers = 0;

            //Если выбранно "Только 10 последних записей" 
            if (uceNumberOfRows.Checked)
            {
                // Ten is the only limit used; while the box is clear, zero is passed instead, and
                // that value reaches GettingData as arguments[0].
                rowNumbers = 10;
            }

            //Запускаем фоновый процесс для получения данных
            m_bgHandler = MTManager.GetBGHandler(BGHandlerTypes.UseyBarProgress,
                this,
                102,
                new BackgroundHelper(GettingData, rowNumbers),
                GettingDataCompleted, GettingDataFailed);
            // Returning before controls are disabled means a missing handler never leaves the form
            // locked with nothing to re-enable it.
            if (m_bgHandler == null)
                return;
            // The returned list is kept so that both the completion and failure handlers pass the
            // same value back when re-enabling.
            m_skipControls = Utils.SetChildsEnabled(this, false, null);
            m_bgHandler.ExecuteOperation("Пожалуйста подождите, идет получение данных...");
        }

        /// <summary>
        /// Выполнение фоновой операции
        /// </summary>
        /// <param name="bghandler">Обработчик</param>
        /// <param name="result">Результат</param>
        /// <param name="arguments">Аргументы</param>
        /// <returns>Результат операции</returns>
        private bool GettingData(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            // The cast to int works only while UpdateListView passes an int as the first
            // BackgroundHelper argument.
            result = DBServerOperationsController.BackUpDataBaseShow(m_dataBaseName, m_show, (int)arguments[0]);
            return true;
        }
        
        /// <summary>
        /// Завершение фоновой операции
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="state">Состояние завершения</param>
        private void GettingDataCompleted(object sender, CompleteState state)
        {
            Utils.SetChildsEnabled(this, true, m_skipControls);

            //Отображаем результат выполнения фоновой операции
            SetListViewData((DataSet)m_bgHandler.Result);
        }

        /// <summary>
        /// Ошибка при операции
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="exception">Ошибка</param>
        private void GettingDataFailed(object sender, Exception exception)
        {
            Utils.SetChildsEnabled(this, true, m_skipControls);
            // The exception goes only to the log; the user sees a fixed message without details.
            Loggers.Main.Error("Ошибка ополучения данных о бэкапах. ", exception);
            ChooseBox.Show("Ошибка ополучения данных о бэкапах. ", "Ошибка",
                ChooseBoxButtons.Ok, ChooseIcons.Error);
        }

        /// <summary>
        /// Заполняем таблицу информацией о бэкапах
        /// </summary>
        /// <param name="data">Датасет для заполнения</param>
        private void SetListViewData(DataSet data)
        {
            ListView lvitem = this.lvLastBackUpFile;
            // Clearing comes before the emptiness checks, so an empty result never leaves rows
            // from an earlier load on screen.
            lvitem.Items.Clear();

            // A null set, a set without tables or a table without rows all end with an empty list.
            if (data == null)
            {
                return;
            }

            if (data.Tables.Count == 0)
            {
                return;
            }

            if (data.Tables[0].Rows.Count == 0)
            {
                return;
            }

            //Пробегаемся по всей таблице
            foreach (DataRow row in data.Tables[0].Rows)
            {
                // A missing column makes the row indexer throw; a DBNull value turns into an empty
                // string.
                ListViewItem ltvitem = new ListViewItem(row["physical_device_name"].ToString());

                string size = row["backup_size_c"].ToString();
                string strStartDate = row["backup_start_date"].ToString();
                string strFinishDate = row["backup_finish_date"].ToString();

                // The order of these values must match the designer's column order: name, size,
                // start, finish.
                ltvitem.SubItems.AddRange(new[] { size, strStartDate, strFinishDate});


                lvitem.Items.Add(ltvitem);
            }


        }

        /// <summary>
        /// Обработка Чек боксов
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void uceNumberOfRows_CheckedChanged(object sender, EventArgs e)
        {
            // Every toggle starts a new load and replaces m_bgHandler.
            UpdateListView();
        }

        /// <summary>
        /// Обработка кнопки помощи
        /// </summary>
        /// <param name="sender">Объект вызвавший событие</param>
        /// <param name="e">Аргументы события</param>
        private void FormHistoryBackUpDataBase_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            HelpManager.ShowHelp(this);
        }

        /// <summary>
        /// Обработчик кнопки совызова помощи (F1)
        /// </summary>
        /// <param name="sender">Объект вызвавший событие</param>
        /// <param name="hlpevent">Аргументы события</param>
        private void FormHistoryBackUpDataBase_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpManager.ShowHelp(this);
        }
    }
}
