/*
 * Checks the selected tables of one database in the background and shows the resulting text, which
 * the user can save to a file. Form load and the Refresh button both call CheckTables. That method
 * gets a background handler, disables the child controls and starts CheckingTables off the form's
 * own flow. CheckingTables asks the server operations controller for the check result.
 * CheckingTablesCompleted then restores the controls and either shows the message and enables
 * Save, or shows an error text and disables Save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.DomainObjects.DataHelpers;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
    public partial class FormCheckTableResult : Form
    {
        #region Поля

        private readonly string m_dataBaseName;

        /// <summary>
        /// The caller's list is stored by reference, so every check, including each Refresh, uses
        /// its contents at that moment.
        /// </summary>
        private readonly List<string> m_selectedTable;

        /// <summary>
        /// Объект фоновой задачи
        /// </summary>
        private IBackgroundHandler m_initBgHandler;
        /// <summary>
        /// Holds the array returned when the children were disabled, so completion can pass it back
        /// when re-enabling them.
        /// </summary>
        private string[] m_skipControls;
        #endregion


        #region Конструктор

        /// <summary>
        /// Конструктор
        /// </summary>
        public FormCheckTableResult(string dataBaseName, List<string> selectedTable)
        {
            InitializeComponent();
            m_dataBaseName = dataBaseName;
            m_selectedTable = selectedTable;
        }

        #endregion


        #region События

        /// <summary>
        /// Событие загрузки формы
        /// </summary>
        private void FormCheck_Load(object sender, EventArgs e)
        {
            CheckTables();
        }

        private void ubRefresh_Click(object sender, EventArgs e)
        {
            CheckTables();
        }

        #endregion


        #region Методы

        private void CheckTables()
        {
            m_initBgHandler = MTManager.GetBGHandler(BGHandlerTypes.FormExecute,
                                                     this, 102,
                                                     new BackgroundHelper(new BackgroundCommand(CheckingTables)),
                                                     new OnCompletedCommand(CheckingTablesCompleted),
                                                     null);
            // Returning before SetChildsEnabled means a missing handler leaves the form usable
            // instead of locked.
            if (m_initBgHandler == null)
                return;

            m_skipControls = Utils.SetChildsEnabled(this, false, null);
            m_initBgHandler.ExecuteOperation("Пожалуйста подождите, идет проверка таблиц...");
        }


        /// <summary>
        /// Выполнить проверку таблиц
        /// </summary>
        private bool CheckingTables(IBackgroundHandler bghandler, out object result, params Object[] arguments)
        {
            // Result stays null when the check reports no success or throws, and the completion
            // step turns that null into the error message.
            result = null;

            try
            {
                InfoResult infoResult = DBServerOperationsController.CheckDataBaseTable(m_dataBaseName, m_selectedTable);

                if (infoResult.Success)
                    result = infoResult.InfoMessage;
            }
            catch (Exception ex)
            {
                // The exception is only logged and the method still returns true, so failures
                // reach the user solely through the empty result.
                Loggers.Main.Error("Ошибка проверка таблицы. ", ex);
            }

            return true;
        }

        /// <summary>
        /// Выполнить по окончанию проверки таблиц
        /// </summary>
        private void CheckingTablesCompleted(object sender, CompleteState state)
        {
            Utils.SetChildsEnabled(this, true, m_skipControls);

            // The text is read from the handler's Result, so this relies on m_initBgHandler still
            // being the handler that CheckTables started.
            var infoProp = m_initBgHandler.Result as string;
            // A null, empty or whitespace-only result, such as "   ", counts as a failure and
            // blocks saving.
            if (infoProp == null || infoProp.Trim() == string.Empty)
            {
                uteDbInfo.Value = "Ошибка получения данных.";
                ubSave.Enabled = false;
                return;
            }
            uteDbInfo.Value = infoProp;
            uteDbInfo.SelectionStart = 1;
            ubSave.Enabled = true;
        }



        private void ubSave_Click(object sender, EventArgs e)
        {
            var saveFileDialog = new SaveFileDialog
                                     {
                                         InitialDirectory = "c:\\",
                                         FileName = m_dataBaseName + "_table_repair",
                                         DefaultExt = ".txt",
                                         Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*",
                                         FilterIndex = 1,
                                         RestoreDirectory = true
                                     };

            if (saveFileDialog.ShowDialog() != DialogResult.OK)
                return;

            // Сохранение файла
            FileStream fileStream = null;
            try
            {
                fileStream = (FileStream)saveFileDialog.OpenFile();
                // Encoding.Unicode writes UTF-16 little-endian, and GetBytes adds no byte-order
                // mark.
                var utxt = Encoding.Unicode.GetBytes(uteDbInfo.Text);
                fileStream.Write(utxt, 0, utxt.Length);
                fileStream.Close();
            }
            catch (Exception ex)
            {
                // Save errors are shown in a dialog and not rethrown, so the form stays open and
                // the user can try another path.
                var m_errorMessage = string.Format("Ошибка сохранения файла: {0}", ex.Message);
                ChooseBox.Show(m_errorMessage
                   , "Ошибка",
                   ChooseBoxButtons.OK,
                   ChooseIcons.Error);
            }
            finally
            {
                if (fileStream != null)
                    fileStream.Close();
            }
        }

        #endregion

    }
}
