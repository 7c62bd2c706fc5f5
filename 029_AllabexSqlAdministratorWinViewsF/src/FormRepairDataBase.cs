/*
 * Shows the result of repairing one database, with the repair running in the background. On load
 * and on Refresh, RepairBase disables the form's controls and starts RepairingBase through a
 * background handler. RepairingBase returns either an int connection count, when other connections
 * exist, or the repair's text message. RepairingBaseCompleted checks the result type and either
 * sends the user to the process list and closes the form, or shows the text and enables Save.
 * RepairingBaseFailed logs the error and shows it in the text box. Save writes the text box
 * contents to a file the user picks.
 */
using System;

using System.Windows.Forms;

using Allabex.Core.Multithreading;
using Allabex.Core.Logging;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.Core.WinViews.Utils;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
    public partial class FormRepairDataBase : Form
    {
        readonly string m_dataBaseName;
        IBackgroundHandler m_bgHandler;
        /// <summary>
        /// Filled when RepairBase disables the child controls and handed back when the completion
        /// callbacks re-enable them, so those callbacks depend on RepairBase having run first.
        /// </summary>
        string[] m_skipControls;
        /// <summary>
        /// Turned into the help topic file name in the constructor by appending ".htm".
        /// </summary>
        private const string HELP_ID = "26010201030303";
        #region Constructor
        /// <summary>
        /// Открывает форму ремонта БД
        /// </summary>
        /// <param name="dataBaseName"></param>
        public FormRepairDataBase(string dataBaseName)
        {
            InitializeComponent();
            m_dataBaseName = dataBaseName;
            // Save stays disabled until a repair completes with a text result.
            ubSave.Enabled = false;
            HelpManager.SetShowHelpTopic(this, string.Format("{0}.htm", HELP_ID));
        }
        #endregion

        #region eventHandlers
        /// <summary>
        /// Вызывает ремонт базы данных
        /// </summary>
        private void FormRepairDataBase_Load(object sender, EventArgs e)
        {
            RepairBase();
        }
        /// <summary>
        /// Вызывает ремонт базы данных
        /// </summary>
        private void ubRefresh_Click(object sender, EventArgs e)
        {
            RepairBase();
        }
        #endregion

        #region rebuild DB functions
        /// <summary>
        /// Each call creates a new handler and overwrites m_bgHandler, so the completion callback
        /// reads the Result of the latest run.
        /// </summary>
        void RepairBase()
        {
            m_bgHandler = MTManager.GetBGHandler(BGHandlerTypes.SimpleBgHandler, //определяем обработчик
                this,
                (int)WinViews.MTCommands.Repair,
                new BackgroundHelper(RepairingBase),
                new OnCompletedCommand(RepairingBaseCompleted),
                new OnFailedCommand(RepairingBaseFailed));

            //запрет на действия
            m_skipControls = Utils.SetChildsEnabled(this, false, null);

            m_bgHandler.ExecuteOperation("Пожалуйста подождите, идет ремонт базы данных...");
        }

        bool RepairingBase(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            // The controller returns the count as a string, and null aborts with a user-facing
            // message.
            var connectionNumber = DBServerOperationsController.GetConnectionNumber(m_dataBaseName);
            if (connectionNumber == null)
            {
                throw new UserMessageException("Невозможно получить информацию о подключении к БД.");
            }

            var connection = int.Parse(connectionNumber);

            // A positive count means the database is in use, so the count itself becomes the
            // result and single-user mode is never touched; for example, 2 connections gives a
            // boxed int 2, which RepairingBaseCompleted treats as "in use". Zero or below
            // continues to the repair.
            if (connection > 0)
            {
                result = connection;
                return true;
            }

            // Single-user mode has to be in place before the repair runs and is switched back
            // afterwards, also when the repair fails.
            if (!DBServerOperationsController.ChangeDbSingleUserMode(m_dataBaseName, true))
            {
                throw new UserMessageException("Невозможно получить монопольный доступ к БД.");
            }

            try
            {
                var info = DBServerOperationsController.RepairDataBase(m_dataBaseName);

                if (info.Success)
                {
                    result = info.InfoMessage;
                }
                else
                {
                    // An unsuccessful repair becomes an exception so that the catch below also
                    // switches single-user mode off.
                    throw new Exception("RepairDataBase вернул false.");
                }
            }
            catch
            {
                // The return value of this restore is ignored and the exception is rethrown, so
                // the repair's own error is what reaches the failure callback.
                DBServerOperationsController.ChangeDbSingleUserMode(m_dataBaseName, false);
                throw;
            }

            // Runs only after a successful repair; if the restore fails, the repair text is lost
            // and the user sees this error instead.
            if (!DBServerOperationsController.ChangeDbSingleUserMode(m_dataBaseName, false))
            {
                throw new UserMessageException("Невозможно востановить первоначальный доступ к базе данных. ");
            }

            return true;
        }

        // завершение операции в отдельном потоке
        void RepairingBaseCompleted(object sender, CompleteState state)
        {
            Utils.SetChildsEnabled(this, true, m_skipControls);

            // An int result comes only from the connection check, so the form shows the users'
            // processes and then closes without showing any repair text.
            if (m_bgHandler.Result is int)
            {
                ChooseBox.Show("База данных используется пользователями! ",
                               "Ошибка",
                               ChooseBoxButtons.Ok,
                               ChooseIcons.Error);
                using (var dialog = new FormDataBaseProcessesInfo(m_dataBaseName))
                {
                    dialog.ShowDialog();
                }
                Close();
                return;
            }
            uteServerInfo.Value = m_bgHandler.Result as string;

            ubSave.Enabled = true;

            uteServerInfo.SelectionStart = 1;

        }
        // завершение операции в отдельном потоке
        void RepairingBaseFailed(object sender, Exception exception)
        {
            Utils.SetChildsEnabled(this, true, m_skipControls);

            var error = "Ошибка ремонта базы данных. ";

            // Only a UserMessageException adds its UserMessage to the prefix; any exception also
            // has its Message shown on the second line.
            if (exception is UserMessageException)
            {
                error += ((UserMessageException)exception).UserMessage;
            }

            Loggers.Main.Error(error, exception);

            // Save is not changed here, so it stays enabled if an earlier run in this form
            // succeeded.
            uteServerInfo.Value = string.Format("{0}\r\n{1}", error, exception.Message);
            uteServerInfo.SelectionStart = 1;

        }
        #endregion

        void ubSave_Click(object sender, EventArgs e)
        {
            var sfd = new System.Windows.Forms.SaveFileDialog
                 {
                     InitialDirectory = "c:\\",
                     FileName = m_dataBaseName + "_repair",
                     DefaultExt = ".txt",
                     Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*",
                     FilterIndex = 1,
                     RestoreDirectory = true
                 };

            if (sfd.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            System.IO.FileStream fs = null;
            try
            {
                fs = (System.IO.FileStream)sfd.OpenFile();

                // Encoding.Unicode gives UTF-16 little-endian bytes, and GetBytes adds no byte
                // order mark.
                var bytes = System.Text.Encoding.Unicode.GetBytes(uteServerInfo.Text);
                fs.Write(bytes, 0, bytes.Length);
                fs.Close();
            }
            catch (Exception ex)
            {
                var msg = String.Format("Ошибка сохранения файла: {0}", ex.Message);
                ChooseBox.Show(msg, "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Error);
            }
            finally
            {
                // This closes the stream again in case Write threw before the Close inside the
                // try.
                if (fs != null)
                    fs.Close();
            }
        }

        /// <summary>
        /// Both the title-bar help button and F1 open the topic set in the constructor.
        /// </summary>
        private void FormRepairDataBase_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            HelpManager.ShowHelp(this);
        }

        private void FormRepairDataBase_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpManager.ShowHelp(this);
        }



    }
}
