/*
 * Runs a dialog that creates a new database user or edits an existing one, including admin level,
 * comment, group and audit-group membership, complexes, profile flags and executor details. The
 * edit constructor takes the current values and the new-user constructor takes only the database.
 * On Load, two background operations run in a chain: first it checks whether profiles are in use,
 * and then it fetches the lists that fill the three list views and the executor fields. Saving
 * runs a third background operation, AddingNewUser or EditingUser. On success, SavingUserCompleted
 * copies the staged values into the public New* properties and closes the form with OK.
 */
namespace Allabex.SqlAdministrator.WinViews.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using Allabex.Core.Logging;
    using Allabex.Core.Multithreading;
    using Allabex.Core.Utils;
    using Allabex.Core.WinViews.Utils;
    using Utils = Allabex.SqlAdministrator.WinViews.Utils;
    using Allabex.SqlAdministrator.DomainControllers;
    using Allabex.SqlAdministrator.DomainObjects;
    using System.ComponentModel;

    public partial class FormEditUser : Form
    {
        #region Variables
        /// <summary>
        /// The default of 1 means a form opened with the new-user constructor starts with the first
        /// radio button (value 1) selected.
        /// </summary>
        private readonly int m_admArm = 1;
        private readonly int m_admBank;
        private readonly int m_admSys;
        private readonly string m_cNote = "";
        private readonly string m_dbName;
        private readonly bool m_new;
        /// <summary>
        /// Stays -1 for a new user and is still passed to GetExecutorData in that case.
        /// </summary>
        private readonly int m_userId = -1;
        private readonly string m_userName = "";

        /// <summary>
        /// m_fio, m_post and m_phone hold the executor values as loaded. EditingUser compares the
        /// edited text against them to decide whether SetUserExecutor is needed. They stay empty
        /// when no executor row was returned.
        /// </summary>
        private string m_fio = "";
        /// <summary>
        /// Bit mask of the complexes that were checked when the data loaded. A complex with ID n
        /// adds 2^n. EditingUser compares it with CalcBitComplex to decide whether to save
        /// complexes.
        /// </summary>
        private long m_complexes;
        
        /// <summary>
        /// Первоначальная битовая маска
        /// </summary>
        private long m_initMask;

        /// <summary>
        /// Set by the first background step and read by every later step. It decides whether the
        /// profile box is shown and whether the profile mask is read and written.
        /// </summary>
        private bool m_usingProfiles;
        private IBackgroundHandler m_bgHandler;

        /// <summary>
        /// m_newAdmArmVal, m_newAdmSysVal, m_newAdmBankVal and m_newNoteIdVal are staged on the UI
        /// thread before saving. SavingUserCompleted publishes them through the New* properties
        /// only after the save has succeeded.
        /// </summary>
        private int m_newAdmArmVal;
        private int m_newAdmSysVal;
        private int m_newAdmBankVal;
        private string m_newNoteIdVal;
        
        public string NewUserName { get; private set; }

        public int NewAdmArm { get; private set; }
        
        public int NewAdmSys { get; private set; }

        public int NewAdmBank { get; private set; }

        public string NewNoteId { get; private set; }
        
        private string m_post = "";
        private string m_phone = "";
        
        /// <summary>
        /// Array returned when the children are disabled. It is handed back when they are
        /// re-enabled, so the matching enable call must get the array from its own disable call.
        /// </summary>
        private string[] m_skipControls;
        #endregion

        #region Constants
        private const string HELP_ID_NEW = "260102010401";
        private const string HELP_ID_EDIT = "26010201040703";
        #endregion
        #region Constructor
        /// <summary>
        /// Редактирование пользователя
        /// </summary>
        /// <param name="dbName">База данных</param>
        /// <param name="userId">Идентификатор пользователя</param>
        /// <param name="userName">Имя пользователя</param>
        public FormEditUser(string dbName, int userId, string userName, int admSys,
            int admArm, int admBank, string cNote)
        {
            InitializeComponent();
            m_new = false;
            m_dbName = dbName;
            m_userId = userId;
            m_userName = userName;
            m_admSys = admSys;
            m_admArm = admArm;
            m_admBank = admBank;
            m_cNote = cNote;

            // The help page name is the topic ID followed by ".htm". The new-user constructor uses
            // the other ID.
            HelpManager.SetShowHelpTopic(this, string.Format("{0}.htm", HELP_ID_EDIT));
        }

        /// <summary>
        /// Создание нового пользователя
        /// </summary>
        /// <param name="dbName">База данных</param>
        public FormEditUser(string dbName)
        {
            InitializeComponent();
            m_new = true;
            m_dbName = dbName;
            // Only a new user may type a login. In edit mode the box stays disabled as set in the
            // designer.
            tbLogin.Enabled = true;

            // A new user always needs a password, so the change box is forced on and hidden. The
            // password group is enabled directly.
            cbPasswordChange.Checked = true;
            cbPasswordChange.Visible = false;
            groupBoxPassword.Enabled = true;
            groupBoxPassword.Text = @"Пароль пользователя:";
            // Setting this fires cbAutoloadProfile_CheckedChanged, which disables cbFloatProfile.
            // This keeps the two profile options exclusive from the start.
            cbAutoloadProfile.Checked = true;

            HelpManager.SetShowHelpTopic(this, string.Format("{0}.htm", HELP_ID_NEW));
        }
        #endregion
        #region Events
        private void FormEditUser_Load(object sender, EventArgs e)
        {
            if (m_new) Text = "Создание нового пользователя";

            //Данные пользователя
            tbLogin.Text = m_userName;

            
            // Each radio button maps to one exact value: 1, 2 or 4. Any other stored value leaves
            // all three unchecked. Checking rbAdmArm2 here fires its handler, which enables the
            // audit-group list.
            rbAdmArm1.Checked = m_admArm == 1;
            rbAdmArm2.Checked = m_admArm == 2;
            rbAdmArm3.Checked = m_admArm == 4;
            cbAdmSys.Checked = m_admSys > 0;
            cbAdmArmBank.Checked = m_admBank > 0;

            tbComment.Text = m_cNote;

            // A backslash after the first character (for example "a\b") disables both password
            // controls. A backslash at index 0 does not count. tbLogin_TextChanged applies the
            // same rule while typing.
            if (m_userName.IndexOf('\\') > 0)
                cbPasswordChange.Enabled = groupBoxPassword.Enabled = false;
            else
                cbPasswordChange.Enabled = true;
            
            executorFioText.Text = m_fio;
            executorPostText.Text = m_post;
            executorPhoneText.Text = m_phone;

            // First of two chained background steps. UsingProfilesCompleted starts the second one.
            // If no handler is returned, nothing loads and the controls stay enabled.
            m_bgHandler = MTManager.GetBGHandler(BGHandlerTypes.StatusBar, this, 108,
                new BackgroundHelper(UsingProfiles), UsingProfilesCompleted, InitFailed);
            if (m_bgHandler == null) return;
            // Disables the form's children while the operation runs. The returned array is kept
            // for the re-enable in the completed handler.
            m_skipControls = Utils.SetChildsEnabled(this);
            m_bgHandler.ExecuteOperation(@"Пожалуйста подождите, идет получение данных...");
        }

        /// <summary>
        /// Использование профилей
        /// </summary>
        private bool UsingProfiles(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            result = null;
            // Runs on the background thread and writes only the shared field. The UI is not
            // touched until UsingProfilesCompleted.
            m_usingProfiles = DBServerOperationsController.UsingProfiles(m_dbName);
            return true;
        }

        /// <summary>
        /// Re-enables the form. If profiles are unused, it hides the profile box and moves the
        /// controls below it up. Then it starts the second background step.
        /// </summary>
        private void UsingProfilesCompleted(object sender, CompleteState state)
        {
            Utils.SetChildsEnabled(this, true, m_skipControls);
            if (m_usingProfiles == false)
            {
                gbProfiles.Visible = false;
                // With the designer sizes, delta = 71 - 14 = 57. The comment label moves from 284
                // to 227 (the old top of the profile box) and the comment box from 304 to 247. The
                // tab control moves from 329 to 272 and grows from 173 to 230, so its bottom edge
                // stays where it was.
                var delta = gbProfiles.Height - lblComment.Height;

                lblComment.Top -= delta;
                tbComment.Top -= delta;
                tabControl1.Top -= delta;
                tabControl1.Height += delta;
            }
            m_bgHandler = MTManager.GetBGHandler(BGHandlerTypes.StatusBar, this, 108,
                new BackgroundHelper(GettingUserData), GettingUserDataCompleted, InitFailed);
            if (m_bgHandler == null) return;
            // The skip array from the previous step is passed in again, and the array it returns
            // replaces it for the next re-enable.
            m_skipControls = Utils.SetChildsEnabled(this, false, m_skipControls);
            m_bgHandler.ExecuteOperation(@"Пожалуйста подождите, идет получение данных...");
        }

        /// <summary>
        /// Получение данных пользователя
        /// </summary>
        private bool GettingUserData(IBackgroundHandler bghandler, out object result1, params object[] arguments)
        {
            // The order of the results is what GettingUserDataCompleted relies on. For a new user
            // it is [groups, complexes, null, executor]; for an edit it is [user groups, audit
            // groups, complexes, executor]. The executor table is appended only if its query does
            // not throw, so the array may have just three entries.
            var res1 = new List<DataTable>();
            if (m_new)
            {
                //Для добавления нового пользователя
                res1.Add(DBServerOperationsController.GetGroupList(m_dbName));
                res1.Add(DBServerOperationsController.GetUserComplexes(m_dbName, null));
                // Placeholder so that the executor table still lands at index 3 for a new user.
                res1.Add(null);
            }
            else
            {
                //Для редактирования пользователя
                if (m_usingProfiles)
                    m_initMask = DBServerOperationsController.GetUserProfileMask(m_dbName, m_userName);

                // For an edit, each group row carries a CHECKED column. EditUser later compares
                // the list state against it to find changes.
                res1.Add(DBServerOperationsController.GetUsersGroups(m_dbName, "get_groups_list_for_user", m_userName));
                res1.Add(DBServerOperationsController.GetAuditGroups(m_dbName, m_userName));
                res1.Add(DBServerOperationsController.GetUserComplexes(m_dbName, m_userName));
            }

            //Данные исполнителя
            try
            {
                // A failure here is only logged. The load still succeeds, and the missing entry
                // disables the executor tab.
                res1.Add(DBServerOperationsController.GetExecutorData(m_dbName, m_userId));
            }
            catch (Exception exception)
            {
                Loggers.Main.Error(@"Ошибка получения данных исполнителя. ", exception);
            }

            result1 = res1.ToArray();
            return true;
        }

        /// <summary>
        /// Обработка завершения получения данных пользователя
        /// </summary>
        private void GettingUserDataCompleted(object sender, CompleteState state)
        {
            Utils.SetChildsEnabled(this, true, m_skipControls);
            var res = m_bgHandler.Result as DataTable[];
            // If the result is not a table array, the lists stay empty and nothing more happens.
            if (res == null) return;
            if (m_new)
            {
                //Создается новый пользователь
                foreach (DataRow row in res[0].Rows)
                {
                    var item = new ListViewItem(row["NAME"].ToString());
                    item.SubItems.Add(row["NOTE_ID"].ToString());
                    item.Tag = row;
                    lvGroups.Items.Add(item);
                    // The audit list gets a clone, because one ListViewItem cannot belong to two
                    // lists. Both copies keep the same row as Tag.
                    lvAuditGroup.Items.Add((ListViewItem) item.Clone());
                }

                foreach (DataRow row in res[1].Rows)
                {
                    // The complex ID is stored in Tag so that CalcBitComplex can rebuild the mask
                    // from the list.
                    var item = new ListViewItem(row["PROGNAME"].ToString())
                    {
                        Tag = (int) row["ID"],
                        Checked = ((int) row["CHECKED"]) == 1
                    }
                        ;
                    lvComplexes.Items.Add(item);
                    if (item.Checked)
                        m_complexes += Convert.ToInt64(Math.Pow(2, (int) row["ID"]));
                }

                // If the complex with ID 20 is preselected for the new user, the profile choice
                // flips to floating. Clearing autoload re-enables cbFloatProfile, and checking
                // float then disables autoload.
                if ((m_complexes & Convert.ToInt64(Math.Pow(2, 20))) != 0)
                {
                    cbAutoloadProfile.Checked = false;
                    cbFloatProfile.Checked = true;
                }

                // The new-user path ends here, so the executor entry at index 3 is not applied for
                // a new user.
                return;
            }

            //Загружен режим профиля
            if (m_usingProfiles)
            {
                // Bit 8 of the stored mask is autoload and bit 4 is floating. For example, a mask
                // of 12 checks both boxes.
                cbAutoloadProfile.Checked = (m_initMask & 8L) > 0;
                cbFloatProfile.Checked = (m_initMask & 4L) > 0;
            }
            //Редактируется пользователь
            foreach (DataRow row in res[0].Rows)
            {
                var item = new ListViewItem(row["NAME"].ToString());
                item.SubItems.Add(row["NOTE_ID"].ToString());
                item.Tag = row;
                if (((int) row["CHECKED"]) == 1)
                    item.Checked = true;
                lvGroups.Items.Add(item);
            }

            foreach (DataRow row in res[1].Rows)
            {
                var item = new ListViewItem(row["NAME"].ToString());
                item.SubItems.Add(row["NOTE_ID"].ToString());
                item.Tag = row;
                // Convert.ToInt32 is used here, while the CHECKED columns are cast straight to
                // int.
                if (Convert.ToInt32(row["GRP_CTRL"]) == 1)
                    item.Checked = true;
                lvAuditGroup.Items.Add(item);
            }

            // When the complexes table is missing, the tab is disabled instead of being filled.
            if ((res.Length > 2) && (res[2] != null))
            {
                foreach (DataRow row in res[2].Rows)
                {
                    var item = new ListViewItem(row["PROGNAME"].ToString())
                    {
                        Tag = (int) row["ID"],
                        Checked = ((int) row["CHECKED"]) == 1
                    }
                        ;
                    lvComplexes.Items.Add(item);
                    if (item.Checked)
                        m_complexes += Convert.ToInt64(Math.Pow(2, (int) row["ID"]));
                }
            }
            else
                tabComplexes.Enabled = false;
            // Executor data is present only when GettingUserData could append it. Otherwise the
            // executor tab is disabled and the m_fio, m_post and m_phone fields keep their empty
            // defaults.
            if ((res.Length > 3) && (res[3].Rows.Count > 0))
            {
                m_fio = res[3].Rows[0]["FIO"].ToString();
                executorFioText.Text = m_fio;
                m_post = res[3].Rows[0]["POST"].ToString();
                executorPostText.Text = m_post;
                m_phone = res[3].Rows[0]["PHONE"].ToString();
                executorPhoneText.Text = m_phone;
            } else
                tabExecutor.Enabled = false;
        }

        /// <summary>
        /// Shared failure callback for both loading steps. It logs the error, tells the user and
        /// closes the form without setting a dialog result.
        /// </summary>
        private void InitFailed(object sender, Exception exception)
        {
            Loggers.Main.Error(@"Ошибка инициализации. ", exception);
            ChooseBox.Show("Ошибка инициализации.", @"Ошибка");
            Close();
        }
        
        /// <summary>
        /// Вычисление битовой маски отмеченных комплексов
        /// </summary>
        private long CalcBitComplex()
        {
            // Each checked complex adds 2^ID. For example, checked IDs 1 and 3 give 2 + 8 = 10.
            long res = 0;
            foreach (ListViewItem item in lvComplexes.Items)
                if (item.Checked) res += Convert.ToInt64(Math.Pow(2, (int) item.Tag));
            return res;
        }

        /// <summary>
        /// Stages the values on the UI thread and passes a snapshot of the controls to
        /// AddingNewUser. The snapshot is needed because the background thread does not read the
        /// controls.
        /// </summary>
        private void CreateNewUser()
        {
            //Заготавливаем данные
            m_newAdmArmVal = (rbAdmArm1.Checked ? 1 : 0) + (rbAdmArm2.Checked ? 2 : 0) + (rbAdmArm3.Checked ? 4 : 0);
            m_newAdmSysVal = (cbAdmSys.Checked ? 1 : 0);
            m_newAdmBankVal = (cbAdmArmBank.Checked ? 1 : 0);
            m_newNoteIdVal = tbComment.Text;
            var checkedComplex = CalcBitComplex();
            var groups = new List<string>();

            foreach (ListViewItem item in lvGroups.Items)
            {
                // New users are added to groups by the group name shown in the list.
                if (item.Checked)
                    groups.Add(item.Text);
            }
            var addAuditGroups = new List<string>();
            // Audit groups are collected only when the second radio button is selected, since
            // lvAuditGroup is enabled only then. Otherwise the list is empty.
            if (rbAdmArm2.Checked)
            {
                foreach (ListViewItem item in lvAuditGroup.Items)
                {
                    if (item.Checked)
                        addAuditGroups.Add(((DataRow) item.Tag)["UID"].ToString());
                }
            }
            
            // Floating adds 4 and autoload adds 8. The same mask layout is read back in
            // GettingUserDataCompleted.
            var mask = (cbFloatProfile.Checked ? 4L : 0L)
                   + (cbAutoloadProfile.Checked ? 8L : 0L);
            // Argument order: 0 login, 1 password, 2 sys, 3 arm, 4 bank, 5 comment, 6 complexes, 7
            // groups, 8 audit UIDs, 9 profile mask, 10 FIO, 11 post, 12 phone. AddingNewUser reads
            // the arguments by these indexes.
            m_bgHandler = MTManager.GetBGHandler(BGHandlerTypes.StatusBar, this, 108,
                new BackgroundHelper(AddingNewUser, tbLogin.Text, tbPassword.Text, m_newAdmSysVal,
                    m_newAdmArmVal, m_newAdmBankVal, m_newNoteIdVal, checkedComplex, groups.ToArray(),
                    addAuditGroups.ToArray(), mask, executorFioText.Text, executorPostText.Text, executorPhoneText.Text),
                SavingUserCompleted, SavingUserFailed);
            if (m_bgHandler == null) return;
            m_skipControls = Utils.SetChildsEnabled(this);
            m_bgHandler.ExecuteOperation(@"Пожалуйста подождите, идет сохранение данных пользователя...");
        }

        /// <summary>
        /// Добавить нового пользователя
        /// </summary>
        private bool AddingNewUser(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            // A non-empty string from any controller call means an error. Failing to create the
            // user or to clear audit groups aborts at once, while group errors are collected and
            // thrown at the end.
            var userName = (string) arguments[0];
            var res = DBServerOperationsController.AddNewUser(m_dbName, userName, (string) arguments[1], (int) arguments[2],
                (int) arguments[3], (int) arguments[4], (string) arguments[5], (long) arguments[6], (string) arguments[10], (string) arguments[11], (string) arguments[12]);

            if (!string.IsNullOrEmpty(res))
                throw new UserMessageException(string.Format("Ошибка добавления пользователя.\r\n {0}", res));

            res = DBServerOperationsController.ClearAuditGroups(m_dbName, userName);
            if (!string.IsNullOrEmpty(res))
                throw new UserMessageException(string.Format("Ошибка при сбросе групп.\r\n {0}", res));
            //Список групп.
            var groups = ((string[]) arguments[7]);
            var resErrGroups = "";
            foreach (var group in groups)
            {
                res = DBServerOperationsController.AddUserSubgroupIntoGroup(m_dbName, userName, group);
                if (!string.IsNullOrEmpty(res)) resErrGroups += string.Format("Ошибка добавления пользователя в группу {0}\r\n", group);
            }

            //Список групп аудита
            var addAuditGroups = ((string[]) arguments[8]);
            string addAuditGroupStr = "";
            // Joins the UIDs with commas, for example "5" and "9" become "5,9". With no UIDs,
            // SetAuditGroups is skipped.
            foreach (var group in addAuditGroups)
            {
                if (addAuditGroupStr != "")
                    addAuditGroupStr += ",";
                addAuditGroupStr += group;
            }
            if (!string.IsNullOrEmpty(addAuditGroupStr))
            {
                res = DBServerOperationsController.SetAuditGroups(m_dbName, userName, addAuditGroupStr);
                if (!string.IsNullOrEmpty(res)) 
                    resErrGroups += string.Format("Ошибка при назначении групп аудита {0}\r\n", addAuditGroupStr);
            }
            // For a new user, the previous mask passed to SetUserProfileMask is 0.
            if (m_usingProfiles)
                DBServerOperationsController.SetUserProfileMask(m_dbName, userName, (long) arguments[9], 0);

            // Throwing here means SavingUserFailed runs, even though the user itself was already
            // created.
            if (!string.IsNullOrEmpty(resErrGroups))
                throw new UserMessageException(resErrGroups);

            result = null;
            return true;
        }
        
        /// <summary>
        /// Пользователь добавлен
        /// </summary>
        private void SavingUserCompleted(object sender, CompleteState state)
        {
            Utils.SetChildsEnabled(this, true, m_skipControls);
            DialogResult = DialogResult.OK;
            NewUserName = tbLogin.Text;
            NewAdmArm = m_newAdmArmVal;
            NewAdmSys = m_newAdmSysVal;
            NewAdmBank = m_newAdmBankVal;
            NewNoteId = m_newNoteIdVal;
            Close();
        }
        
        /// <summary>
        /// Ошибка добавления нового пользователя.
        /// </summary>
        private void SavingUserFailed(object sender, Exception exception)
        {
            // The form stays open after a failure, so the user can correct the input and save
            // again.
            Utils.SetChildsEnabled(this, true, m_skipControls);
            Loggers.Main.Error(string.Format("Ошибка сохранения пользователя. {0}", exception));
            ChooseBox.Show(exception.Message, "Ошибка сохранения пользователя.");
        }

        /// <summary>
        /// Builds only the changes for groups. Each group whose checkbox now differs from the
        /// loaded CHECKED value becomes {true, name} to add or {false, name} to remove. Unchanged
        /// groups produce no call.
        /// </summary>
        private void EditUser()
        {
            //Данные об изменениях в группах
            m_newAdmArmVal = (rbAdmArm1.Checked ? 1 : 0) + (rbAdmArm2.Checked ? 2 : 0) + (rbAdmArm3.Checked ? 4 : 0);
            m_newAdmSysVal = (cbAdmSys.Checked ? 1 : 0);
            m_newAdmBankVal = (cbAdmArmBank.Checked ? 1 : 0);
            m_newNoteIdVal = tbComment.Text;
            var checkedComplex = CalcBitComplex();
            var lGroups = new List<object[]>();

            foreach (ListViewItem item in lvGroups.Items)
                if (item.Checked && (((int) ((DataRow) item.Tag)["CHECKED"]) == 0)) lGroups.Add(new object[] {true, item.Text});
                else if (!item.Checked && (((int) ((DataRow) item.Tag)["CHECKED"]) == 1)) lGroups.Add(new object[] {false, item.Text});

            var addAuditGroups = new List<string>();
            if (rbAdmArm2.Checked)
            {
                foreach (ListViewItem item in lvAuditGroup.Items)
                {
                    if (item.Checked)
                        addAuditGroups.Add(((DataRow) item.Tag)["UID"].ToString());
                }
            }

            var mask = (cbFloatProfile.Checked ? 4L : 0L)
                   + (cbAutoloadProfile.Checked ? 8L : 0L);

            // Argument order: 0 arm, 1 sys, 2 bank, 3 complexes, 4 comment, 5 login, 6
            // password-change flag, 7 password, 8 group changes, 9 audit UIDs, 10 profile mask, 11
            // FIO, 12 post, 13 phone. EditingUser reads the arguments by these indexes.
            m_bgHandler = MTManager.GetBGHandler(BGHandlerTypes.StatusBar, this, 108,
                new BackgroundHelper(EditingUser, m_newAdmArmVal, m_newAdmSysVal, m_newAdmBankVal, checkedComplex,
                    m_newNoteIdVal, tbLogin.Text, cbPasswordChange.Checked, tbPassword.Text, lGroups.ToArray(),
                    addAuditGroups.ToArray(), mask, executorFioText.Text, executorPostText.Text, executorPhoneText.Text),
                SavingUserCompleted, SavingUserFailed);
            if (m_bgHandler == null) return;
            m_skipControls = Utils.SetChildsEnabled(this);
            m_bgHandler.ExecuteOperation(@"Пожалуйста подождите, идет сохранение данных пользователя...");
        }

        /// <summary>
        /// Сохранить изменения пользователя
        /// </summary>
        private bool EditingUser(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            var newAdmArm = (int) arguments[0];
            var newAdmSys = (int) arguments[1];
            var newAdmBank = (int) arguments[2];
            var checkedComplex = (long) arguments[3];
            var comment = (string) arguments[4];
            var login = (string) arguments[5];

            //Исполнитель
            var fio = (string)arguments[11];
            var post = (string)arguments[12];
            var phone = (string)arguments[13];

            var res = "";
            // Each attribute is sent only if it differs from the value given to the constructor.
            // The code passed to EditUser is 1 with the sys flag, 3 with the bank flag, 2 with the
            // arm value, and -1 with the comment. The error strings are concatenated and checked
            // together.
            if (newAdmSys != m_admSys)
                res += DBServerOperationsController.EditUser(m_dbName, login, 1, newAdmSys, "");
            if (newAdmBank != m_admBank)
                res += DBServerOperationsController.EditUser(m_dbName, login, 3, newAdmBank, "");
            if (newAdmArm != m_admArm)
                res += DBServerOperationsController.EditUser(m_dbName, login, 2, newAdmArm, "");
            if (!comment.Equals(m_cNote))
                res += DBServerOperationsController.EditUser(m_dbName, login, -1, 0, comment);
            if (checkedComplex != m_complexes)
                res += DBServerOperationsController.SetUserComplexes(m_dbName, login, checkedComplex);
            if (!m_fio.Equals(fio) || !m_post.Equals(post) || !m_phone.Equals(phone))
                res += DBServerOperationsController.SetUserExecutor(m_dbName, login, fio, post, phone);
            

            // Any attribute error stops the edit before audit groups, password or group membership
            // are touched.
            if (!string.IsNullOrEmpty(res))
                throw new Exception(string.Format("Ошибка редактирования пользователя. {0}", res));

            // Audit groups are cleared and then set again from the current list.
            res = DBServerOperationsController.ClearAuditGroups(m_dbName, login);
            if (!string.IsNullOrEmpty(res))
                throw new Exception(string.Format("Ошибка при сбросе групп. {0}", res));

            //Новый пароль
            var res2 = (bool)arguments[6];
            // The password is changed only when the change box was checked. For a login containing
            // a backslash the box is disabled, but it can still be checked.
            if (res2)
            {
                var psw = (string)arguments[7];
                res = DBServerOperationsController.ChangePassword(m_dbName, login, psw);
                if (!string.IsNullOrEmpty(res))
                    throw new Exception(string.Format("Ошибка при задании пароля. {0}", res));
            }

            var resErrGroup = "";
            //Обработка групп
            var groups = (object[][]) arguments[8];
            foreach (var group in groups)
            {
                var groupName = (string) group[1];
                if ((bool) group[0])
                {
                    res = DBServerOperationsController.AddUserSubgroupIntoGroup(m_dbName, login, groupName);
                    if (!string.IsNullOrEmpty(res))
                        resErrGroup += string.Format("Ошибка добавления пользователя в {0}. {1}", groupName, res);
                }
                else
                {
                    res = DBServerOperationsController.RemoveUserSubgroupFromGroup(m_dbName, login, groupName);
                    if (!string.IsNullOrEmpty(res))
                        resErrGroup += string.Format("Ошибка удаления пользователя из {0}. {1}", groupName, res);
                }
            }

            var addAuditGroups = ((string[]) arguments[9]);
            string addAuditGroupStr = "";
            foreach (var group in addAuditGroups)
            {
                if (addAuditGroupStr != "")
                    addAuditGroupStr += ",";
                addAuditGroupStr += group;
            }
            // Unlike the add path, this call is made even when the joined string is empty.
            res = DBServerOperationsController.SetAuditGroups(m_dbName, login, addAuditGroupStr);
            if (!string.IsNullOrEmpty(res))
                resErrGroup += string.Format("Ошибка при назначении групп аудита. {0}", res);

            // The loaded mask is passed as the previous value alongside the new one.
            if (m_usingProfiles)
                DBServerOperationsController.SetUserProfileMask(m_dbName, login, (long) arguments[10], m_initMask);

            if (!string.IsNullOrEmpty(resErrGroup))
                throw new Exception(resErrGroup);

            result = null;
            return true;
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            // Compared before anything else. In edit mode without a password change, both boxes
            // are usually empty and therefore equal.
            if (tbPassword.Text != tbPassword2.Text)
            {
                ChooseBox.Show("Подтверждение пароля не соответствует паролю.", "Ошибка");
                return;
            }
            if (String.IsNullOrEmpty(tbLogin.Text.Trim()))
            {
                ChooseBox.Show("Введите имя пользователя.", "Ошибка");
                return;
            }

            // The trimmed login is written back so that the save uses the trimmed text. Leading
            // and trailing spaces are removed here, while an inner space is still rejected by the
            // check below.
            tbLogin.Text = tbLogin.Text.Trim();
            var symbols = new[]
                {
                    '<', '>', '?', '|', '#',
                    '{', '}', '[', ']',
                    '(', ')', '.', ',', '\'',
                    '/', '|', '~', ':', ';',
                    '*', '&', '^', '%', '$', '@',
                    '-', '+', '№', '"', ' '
                };
            // LastIndexOfAny returns -1 only when none of the listed characters appear anywhere in
            // the login. The backslash is not in the list, so "a\b" passes.
            if (tbLogin.Text.LastIndexOfAny(symbols) != -1)
            {
                ChooseBox.Show("Недопустимый символ в имени пользователя", "Ошибка");
                return;
            }

            if (m_new)
                CreateNewUser();
            else
                EditUser();
        }

        /// <summary>
        /// The extended-rights choice excludes the sys-admin flag and is the only state in which
        /// the audit-group list can be edited.
        /// </summary>
        private void rbAdmArm2_CheckedChanged(object sender, EventArgs e)
        {
            if (rbAdmArm2.Checked)
            {
                cbAdmSys.Checked = false;
                cbAdmSys.Enabled = false;
                lvAuditGroup.Enabled = true;
            }
            else
            {
                cbAdmSys.Enabled = true;
                lvAuditGroup.Enabled = false;
            }
        }

        private void cbPasswordChange_CheckedChanged(object sender, EventArgs e)
        {
            groupBoxPassword.Enabled = cbPasswordChange.Checked;
        }

        private void tbLogin_TextChanged(object sender, EventArgs e)
        {
            // Same rule as in Load. When re-enabled, the password group follows the change
            // checkbox again instead of being forced on.
            if (tbLogin.Text.IndexOf('\\') > 0)
                cbPasswordChange.Enabled = groupBoxPassword.Enabled = false;
            else
            {
                cbPasswordChange.Enabled = true;
                groupBoxPassword.Enabled = cbPasswordChange.Checked;
            }
        }

        private void tbPassword_TextChanged(object sender, EventArgs e)
        {
            // Both password boxes share this handler, so the confirmation box turns red whenever
            // the two texts differ, whichever box was edited.
            tbPassword2.BackColor = tbPassword.Text != tbPassword2.Text ? Color.Red : SystemColors.Window;
        }

        private void GroupFilter_TextChanged(object sender, EventArgs e)
        {
            // Clearing the filter returns early and keeps the last colour.
            if (string.IsNullOrEmpty(groupFilter.Text)) return;
            switch (tabControl1.SelectedTab.Name)
            {
                case "tabGroups":
                    // On a match the item is selected and scrolled into view, and the text colour
                    // is reset. With no match the filter text turns red.
                    var item = Utils.ListViewItemFindBySubtext(lvGroups, groupFilter.Text);
                    if (item != null)
                    {
                        groupFilter.ForeColor = SystemColors.WindowText;
                        item.Selected = true;
                        item.EnsureVisible();
                    }
                    else
                        groupFilter.ForeColor = Color.Red;
                    break;
                case "tabAuditGroups":
                    item = Utils.ListViewItemFindBySubtext(lvAuditGroup, groupFilter.Text);
                    if (item != null)
                    {
                        groupFilter.ForeColor = SystemColors.WindowText;
                        item.Selected = true;
                        item.EnsureVisible();
                    }
                    else
                        groupFilter.ForeColor = Color.Red;
                    break;
                default:
                    break;
            }
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The filter is shown only on the two group tabs, the only tabs the filter handler
            // searches.
            switch (tabControl1.SelectedTab.Name)
            {
                case "tabGroups":
                case "tabAuditGroups":
                    groupFilter.Visible = true;
                    break;
                default:
                    groupFilter.Visible = false;
                    break;
            }
        }

        private void cbFloatProfile_CheckedChanged(object sender, EventArgs e)
        {
            // Each profile checkbox disables the other while it is checked, so at most one can be
            // turned on by the user.
            cbAutoloadProfile.Enabled = !cbFloatProfile.Checked;
        }

        private void cbAutoloadProfile_CheckedChanged(object sender, EventArgs e)
        {
            cbFloatProfile.Enabled = !cbAutoloadProfile.Checked;
        }
        #endregion

        /// <summary>
        /// The help button and F1 both open the topic registered in the constructor.
        /// </summary>
        private void FormEditUser_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            HelpManager.ShowHelp(this);
        }

        private void FormEditUser_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpManager.ShowHelp(this);
        }
    }
}
