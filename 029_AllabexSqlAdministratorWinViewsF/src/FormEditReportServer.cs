/*
 * Lets the user create or re-create a report server for one database. Load disables the child
 * controls and runs a modal background job that checks the report server is available and fetches
 * two tables. The first table fills the text fields and the second fills the file grid. OK checks
 * the fields, collects the grid rows and runs a second background job that calls the create or
 * edit operation. m_link decides the mode: when it is empty the form creates, otherwise it edits.
 * m_skipControls carries the list returned when controls are disabled over to the handler that
 * enables them again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.WinViews.Controls;
using Allabex.Core.WinViews.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.DomainObjects.DataHelpers;
using System.Windows.Forms;
using System.Data;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
    public partial class FormEditReportServer : Form
    {
        #region Fields
        /// <summary>
        /// Handler for the loading job. GettingDbTablesCompleted reads its Result to get the
        /// DataSet built by GettingDbTables.
        /// </summary>
        private IBackgroundHandler m_initBgHandler;
        /// <summary>
        /// Returned by SetChildsEnabled(this, false) and passed back when the controls are enabled
        /// again. Both the load and the save step overwrite it before they start.
        /// </summary>
        private string[] m_skipControls;
        /// <summary>
        /// An empty value means create mode. It chooses the title, the "-1" link sent when fetching
        /// data, CreateReportServer versus EditReportServer, and the wording of the success
        /// message.
        /// </summary>
        private readonly string m_link = "";
        private readonly string m_serverName;
        private readonly string m_dataBaseName;
        private IBackgroundHandler m_bgHandler;
        /// <summary>
        /// Holds the MFILE value from the loaded data and is never shown on screen. If it is still
        /// empty when OK is pressed, it becomes the database name plus ".bak".
        /// </summary>
        private string m_cFileBackup = "";
        /// <summary>
        /// Help topic identifiers. The private constructor appends ".htm" to them. The two-argument
        /// constructor uses HELP_ID_NEW and the three-argument one uses HELP_ID_EDIT.
        /// </summary>
        private const string HELP_ID_NEW = "260102010601";
        private const string HELP_ID_EDIT = "26010201060202";

        /// <summary>
        /// Column keys of the second loaded table. InitGrid and okButton_Click look up grid columns
        /// and cells by these names, so that table must contain all three.
        /// </summary>
        private const string ID_COL = "fileid";
        private const string NAME_COL = "name";
        private const string FILE_COL = "filename";

        #endregion

        #region Constructor

        /// <summary>
        /// Both public constructors chain here. They differ only in the link (empty for create) and
        /// in the help topic.
        /// </summary>
        private FormEditReportServer(string serverName, string dataBaseName, string link, string helpLink)
        {
            InitializeComponent();

            // Adds a "..." button to the backup folder editor, which the designer makes read-only.
            // The folder dialog opened by this button is therefore the way the user changes that
            // path.
            EditorButton ubExplorer = new EditorButton {Text = @"..."};
            ubExplorer.Click += new EditorButtonEventHandler(ubExplorer_Click);
            baseBackupDir.ButtonsRight.Add(ubExplorer);
            m_serverName = serverName;
            m_dataBaseName = dataBaseName;
            m_link = link;

            HelpManager.SetShowHelpTopic(this, string.Format("{0}.htm", helpLink));
        }


        /// <summary>
        /// Открытие формы для создания сервера отчетов
        /// </summary>
        /// <param name="serverName"></param>
        /// <param name="dataBaseName"></param>
        public FormEditReportServer(string serverName, string dataBaseName)
            : this(serverName, dataBaseName, "", HELP_ID_NEW)
        {
        }

        /// <summary>
        /// Открытие формы для редактирования сервера отчетов
        /// </summary>
        /// <param name="serverName"></param>
        /// <param name="dataBaseName"></param>
        /// <param name="link"></param>
        public FormEditReportServer(string serverName, string dataBaseName, string link)
            : this(serverName, dataBaseName, link, HELP_ID_EDIT)
        {
        }

        #endregion

        #region Events

        private void FormEditReportServer_Load(object sender, EventArgs e)
        {
            // The title is set at Load time instead of in the designer, because the mode is known
            // only from m_link.
            Text = string.IsNullOrEmpty(m_link)
                       ? "Создание нового сервера отчетов"
                       : "Пересоздание cервера отчетов";

            // If no handler is returned, the method exits before disabling anything. The form then
            // stays usable with only the designer defaults in its fields.
            m_initBgHandler = MTManager.GetBGHandler(BGHandlerTypes.ModalPopup, this, 110,
                                                     new BackgroundHelper(GettingDbTables),
                                                     GettingDbTablesCompleted,
                                                     GettingDbTablesFailed);
            if (m_initBgHandler == null)
                return;

            // Controls are disabled before the job starts. GettingDbTablesCompleted or
            // GettingDbTablesFailed enables them again.
            m_skipControls = Utils.SetChildsEnabled(this, false);

            m_initBgHandler.ExecuteOperation("Пожалуйста подождите, идет проверка данных ...");
        }

        /// <summary>
        /// Work passed to the load handler. If the report server is not available, it throws a
        /// UserMessageException, and GettingDbTablesFailed shows its text and closes the form.
        /// Otherwise it returns a DataSet with the main/report settings at index 0 and the file
        /// list at index 1.
        /// </summary>
        private bool GettingDbTables(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            if (!DBServerOperationsController.CheckReportServerAvaliability(m_dataBaseName))
                throw new UserMessageException("Сервер отчетов не доступен для данной БД.");

            DataSet ds = new DataSet();

            DataTable dt = DBServerOperationsController.GetReportData(m_dataBaseName, m_link);
            // Each table is copied before it is added, because a DataTable can belong to only one
            // DataSet. The new names keep the two tables from clashing.
            dt = dt.Copy();
            dt.TableName = "table1";
            ds.Tables.Add(dt);
            // In create mode there is no link, so "-1" is passed to the file-list query instead of
            // an empty string.
            string linkStr = "-1";
            if (!string.IsNullOrEmpty(m_link)) linkStr = m_link;

            dt = DBServerOperationsController.GetReportServerData(m_dataBaseName, linkStr);
            dt = dt.Copy();
            dt.TableName = "table2";
            ds.Tables.Add(dt);

            ds.AcceptChanges();
            result = ds;

            return true;
        }

        /// <summary>
        /// Any loading error ends the dialog: the message is shown and the form closes. A
        /// UserMessageException shows its own text; any other exception shows a generic message.
        /// </summary>
        private void GettingDbTablesFailed(object sender, Exception exception)
        {
            Utils.SetChildsEnabled(this, true, m_skipControls);
            string errormess;

            if (exception is UserMessageException)
                errormess = ((UserMessageException)exception).UserMessage;
            else
                errormess = string.Format("Ошибка загрузки данных");

            ChooseBox.Show(errormess,
                     "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Warning);

            Close();
        }

        private void GettingDbTablesCompleted(object sender, CompleteState completestate)
        {
            Utils.SetChildsEnabled(this, true, m_skipControls);

            // The order matters: index 0 holds the settings row and index 1 holds the file list,
            // as added in GettingDbTables.
            DataSet ds = (DataSet)m_initBgHandler.Result;
            InitFields(ds.Tables[0]);
            InitGrid(ds.Tables[1]);
        }

        /// <summary>
        /// Reads only the first row. When the table is empty, it falls back to the constructor's
        /// server and database names, puts "sa" in both login fields, and logs an error. When the
        /// table has rows, each column is optional: a missing column leaves its editor unchanged,
        /// and then baseServerName is not filled from m_serverName.
        /// </summary>
        private void InitFields(DataTable table)
        {
            if (table.Rows.Count == 0)
            {
                Loggers.Main.Error("Ошибка инициализации. Rows.Count == 0. Используем значения по-умолчанию.");
                baseServerName.Text = m_serverName;
                baseDbName.Text = m_dataBaseName;
                baseUserName.Text = "sa";
                reportUserName.Text = "sa";
                return;
            }

            if (table.Columns.IndexOf("MSERVER") >= 0)
                baseServerName.Text = table.Rows[0]["MSERVER"].ToString();

            if (table.Columns.IndexOf("MDBNAME") >= 0)
                baseDbName.Text = table.Rows[0]["MDBNAME"].ToString();

            if (table.Columns.IndexOf("MLOGIN") >= 0)
                baseUserName.Text = table.Rows[0]["MLOGIN"].ToString();

            if (table.Columns.IndexOf("MPATH") >= 0)
                baseBackupDir.Text = table.Rows[0]["MPATH"].ToString();

            // The backup file name is kept in a field rather than an editor. It is later passed as
            // argument 5 of the save job.
            if (table.Columns.IndexOf("MFILE") >= 0)
                m_cFileBackup = table.Rows[0]["MFILE"].ToString();




            if (table.Columns.IndexOf("RSERVER") >= 0)
                reportServerName.Text = table.Rows[0]["RSERVER"].ToString();

            if (table.Columns.IndexOf("RDBNAME") >= 0)
                reportDbName.Text = table.Rows[0]["RDBNAME"].ToString();

            if (table.Columns.IndexOf("RLOGIN") >= 0)
                reportUserName.Text = table.Rows[0]["RLOGIN"].ToString();

            if (table.Columns.IndexOf("RSHARE") >= 0)
                reportNetworkRes.Text = table.Rows[0]["RSHARE"].ToString();

            if (table.Columns.IndexOf("RPATH") >= 0)
                reportBackupDir.Text = table.Rows[0]["RPATH"].ToString();
        }

        /// <summary>
        /// Hides every column and then shows only the ID, name and file columns. ID and name accept
        /// activation but no editing. The file column keeps the grid's EditAndSelectText click
        /// action, so file names can be edited.
        /// </summary>
        private void InitGrid(DataTable table)
        {
            filesGrid.DataSource = table;

            foreach (UltraGridColumn column in filesGrid.DisplayLayout.Bands[0].Columns)
            {
                column.Hidden = true;
            }

            filesGrid.DisplayLayout.Bands[0].Columns[ID_COL].Hidden = false;
            filesGrid.DisplayLayout.Bands[0].Columns[ID_COL].Header.Caption = "ID";
            filesGrid.DisplayLayout.Bands[0].Columns[ID_COL].MaxWidth = 30;
            filesGrid.DisplayLayout.Bands[0].Columns[ID_COL].CellActivation = Activation.ActivateOnly;
            filesGrid.DisplayLayout.Bands[0].Columns[ID_COL].CellClickAction = CellClickAction.CellSelect;


            filesGrid.DisplayLayout.Bands[0].Columns[NAME_COL].Hidden = false;
            filesGrid.DisplayLayout.Bands[0].Columns[NAME_COL].Header.Caption = "Log";
            filesGrid.DisplayLayout.Bands[0].Columns[NAME_COL].CellActivation = Activation.ActivateOnly;
            filesGrid.DisplayLayout.Bands[0].Columns[NAME_COL].CellClickAction = CellClickAction.CellSelect;

            filesGrid.DisplayLayout.Bands[0].Columns[FILE_COL].Hidden = false;
            filesGrid.DisplayLayout.Bands[0].Columns[FILE_COL].Header.Caption = "Файл";

        }

        private void ubExplorer_Click(object sender, EventArgs e)
        {
            // The backup path changes only when the folder dialog returns OK. Cancelling keeps the
            // old value.
            using (var frmServerFolder = new FormServerFolder(FormServerFolder.Mode.folder))
            {
                if (frmServerFolder.ShowDialog() == DialogResult.OK)
                    baseBackupDir.Text = frmServerFolder.FilePath;
            }
        }


        /// <summary>
        /// Checks the required fields in a fixed order and stops at the first one that is empty or
        /// whitespace, showing a warning. Passwords are not checked.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(baseUserName.Text.Trim()))
            {
                ChooseBox.Show("Введите имя удаленного пользователя",
                 "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Warning);
                return;
            }

            if (string.IsNullOrEmpty(baseBackupDir.Text.Trim()))
            {
                ChooseBox.Show("Введите каталог размещения резервной копии",
                 "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Warning);
                return;
            }

            if (string.IsNullOrEmpty(reportServerName.Text.Trim()))
            {
                ChooseBox.Show("Введите имя сервера отчетов",
                 "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Warning);
                return;
            }
            
            if (string.IsNullOrEmpty(reportDbName.Text.Trim()))
            {
                ChooseBox.Show("Введите имя БД сервера отчетов",
                 "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Warning);
                return;
            }

            if (string.IsNullOrEmpty(reportDbName.Text.Trim()))
            {
                ChooseBox.Show("Введите имя БД сервера отчетов",
                 "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Warning);
                return;
            }

            if (string.IsNullOrEmpty(reportUserName.Text.Trim()))
            {
                ChooseBox.Show("Введите имя пользователя сервера отчетов",
                 "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Warning);
                return;
            }

            if (string.IsNullOrEmpty(reportBackupDir.Text.Trim()))
            {
                ChooseBox.Show("Введите каталог размещения файла  резервной копии (относительно сервера отчетов)",
                 "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Warning);
                return;
            }

            if (string.IsNullOrEmpty(reportNetworkRes.Text.Trim()))
            {
                ChooseBox.Show("Введите сетевой ресурс, доступный с основного сервера",
                 "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Warning);
                return;
            }

            var reportFiles = new List<string[]>();
            // Commits any cell still being edited, so that a file name the user just typed is
            // included in the rows read below.
            filesGrid.UpdateData();
            // Each grid row becomes a triple of cell texts in the order id, name, file. Rows are
            // taken in their current display order.
            for (int i = 0; i < filesGrid.Rows.Count; i++)
            {
                var par = new[]
                              {
                                  filesGrid.Rows[i].Cells[ID_COL].Text,
                                  filesGrid.Rows[i].Cells[NAME_COL].Text,
                                  filesGrid.Rows[i].Cells[FILE_COL].Text
                              };
                reportFiles.Add(par);
            }


            // For example, database "Sales" with no MFILE value gives "Sales.bak".
            if (string.IsNullOrEmpty(m_cFileBackup))
                m_cFileBackup = string.Format("{0}.bak", m_dataBaseName);

            // The argument order here must match the indexes read in SavingReportServer, from 0 to
            // 13. Index 12 is the literal string "NULL", which is different from m_link.
            m_bgHandler = MTManager.GetBGHandler(BGHandlerTypes.ModalPopup, this, 110,
                                                 new BackgroundHelper(SavingReportServer,
                                                                      baseServerName.Text,
                                                                      baseDbName.Text,
                                                                      baseUserName.Text,
                                                                      basePassword.Text,
                                                                      baseBackupDir.Text,
                                                                      m_cFileBackup,
                                                                      reportServerName.Text,
                                                                      reportDbName.Text,
                                                                      reportUserName.Text,
                                                                      reportPassword.Text,
                                                                      reportNetworkRes.Text,
                                                                      reportBackupDir.Text,
                                                                      "NULL",
                                                                      reportFiles.ToArray()),
                                                 SavingReportServerCompleted,
                                                 SavingReportServerFailed);

            if (m_bgHandler == null)
                return;

            // Controls are disabled until SavingReportServerCompleted or SavingReportServerFailed
            // enables them again.
            m_skipControls = Utils.SetChildsEnabled(this, false);

            m_bgHandler.ExecuteOperation("Пожалуйста подождите, идет создание сервера...");
        }


        /// <summary>
        /// Work passed to the save handler. It unpacks the arguments by position, normalizes the
        /// three paths, and calls the controller. It throws a UserMessageException if the
        /// controller reports failure or returns any error rows.
        /// </summary>
        private bool SavingReportServer(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            var baseServer = (string)arguments[0];
            var baseDBName = (string)arguments[1];
            var baseLogin = (string)arguments[2];
            var basePassw = (string)arguments[3];
            var baseBackupDir = (string)arguments[4];
            var baseFileName = (string)arguments[5];
            var reportServer = (string)arguments[6];
            var reportDBName = (string)arguments[7];
            var reportLogin = (string)arguments[8];
            var reportPassw = (string)arguments[9];
            var reportNetworkDir = (string)arguments[10];
            var reportBackupDir = (string)arguments[11];
            var link = arguments[12] as string;
            var reportFiles = (string[][])arguments[13];


            // Each path is trimmed and given a trailing backslash. For example, " D:\Backup "
            // becomes "D:\Backup\", and "D:\Backup\" stays the same.
            baseBackupDir = baseBackupDir.Trim();
            if (!baseBackupDir.EndsWith(@"\"))
                baseBackupDir += @"\";

            reportNetworkDir = reportNetworkDir.Trim();
            if (!reportNetworkDir.EndsWith(@"\"))
                reportNetworkDir += @"\";

            reportBackupDir = reportBackupDir.Trim();
            if (!reportBackupDir.EndsWith(@"\"))
                reportBackupDir += @"\";

            InfoResult resultData;

            // The mode comes from the m_link field, not from the link argument, which is always
            // "NULL" here. Edit mode also passes m_link as the existing link.
            if (string.IsNullOrEmpty(m_link))
            {
                resultData = DBServerOperationsController.CreateReportServer
                    (baseServer, baseDBName, baseLogin, basePassw, baseBackupDir, baseFileName,
                    reportServer, reportDBName, reportLogin, reportPassw, reportNetworkDir, reportBackupDir, link, reportFiles);
            }
            else
            {
                resultData = DBServerOperationsController.EditReportServer
                    (baseServer, baseDBName, baseLogin, basePassw, baseBackupDir, baseFileName,
                    reportServer, reportDBName, reportLogin, reportPassw, reportNetworkDir, reportBackupDir, link, reportFiles, m_link);
            }
            if (!resultData.Success)
                throw new UserMessageException(resultData.InfoMessage);

            // Data is treated as a DataSet whose first table lists errors. A single row makes the
            // save fail. For example, rows (1, "a") and (2, "b") produce "1 a\r\n2 b\r\n".
            var errorsResult = (DataSet)resultData.Data;
            var errorsTable = errorsResult.Tables[0];

            if (errorsTable.Rows.Count > 0)
            {
                var strbl = "";
                for (int i = 0; i < errorsTable.Rows.Count; i++)
                {
                    strbl += string.Format("{0} {1}\r\n", errorsTable.Rows[i]["ord"], errorsTable.Rows[i]["Desc"]);
                }

                throw new UserMessageException(strbl);
            }

            result = resultData;
            return true;

        }

        private void SavingReportServerCompleted(object sender, CompleteState state)
        {
            // Controls are enabled again before the message, and then the dialog closes with
            // DialogResult.OK. The message uses the current report server and database text.
            Utils.SetChildsEnabled(this, true, m_skipControls);


            string mess = string.IsNullOrEmpty(m_link) ? "Создание " : "Изменение ";
            mess += string.Format("БД {0} сервера отчетов [{1}] - {2} успешно завершено", m_dataBaseName, reportServerName.Text, reportDbName.Text);
            ChooseBox.Show(mess,
                      "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Information);

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Logs the exception, enables the controls again and shows the error. The form stays open,
        /// so the user can correct the fields and press OK again.
        /// </summary>
        private void SavingReportServerFailed(object sender, Exception exception)
        {
            Loggers.Main.Error("Ошибка создания сервера отчетов. ", exception);
            Utils.SetChildsEnabled(this, true, m_skipControls);

            string mess = "Ошибка сохранения сервера отчетов";

            if (exception is UserMessageException)
                mess += string.Format("\r\n\r\n{0}", ((UserMessageException)exception).UserMessage);
            else
                mess += string.Format("\r\n\r\n{0}", exception.Message);

            ChooseBox.Show(mess,
             "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Warning);
        }

        #endregion

        #region Help
        //
        // Пользовательская помощь
        //
        private void FormEditReportServer_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            // Both help events show the topic registered by the private constructor.
            HelpManager.ShowHelp(this);
        }

        private void FormEditReportServer_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpManager.ShowHelp(this);
        }
        #endregion
    }
}
