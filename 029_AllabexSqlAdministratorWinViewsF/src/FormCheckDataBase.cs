/*
 * Shows a read-only report from DBServerOperationsController.CheckDataBase for one database and
 * lets the user save it as a text file. Loading the form and pressing Refresh both call
 * UpdateInfo, which disables the child controls and runs CheckingDB on a background handler.
 * CheckingDBCompleted or CheckingDBFailed then re-enables the controls, passing back the array
 * saved in m_skipControls. The handler is kept in m_updateBgHandler because the completion
 * callback reads the report from its Result. Save stays disabled until a check returns non-blank
 * text.
 */
using System;
using System.Windows.Forms;
using Allabex.Core.WinViews.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.Core.Multithreading;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.DomainObjects.DataHelpers;
using Allabex.Core.Utils;
using Allabex.Core.Logging;
using System.IO;
using System.Text;


namespace Allabex.SqlAdministrator.WinViews.Forms
{
    /// <summary>
    /// Форма отображения информации о базе данных
    /// </summary>
    public partial class FormCheckDataBase : Form
    {
        #region Constants

        //Идентификтор упаравки
        private const string HELP_ID = "26010201030301";

        #endregion

        #region Fields

        /// <summary>
        /// Имя базы данных
        /// </summary>
        private readonly string m_dataBaseName;
        /// <summary>
        /// Объект фонового выполнения
        /// </summary>
        private IBackgroundHandler m_updateBgHandler = null;
        /// <summary>
        /// Элементы управления для пропуска при фоновой операции
        /// </summary>
        private string[] m_skipControls = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="dataBaseName">Имя базы данных</param>
        public FormCheckDataBase(string dataBaseName)
        {
            this.InitializeComponent();
            this.m_dataBaseName = dataBaseName;
            // Nothing can be saved until a check has produced text; CheckingDBCompleted turns this
            // button on.
            this.ubSave.Enabled = false;



            // Registers the help page name, HELP_ID followed by .htm, which both help handlers
            // open through HelpManager.ShowHelp.
            HelpManager.SetShowHelpTopic(this, string.Format("{0}.htm", HELP_ID));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Действие при загрузке формы
        /// </summary>
        private void FormCheckDataBase_Load(object sender, EventArgs e)
        {
            this.UpdateInfo();
        }

        /// <summary>
        /// Обновление состояния компонентов формы
        /// </summary>
        private void UpdateInfo()
        {
            m_updateBgHandler = MTManager.GetBGHandler(BGHandlerTypes.BGForm, this, 102,
                new BackgroundHelper(new BackgroundCommand(this.CheckingDB), new object[0]),
                new OnCompletedCommand(this.CheckingDBCompleted), new OnFailedCommand(this.CheckingDBFailed));

            // When no handler is returned the method stops before disabling anything, so the form
            // stays usable and no check runs.
            if (m_updateBgHandler == null)
                return;

            // Controls are disabled before the operation starts so Refresh and Save cannot be
            // pressed during the check. The returned array is handed back when either callback
            // re-enables them.
            m_skipControls = Utils.SetChildsEnabled(this, false, null);
            m_updateBgHandler.ExecuteOperation("Пожалуйста подождите, идет получение данных...");
        }

        /// <summary>
        /// Проверка базы данных
        /// </summary>
        /// <param name="bghandler">Объект фонового выполнения</param>
        /// <param name="result">Результат выполнения</param>
        /// <param name="arguments">Аргументы</param>
        /// <returns>Было ли выполнение</returns>
        private bool CheckingDB(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            InfoResult ir = DBServerOperationsController.CheckDataBase(m_dataBaseName);
            // A null InfoResult gives a null result rather than an exception, and the method
            // returns true either way, so an empty reply reaches CheckingDBCompleted, not the
            // failure path.
            result = ir == null ? null : ir.InfoMessage;
            return true;
        }

        /// <summary>
        /// Закончилась неудачей
        /// </summary>
        private void CheckingDBFailed(object sender, Exception exception)
        {
            Utils.SetChildsEnabled(this, true, m_skipControls);
            Loggers.Main.Error("Ошибка проверки БД. ", exception);
            ChooseBox.Show("Ошибка проверки базы данных. ", "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Stop);
        }

        /// <summary>
        /// После выполнения
        /// </summary>
        private void CheckingDBCompleted(object sender, CompleteState state)
        {
            Utils.SetChildsEnabled(this, true, m_skipControls);
            // Result holds what CheckingDB put in its out parameter; the as cast yields null for
            // anything that is not a string.
            string message = m_updateBgHandler.Result as string;

            // Null or whitespace-only text ends here without touching the text box or the Save
            // button, so any report from an earlier check stays shown and can still be saved.
            if (message == null || string.IsNullOrEmpty(message.Trim()))
                return;

            this.uteDbInfo.Value = message;
            this.ubSave.Enabled = true;
            this.uteDbInfo.SelectionStart = 1;
        }

        /// <summary>
        /// Обработчик на нажатие Обновить
        /// </summary>
        private void ubRefresh_Click(object sender, EventArgs e)
        {
            this.UpdateInfo();
        }

        /// <summary>
        /// Обработчик на нажатие сохранить
        /// </summary>
        private void ubSave_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
                
            saveFileDialog.InitialDirectory = "c:\\";
            // For a database named Sales the suggested name is Sales_test, and DefaultExt adds
            // .txt when the user types no extension.
            saveFileDialog.FileName = string.Format("{0}{1}", m_dataBaseName, "_test");
            saveFileDialog.DefaultExt = ".txt";
            saveFileDialog.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
            saveFileDialog.FilterIndex = 1;
            saveFileDialog.RestoreDirectory = true;

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                FileStream stream = null;
                try
                {
                    stream = (FileStream)saveFileDialog.OpenFile();
                    // The text is written as UTF-16 little-endian bytes; GetBytes adds no
                    // byte-order mark.
                    byte[] bytes = Encoding.Unicode.GetBytes(this.uteDbInfo.Text);
                    stream.Write(bytes, 0, bytes.Length);
                    stream.Close();
                }
                catch (Exception ex)
                {
                    string message = string.Format("Ошибка сохранения файла: {0}", ex.Message);
                    ChooseBox.Show(message, "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Stop);
                }
                finally
                {
                    // Closes the stream when GetBytes or Write throws after OpenFile succeeded;
                    // closing an already closed FileStream does nothing.
                    if (stream != null)
                        stream.Close();
                }
            }
        }

        /// <summary>
        /// Обработчик на нажатие ?
        /// </summary>
        private void FormCheckDataBase_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            HelpManager.ShowHelp(this);
        }

        /// <summary>
        /// Обработка нажатия F1
        /// </summary>
        private void FormCheckDataBase_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpManager.ShowHelp(this);
        }

        #endregion
    }
}
