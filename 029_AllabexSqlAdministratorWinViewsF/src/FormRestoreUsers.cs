/*
 * Runs a user restore for one database in the background as soon as the dialog loads, and shows
 * the resulting message in a read-only text box. The constructor decides the mode: given a user
 * name it restores that single user, otherwise it restores all users, and it also picks the
 * matching help topic. The background worker passes the controller's message back as its result.
 * The completion handler displays that message and sets Restored, while the failure handler logs
 * the exception and displays its message instead.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Allabex.Core.Multithreading;
using Allabex.Core.WinViews.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.DomainObjects.DataHelpers;
using Allabex.Core.Logging;
namespace Allabex.SqlAdministrator.WinViews.Forms
{
    /// <summary>
    /// Форма для восстановления пользователей
    /// </summary>
    public partial class FormRestoreUsers : Form
    {
        private string m_dataBaseName;
        private string m_user;
        private IBackgroundHandler m_bgHandler;

        /// <summary>
        /// Было ли выполнено восстановление
        /// </summary>
        public bool Restored { get; private set; }


        /// <summary>
        /// Создает форму для восстановления пользователей
        /// </summary>
        /// <param name="m_dataBaseName">Имя базы данных</param>
        /// <param name="user">Имя пользователя</param>
        public FormRestoreUsers(string m_dataBaseName, string user)
        {
            // Init runs InitializeComponent first, so the controls exist before the help topic is
            // registered for this form.
            Init(m_dataBaseName, user);
            HelpManager.SetShowHelpTopic(this, string.Format("{0}.htm", HELP_ID_USER));
        }

        /// <summary>
        /// Создает форму для восстановления пользователей
        /// </summary>
        /// <param name="m_dataBaseName">Имя базы данных</param>
        public FormRestoreUsers(string m_dataBaseName)
        {
            Init(m_dataBaseName, null);
            HelpManager.SetShowHelpTopic(this, string.Format("{0}.htm", HELP_ID_ALL));
        }

        private void Init(string dataBaseName, string user)
        {
            InitializeComponent();
            this.m_dataBaseName = dataBaseName;
            this.m_user = user;
        }

        private void FormRestoreUsers_Load(object sender, System.EventArgs e)
        {
            // Wires RestoringUsers as the work and the two callbacks for success and failure, then
            // starts the operation with a wait message.
            m_bgHandler = MTManager.GetBGHandler(BGHandlerTypes.CancelableNoOwner, this, 108, new BackgroundHelper(RestoringUsers, new object[0]), RestoringUsersCompleted, RestoringUsersFailed);
            m_bgHandler.ExecuteOperation("Пожалуйста подождите, идет восстановление пользователей...");
        }

        private bool RestoringUsers(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            InfoResult infoResult;
            // A null user, which only the one-argument constructor sets, selects restoring every
            // user of the database.
            if (m_user == null)
                infoResult = DBServerOperationsController.RestoreUsers(m_dataBaseName);
            else
                infoResult = DBServerOperationsController.RestoreSingleUser(m_dataBaseName, m_user);

            // The message becomes the handler's Result, which RestoringUsersCompleted reads back;
            // the success flag is the return value.
            result = infoResult.InfoMessage;
            return infoResult.Success;
        }

        private void RestoringUsersCompleted(object sender, CompleteState state)
        {
            string message = m_bgHandler.Result as string;
            // A null or empty message returns early, so Restored stays false and the text box
            // keeps its previous content.
            if (message == null || string.IsNullOrEmpty(message))
                return;
            uteDbInfo.Value = message;
            uteDbInfo.SelectionStart = 1;
            Restored = true;
        }

        private void RestoringUsersFailed(object sender, System.Exception exception)
        {
            Loggers.Main.Error("Ошибка восстановления пользователя(ей)", exception);
            // Shows a fixed heading line, then the exception text on the next line.
            uteDbInfo.Value = string.Format("{0}\r\n{1}", "Ошибка восстановления пользователя(ей)", exception.Message);
            uteDbInfo.SelectionStart = 1;
        }

        #region Обработчики событий отображения и закрытия HELP



        private void FormRestoreUsers_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            HelpManager.ShowHelp(this);
        }

        private void FormRestoreUsers_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpManager.ShowHelp(this);
        }
        #endregion
    }
}
