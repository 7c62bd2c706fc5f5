/*
 * Asks for a new name for one database and renames it on a background handler. The text box starts
 * with the current name. OK disables the child controls and runs RenamingDb with the entered text,
 * and RenamingDbCompleted or RenamingDbFailed re-enables them from m_skipControls. RenamingDb puts
 * an int in the result when the database still has connections, and otherwise the value from
 * RenameDataBase; the completion handler tells the two apart by type. On success the form sets
 * NewDbName and closes with DialogResult.OK, so NewDbName stays null unless the form closed with
 * OK.
 */
using System;
using System.Windows.Forms;
using Allabex.Core.WinViews.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;


namespace Allabex.SqlAdministrator.WinViews.Forms
{
    /// <summary>
    /// Форма ввода нового имени базы
    /// </summary>
    public partial class FormRenameDataBase : Form
    {
        #region Constants

        //Идентификтор упаравки
        private const string HELP_ID = "26010201030102";

        #endregion

        #region Fields

        /// <summary>
        /// Объект фонового выполнения
        /// </summary>
        private IBackgroundHandler m_bgHandler = null;
        /// <summary>
        /// Имя старой базы
        /// </summary>
        private readonly string m_databaseName;
        /// <summary>
        /// Элементы управления для пропуска при фоновой операции
        /// </summary>
        private string[] m_skipControls = null;

        #endregion

        #region Properties

        /// <summary>
        /// Новое имя базы
        /// </summary>
        public string NewDbName
        {
            get;
            // Set only in RenamingDbCompleted after a successful rename, from the text box, just
            // before the form closes with OK.
            private set;
        }

        #endregion

        #region Constuctors

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="databaseName">Имя переименуемой базы данных</param>
        public FormRenameDataBase(string databaseName)
        {
            this.InitializeComponent();
            this.m_databaseName = databaseName;
            // Because the old name is prefilled, pressing OK with no edits passes that same name
            // to RenamingDb.
            this.uteDbName.Text = databaseName;


            HelpManager.SetShowHelpTopic(this, string.Format("{0}.htm", HELP_ID));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Нажатие OK
        /// </summary>
        private void ubOK_Click(object sender, EventArgs e)
        {
            // The entered text is captured now as the single argument, so RenamingDb reads it from
            // arguments[0] rather than from the control.
            this.m_bgHandler = MTManager.GetBGHandler(BGHandlerTypes.BGForm, this, 102,
                new BackgroundHelper(new BackgroundCommand(this.RenamingDb), this.uteDbName.Text), new OnCompletedCommand(this.RenamingDbCompleted),
                new OnFailedCommand(this.RenamingDbFailed));
            this.m_skipControls = Utils.SetChildsEnabled(this, false, null);
            m_bgHandler.ExecuteOperation("Пожалуйста подождите, идет переименование базы данных...");
        }

        /// <summary>
        /// Переименование базы данных 
        /// </summary>
        /// <param name="bghandler">Объект фонового выполнения</param>
        /// <param name="result">Результат переименования</param>
        /// <param name="arguments">Имя новой базы данных</param>
        /// <returns>Успешно ли переименована база данных</returns>
        private bool RenamingDb(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            string strConn = DBServerOperationsController.GetConnectionNumber(this.m_databaseName);
            if (strConn == null)
                throw new UserMessageException("Ошибка получения списка соединений.");
            // Int32.Parse throws on text that is not a whole number, which ends the operation
            // before any rename.
            int nConn = Int32.Parse(strConn);
            result = nConn;
            // With open connections the boxed count becomes the result, for example 3. Returning
            // true here sends it to RenamingDbCompleted, which treats any int as "database in
            // use"; with 0 the result is overwritten below.
            if (nConn > 0)
                return true;
            string newName = (string)arguments[0];
            // A name already in use raises UserMessageException, whose UserMessage
            // RenamingDbFailed appends to its message.
            if (DBServerOperationsController.IfExistsDataBase(newName))
                throw new UserMessageException("База данных с таким именем уже существует.");
            result = DBServerOperationsController.RenameDataBase(this.m_databaseName, newName);
            return true;
        }

        /// <summary>
        /// Конец переименовывания базы
        /// </summary>
        private void RenamingDbCompleted(object sender, CompleteState state)
        {
            Utils.SetChildsEnabled(this, true, this.m_skipControls);
            // This type test must come before the bool cast below, because an int result means the
            // rename was refused because of open connections.
            if (this.m_bgHandler.Result is int)
            {
                ChooseBox.Show("База данных используется пользователями! Переименование не возможно!", "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Stop);
                FormDataBaseProcessesInfo form = new FormDataBaseProcessesInfo(this.m_databaseName);
                form.ShowDialog();
                return;
            }
            // A false result shows no message and closes nothing, leaving the dialog open with its
            // controls re-enabled.
            if ((bool)this.m_bgHandler.Result)
            {
                string message = String.Format("База данных '{0}' успешно переименована!", m_databaseName);
                ChooseBox.Show(message, "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Information);
                this.NewDbName = this.uteDbName.Text;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Ошибка при переименовывания базы
        /// </summary>
        private void RenamingDbFailed(object sender, Exception exception)
        {
            Utils.SetChildsEnabled(this, true, this.m_skipControls);
            string message = "Ошибка переименования таблицы. ";
            // Only UserMessageException adds its own text; other exceptions show just the fixed
            // prefix, while the log receives the full exception.
            if (exception is UserMessageException)
                message += ((UserMessageException)exception).UserMessage;
            Loggers.Main.Error(message, exception);
            ChooseBox.Show(message, "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Stop);
        }

        /// <summary>
        /// Обработка нажатия на знак вопроса
        /// </summary>
        private void FormRenameDataBase_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            HelpManager.ShowHelp(this);
        }

        /// <summary>
        /// Функция помощи
        /// </summary>
        private void FormRenameDataBase_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpManager.ShowHelp(this);
        }

        #endregion
    }
}
