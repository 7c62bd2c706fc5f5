/*
 * Collects a user-name mask, password settings, target groups with a per-group user count, an
 * optional `_linkArm` id and a list of budget account links, then creates the users through
 * DBServerOperationsController.CreateNewUsers on a background handler. The constructor and
 * btnSelectGroups_Click fill m_UsersInGroupDictionary with group names and placeholder zero
 * counts. btCreate_Click checks the mask, rewrites the counter tag, sets every group's count from
 * neUserCount, disables the form and starts the handler. CreateNewUsersCompleted stores the report
 * and closes with OK, while CreateNewUsersFailed re-enables the form so the user can try again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Allabex.Core.DomainObjects;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.WinViews;
using Allabex.Core.WinViews.Controls;
using Allabex.Core.WinViews.Forms;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.Resources;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
    /// <summary>
    /// Представляет собой мастера создания нового пользователя.
    /// </summary>
    public class FormUserGenerateWizard : Form
    {
        /// <summary>
        /// Тег, для создания числового счётчика пользователей.
        /// </summary>
        private const string tagCounter = "counter";

        /// <summary>
        /// Объект фонового процесса для создания пользователей.
        /// </summary>
        IBackgroundHandler m_bgHandler;

        /// <summary>
        /// Название БД, для которой создаётся пользователь.
        /// </summary>
        private readonly string m_dbName;

        /// <summary>
        /// Stays null until a creation succeeds; it then holds the background result, or an empty
        /// HtmlResult if that result was null.
        /// </summary>
        private HtmlResult m_CreatedUsersReport;

        /// <summary>
        /// Meant to be read after ShowDialog returns OK, because only CreateNewUsersCompleted
        /// assigns the field.
        /// </summary>
        public HtmlResult CreateReport { get { return m_CreatedUsersReport; } }

        /// <summary>
        /// Словарь для описания создаваемых пользователей. Ключ = группа пользователей, значение - количество пользователей.
        /// </summary>
        private Dictionary<string, int> m_UsersInGroupDictionary = new Dictionary<string, int>();

        /// <summary>
        /// Конструктор.
        /// </summary>
        public FormUserGenerateWizard(string dbName, IEnumerable<string> groupsList)
        {
            this.InitializeComponent();
            this.m_dbName = dbName;
            // A null list leaves the dictionary empty, and CreateNewUsers then adds an empty-name
            // group in its place.
            if (groupsList != null)
            {
                foreach (string groupName in groupsList)
                {
                    // Counts start at zero and get their real value in btCreate_Click; a repeated
                    // group name makes Dictionary.Add throw.
                    this.m_UsersInGroupDictionary.Add(groupName, 0);
                }
            }
        }

        private void FormUserGenerateWizard_HelpButtonClicked(object sender, CancelEventArgs e)
        {
        }

        private void FormUserGenerateWizard_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
        }

        /// <summary>
        /// Активация возможности выбора списка групп в интерфейсе.
        /// </summary>
        private void rbSelectUserGroups_CheckedChanged(object sender, EventArgs e)
        {
            if (sender == null) { return; }
            RadioButton rb = sender as RadioButton;
            if (rb == null) { return; }
            // The child's name is built from the button's Tag, e.g. Tag "Groups" gives
            // "gbSelectUserGroups"; a null Tag gives "gbSelectUser".
            string gbName = string.Format("gbSelectUser{0}", rb.Tag ?? "");
            // Only a direct child of gbSelectUserGroups with that name is toggled; any other name
            // is ignored.
            if (this.gbSelectUserGroups.Controls.ContainsKey(gbName))
            {
                Control control = this.gbSelectUserGroups.Controls[gbName];
                control.Enabled = rb.Checked;
            }
        }

        /// <summary>
        /// Выбор доступных групп пользователей.
        /// </summary>
        private void btnSelectGroups_Click(object sender, EventArgs e)
        {
            // The current group names are passed in so the dialog can show the existing selection.
            FormUserGroups form = new FormUserGroups(this.m_dbName, null, this.m_UsersInGroupDictionary.Keys.ToList());
            // Cancelling keeps the previous selection and its counts unchanged.
            if (form.ShowDialog() == DialogResult.Cancel) { form.Dispose(); return; }
            // The rows are read before Dispose so the selection is still available.
            Hashtable[] selectedGroupRows = form.SelectedRows;
            form.Dispose();
            // The whole selection is replaced and counts reset to zero; a repeated "Имя" value in
            // the rows would make Add throw.
            this.m_UsersInGroupDictionary.Clear();
            foreach (Hashtable row in selectedGroupRows)
            {
                this.m_UsersInGroupDictionary.Add(row["Имя"].ToString(), 0);
            }
            // The label shows how many groups were picked, including zero.
            this.lblSelectedGroups.Text = string.Format("Отобрано {0} групп(ы)", this.m_UsersInGroupDictionary.Count);
        }

        /// <summary>
        /// Stays 0 until btnArmSelect_Click runs; a cancelled selection sets it to -1.
        /// </summary>
        private int _linkArm;
        /// <summary>
        /// Stays null until the budget dialog has been opened, and is passed as-is to the
        /// controller.
        /// </summary>
        private List<int> _linkAccounts;

        /// <summary>
        /// Создание всех пользователей с заданными параметрами и закрытие формы.
        /// </summary>
        private void btCreate_Click(object sender, EventArgs e)
        {
            if (tbUserNameMask.Text == "")
            {
                ChooseBox.Show("Маска имён создаваемых пользователей пуста.", "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);
                // DialogResult.None keeps the dialog open after the error message.
                this.DialogResult = DialogResult.None;
                return;
            }

            char[] forbiddenCharacters = new char[] { '<', '>', '?', '|', '#', '[', ']', '(', ')', '.', ',', '\'', '/', '|', '~', ':', ';', '*', '&', '^', '%', '$', '@', '-', '+', '№', '\"', ' ' };
            // The brace characters are not in the list, so the {counter} tag gets through to the
            // checks below.
            if (tbUserNameMask.Text.LastIndexOfAny(forbiddenCharacters) != -1)
            {
                ChooseBox.Show("Недопустимый символ в маске имени пользователя", "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);
                return;
            }

            // A mask without a tag is allowed only when exactly one user will be made, that is a
            // count of 1 and at most one group.
            if (!tbUserNameMask.Text.Contains("{"))
            {
                if ((int)this.neUserCount.Value > 1 || this.m_UsersInGroupDictionary.Keys.Count > 1)
                {
                    ChooseBox.Show(string.Format("Будет создано несколько пользователей,{0} а в маске имён обнаружена только статичное имя.{0}{0}Необходимо добавить в конец маски счётчик {{{1}}}.", Environment.NewLine, tagCounter), "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);
                    return;
                }
            }

            string mask = tbUserNameMask.Text;
            // ToLower finds "{Counter" as well, but the Replace below is case-sensitive, so
            // "{Counter}" keeps its braces and fails the brace check further down.
            int counterIndex = mask.ToLower().IndexOf("{" + tagCounter) + 1;
            // The tag word is looked up together with its "{", so a valid tag is found at index 1
            // or more; an index of 0 means the mask has no "{counter".
            if (counterIndex > 0)
            {
                // For "user{counter}" (length 13), IndexOf gives 4, so counterIndex is 5 and 5 + 7
                // + 1 = 13, which passes; "user{counter}x" (length 14) is rejected.
                if (tbUserNameMask.Text.Length > counterIndex + tagCounter.Length + 1)
                {
                    ChooseBox.Show(string.Format("Счётчик {{{0}}} может находиться только в конце маски имён.", tagCounter), "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);
                    return;
                }
                // The tag becomes "•counter•", so the mask passed to the controller has no braces
                // and the check below catches only unknown tags.
                mask = mask.Replace(string.Format("{{{0}}}", tagCounter), string.Format("•{0}•", tagCounter));
            }

            if (mask.Contains("{") || mask.Contains("}"))
            {
                ChooseBox.Show(string.Format("Обнаружены не определённые теги в фигурных скобках.{0}Обрабатываются только: {{{1}}}.", Environment.NewLine, tagCounter), "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);
                return;
            }

            // The rewritten mask is the only argument and reaches CreateNewUsers as arguments[0].
            m_bgHandler = MTManager.GetBGHandler(BGHandlerTypes.View, this, 108, new BackgroundHelper(this.CreateNewUsers, mask),
                    this.CreateNewUsersCompleted, this.CreateNewUsersFailed);
            // Every selected group is rebuilt with neUserCount users, even if the handler below
            // turns out to be null.
            var usersInGroupDic = new Dictionary<string, int>();
            foreach (string groupName in this.m_UsersInGroupDictionary.Keys.ToList())
            {
                usersInGroupDic.Add(groupName, (int)this.neUserCount.Value);
            }
            this.m_UsersInGroupDictionary = usersInGroupDic;
            // With no handler the form stays enabled and nothing is created.
            if (this.m_bgHandler == null) { return; }
            // Controls stay disabled until the completed or failed callback re-enables them.
            Utils.SetChildsEnabled(this, false, null);
            this.m_bgHandler.ExecuteOperation("Пожалуйста подождите, идет создание пользователей...");
        }

        /// <summary>
        /// Создание новых пользователей.
        /// </summary>
        private bool CreateNewUsers(IBackgroundHandler bghandler, out object result, object[] arguments)
        {
            string mask = arguments[0].ToString();
            // With no groups, one empty-name entry carries the whole count; it stays in the shared
            // dictionary, so a retry keeps it.
            if (this.m_UsersInGroupDictionary.Count == 0)
            {
                this.m_UsersInGroupDictionary.Add(string.Empty, (int)this.neUserCount.Value);
            }
            // Password length, the digit and case flags and the user count are read straight from
            // the form's controls.
            result = DBServerOperationsController.CreateNewUsers(this.m_dbName, this.m_UsersInGroupDictionary, _linkAccounts, _linkArm, mask,
                (int)this.nePasswordLength.Value, this.uchbPasswordNumered.Checked, this.uchbPasswordUpper.Checked);
            return true;
        }

        /// <summary>
        /// Завершение создания пользователей.
        /// </summary>
        private void CreateNewUsersCompleted(object sender, CompleteState completestate)
        {
            // The handler's Result is cast to HtmlResult; a null result gives an empty report, so
            // CreateReport is never null after success.
            m_CreatedUsersReport = m_bgHandler.Result != null ? (HtmlResult)m_bgHandler.Result : new HtmlResult();
            // OK tells the caller that CreateReport is filled.
            this.DialogResult = DialogResult.OK;
            Utils.SetChildsEnabled(this, true, null);
            this.Close();
        }

        /// <summary>
        /// Отображение сообщения об ошибке при создании пользователя.
        /// </summary>
        private void CreateNewUsersFailed(object sender, System.Exception exception)
        {
            // The form stays open with its controls enabled, and the validated settings are kept
            // for a retry.
            Utils.SetChildsEnabled(this, true, null);
            Loggers.Main.Error("Ошибка создания нового пользователя. ", exception);
            ChooseBox.Show(string.Format("Ошибка создания нового пользователя.{0}{1}", Environment.NewLine, exception.Message), "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);
        }

        /// <summary>
        /// Обработка закрытие формы.
        /// </summary>
        private void FormUserGenerateWizard_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// Включение кнопки "Создать".
        /// </summary>
        private void tbUserNameMask_TextChanged(object sender, EventArgs e)
        {
            // The cast works only because this handler is attached just to tbUserNameMask.
            this.btCreate.Enabled = !string.IsNullOrEmpty(((UltraTextEditor)sender).Text);
        }

        private void btnArmSelect_Click(object sender, EventArgs e)
        {
            // The list is loaded from the database each time the button is clicked.
            DataTable arms = DBServerOperationsController.GetArmList(m_dbName);
            var aaa = new FormArmSelector(arms);
            // An existing link is preselected only when its id is positive.
            if (_linkArm > 0)
                aaa.SelectArm(_linkArm);

            if (aaa.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var arm = aaa.GetSelectedArm();
                _linkArm = arm.Key;
                // A selected key of zero or less is shown as not selected.
                lblArmName.Text = _linkArm > 0 ? arm.Value : "Не отобрано";
            }
            else
            {
                // Unlike the groups dialog, cancelling here drops any earlier link.
                _linkArm = -1;
                lblArmName.Text = @"Не отобрано";
            }
        }

        private void btnBudgetSelect_Click(object sender, EventArgs e)
        {
            var form = new FormBAccounts(m_dbName, _linkAccounts);
            // The dialog result is ignored, so its selected rows are taken however it was closed.
            form.ShowDialog();

            // A new list replaces the previous links instead of adding to them.
            _linkAccounts = new List<int>();
            foreach (var htableAccount in form.SelectedRows)
            {
                // The "LINK" value has to be a boxed int for this unboxing cast to work.
                _linkAccounts.Add((int)htableAccount["LINK"]);
            }
            lblBAccounts.Text = _linkAccounts.Count > 0 ? string.Format("Отобрано {0} счетов бюджета", _linkAccounts.Count) : "Не отобрано";
        }

        #region Designer

        private IContainer components = null;
        private KSPanel ksPanelMain;
        private UltraTextEditor tbUserNameMask;
        private UltraLabel ultraLabel1;
        private UltraButton btCancel;
        private UltraButton btCreate;
        private UltraGroupBox gbSelectUserGroups;
        private UltraGroupBox ugbPasswordSettings;
        private UltraLabel ultraLabel4;
        private UltraNumericEditor nePasswordLength;
        private UltraCheckEditor uchbPasswordNumered;
        private UltraCheckEditor uchbPasswordUpper;
        private UltraButton btnSelectGroups;
        private UltraNumericEditor neUserCount;
        private UltraLabel lblSelectedGroups;
        private UltraLabel ultraLabel2;
        private UltraLabel ultraLabel3;
        private UltraGroupBox ultraGroupBox1;
        private System.Windows.Forms.Label lblArmName;
        private System.Windows.Forms.Button btnBudgetSelect;
        private System.Windows.Forms.Button btnArmSelect;
        private System.Windows.Forms.Label lblBAccounts;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Set-up rules relied on elsewhere: btCreate starts disabled, password length runs from 6
        /// to 100 with a default of 10, user count runs from 1 to 999 with a default of 1, and
        /// btCancel is the CancelButton with DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormUserGenerateWizard));
            this.btCancel = new UltraButton();
            this.ksPanelMain = new KSPanel();
            this.ultraGroupBox1 = new UltraGroupBox();
            this.lblBAccounts = new System.Windows.Forms.Label();
            this.lblArmName = new System.Windows.Forms.Label();
            this.btnArmSelect = new System.Windows.Forms.Button();
            this.btnBudgetSelect = new System.Windows.Forms.Button();
            this.gbSelectUserGroups = new UltraGroupBox();
            this.btnSelectGroups = new UltraButton();
            this.neUserCount = new UltraNumericEditor();
            this.lblSelectedGroups = new UltraLabel();
            this.ultraLabel2 = new UltraLabel();
            this.btCreate = new UltraButton();
            this.ugbPasswordSettings = new UltraGroupBox();
            this.uchbPasswordUpper = new UltraCheckEditor();
            this.uchbPasswordNumered = new UltraCheckEditor();
            this.ultraLabel4 = new UltraLabel();
            this.nePasswordLength = new UltraNumericEditor();
            this.tbUserNameMask = new UltraTextEditor();
            this.ultraLabel3 = new UltraLabel();
            this.ultraLabel1 = new UltraLabel();
            this.ksPanelMain.SuspendLayout();
            ((ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((ISupportInitialize)(this.gbSelectUserGroups)).BeginInit();
            this.gbSelectUserGroups.SuspendLayout();
            ((ISupportInitialize)(this.neUserCount)).BeginInit();
            ((ISupportInitialize)(this.ugbPasswordSettings)).BeginInit();
            this.ugbPasswordSettings.SuspendLayout();
            ((ISupportInitialize)(this.uchbPasswordUpper)).BeginInit();
            ((ISupportInitialize)(this.uchbPasswordNumered)).BeginInit();
            ((ISupportInitialize)(this.nePasswordLength)).BeginInit();
            ((ISupportInitialize)(this.tbUserNameMask)).BeginInit();
            this.SuspendLayout();
            // 
            // btCancel
            // 
            this.btCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btCancel.DialogResult = DialogResult.Cancel;
            this.btCancel.Location = new Point(336, 319);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new Size(75, 23);
            this.btCancel.TabIndex = 3;
            this.btCancel.Text = "Отмена";
            // 
            // ksPanelMain
            // 
            this.ksPanelMain.AutoScroll = false;
            this.ksPanelMain.Controls.Add(this.ultraGroupBox1);
            this.ksPanelMain.Controls.Add(this.gbSelectUserGroups);
            this.ksPanelMain.Controls.Add(this.btCancel);
            this.ksPanelMain.Controls.Add(this.btCreate);
            this.ksPanelMain.Controls.Add(this.ugbPasswordSettings);
            this.ksPanelMain.Controls.Add(this.tbUserNameMask);
            this.ksPanelMain.Controls.Add(this.ultraLabel3);
            this.ksPanelMain.Controls.Add(this.ultraLabel1);
            this.ksPanelMain.Dock = DockStyle.Fill;
            this.ksPanelMain.Location = new Point(0, 0);
            this.ksPanelMain.Name = "ksPanelMain";
            this.ksPanelMain.Size = new Size(423, 354);
            this.ksPanelMain.TabIndex = 0;
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ultraGroupBox1.Controls.Add(this.lblBAccounts);
            this.ultraGroupBox1.Controls.Add(this.lblArmName);
            this.ultraGroupBox1.Controls.Add(this.btnArmSelect);
            this.ultraGroupBox1.Controls.Add(this.btnBudgetSelect);
            this.ultraGroupBox1.Location = new Point(12, 231);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new Size(399, 77);
            this.ultraGroupBox1.TabIndex = 19;
            this.ultraGroupBox1.Text = "Настройки пользователей:";
            // 
            // lblBAccounts
            // 
            this.lblBAccounts.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblBAccounts.Location = new Point(120, 53);
            this.lblBAccounts.Name = "lblBAccounts";
            this.lblBAccounts.Size = new Size(273, 18);
            this.lblBAccounts.TabIndex = 2;
            this.lblBAccounts.Text = "Не отобрано";
            // 
            // lblArmName
            // 
            this.lblArmName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblArmName.Location = new Point(120, 24);
            this.lblArmName.Name = "lblArmName";
            this.lblArmName.Size = new Size(273, 18);
            this.lblArmName.TabIndex = 2;
            this.lblArmName.Text = "Не отобрано";
            // 
            // btnArmSelect
            // 
            this.btnArmSelect.Location = new Point(6, 19);
            this.btnArmSelect.Name = "btnArmSelect";
            this.btnArmSelect.Size = new Size(108, 23);
            this.btnArmSelect.TabIndex = 1;
            this.btnArmSelect.Text = "Привязать АРМ";
            this.btnArmSelect.UseVisualStyleBackColor = true;
            this.btnArmSelect.Click += new EventHandler(this.btnArmSelect_Click);
            // 
            // btnBudgetSelect
            // 
            this.btnBudgetSelect.Location = new Point(6, 48);
            this.btnBudgetSelect.Name = "btnBudgetSelect";
            this.btnBudgetSelect.Size = new Size(108, 23);
            this.btnBudgetSelect.TabIndex = 1;
            this.btnBudgetSelect.Text = "Счета бюджетов";
            this.btnBudgetSelect.UseVisualStyleBackColor = true;
            this.btnBudgetSelect.Click += new EventHandler(this.btnBudgetSelect_Click);
            // 
            // gbSelectUserGroups
            // 
            this.gbSelectUserGroups.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.gbSelectUserGroups.Controls.Add(this.btnSelectGroups);
            this.gbSelectUserGroups.Controls.Add(this.neUserCount);
            this.gbSelectUserGroups.Controls.Add(this.lblSelectedGroups);
            this.gbSelectUserGroups.Controls.Add(this.ultraLabel2);
            this.gbSelectUserGroups.Location = new Point(12, 149);
            this.gbSelectUserGroups.Name = "gbSelectUserGroups";
            this.gbSelectUserGroups.Size = new Size(399, 76);
            this.gbSelectUserGroups.TabIndex = 1;
            this.gbSelectUserGroups.Text = "Список групп для новых пользователей:";
            // 
            // btnSelectGroups
            // 
            this.btnSelectGroups.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnSelectGroups.Location = new Point(288, 19);
            this.btnSelectGroups.Name = "btnSelectGroups";
            this.btnSelectGroups.Size = new Size(105, 23);
            this.btnSelectGroups.TabIndex = 0;
            this.btnSelectGroups.Text = "Указать группы";
            this.btnSelectGroups.Click += new EventHandler(this.btnSelectGroups_Click);
            // 
            // neUserCount
            // 
            this.neUserCount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.neUserCount.Location = new Point(288, 45);
            this.neUserCount.MaskInput = "nnn";
            this.neUserCount.MaxValue = 999;
            this.neUserCount.MinValue = 1;
            this.neUserCount.Name = "neUserCount";
            this.neUserCount.PromptChar = ' ';
            this.neUserCount.Size = new Size(105, 21);
            this.neUserCount.SpinButtonDisplayStyle = ButtonDisplayStyle.Always;
            this.neUserCount.TabIndex = 1;
            this.neUserCount.Value = 1;
            // 
            // lblSelectedGroups
            // 
            appearance1.BackColor = Color.Transparent;
            this.lblSelectedGroups.Appearance = appearance1;
            this.lblSelectedGroups.AutoSize = true;
            this.lblSelectedGroups.Location = new Point(6, 24);
            this.lblSelectedGroups.Name = "lblSelectedGroups";
            this.lblSelectedGroups.Size = new Size(241, 14);
            this.lblSelectedGroups.TabIndex = 18;
            this.lblSelectedGroups.Text = "Необходимо указать группы пользователей:";
            // 
            // ultraLabel2
            // 
            appearance2.BackColor = Color.Transparent;
            this.ultraLabel2.Appearance = appearance2;
            this.ultraLabel2.AutoSize = true;
            this.ultraLabel2.Location = new Point(6, 49);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new Size(242, 14);
            this.ultraLabel2.TabIndex = 18;
            this.ultraLabel2.Text = "Количество пользователей в каждой группе:";
            // 
            // btCreate
            // 
            this.btCreate.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btCreate.Enabled = false;
            this.btCreate.Location = new Point(255, 319);
            this.btCreate.Name = "btCreate";
            this.btCreate.Size = new Size(75, 23);
            this.btCreate.TabIndex = 2;
            this.btCreate.Text = "Создать";
            this.btCreate.Click += new EventHandler(this.btCreate_Click);
            // 
            // ugbPasswordSettings
            // 
            this.ugbPasswordSettings.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ugbPasswordSettings.Controls.Add(this.uchbPasswordUpper);
            this.ugbPasswordSettings.Controls.Add(this.uchbPasswordNumered);
            this.ugbPasswordSettings.Controls.Add(this.ultraLabel4);
            this.ugbPasswordSettings.Controls.Add(this.nePasswordLength);
            this.ugbPasswordSettings.Location = new Point(12, 70);
            this.ugbPasswordSettings.Name = "ugbPasswordSettings";
            this.ugbPasswordSettings.Size = new Size(399, 73);
            this.ugbPasswordSettings.TabIndex = 3;
            this.ugbPasswordSettings.Text = "Параметры генерации паролей:";
            // 
            // uchbPasswordUpper
            // 
            this.uchbPasswordUpper.Location = new Point(198, 45);
            this.uchbPasswordUpper.Name = "uchbPasswordUpper";
            this.uchbPasswordUpper.Size = new Size(195, 20);
            this.uchbPasswordUpper.TabIndex = 19;
            this.uchbPasswordUpper.Text = "Переменный регистр символов";
            // 
            // uchbPasswordNumered
            // 
            this.uchbPasswordNumered.Checked = true;
            this.uchbPasswordNumered.CheckState = CheckState.Checked;
            this.uchbPasswordNumered.Location = new Point(198, 20);
            this.uchbPasswordNumered.Name = "uchbPasswordNumered";
            this.uchbPasswordNumered.Size = new Size(195, 20);
            this.uchbPasswordNumered.TabIndex = 19;
            this.uchbPasswordNumered.Text = "С использованием чисел";
            // 
            // ultraLabel4
            // 
            appearance3.BackColor = Color.Transparent;
            this.ultraLabel4.Appearance = appearance3;
            this.ultraLabel4.AutoSize = true;
            this.ultraLabel4.Location = new Point(4, 23);
            this.ultraLabel4.Name = "ultraLabel4";
            this.ultraLabel4.Size = new Size(82, 14);
            this.ultraLabel4.TabIndex = 18;
            this.ultraLabel4.Text = "Длина пароля:";
            // 
            // nePasswordLength
            // 
            this.nePasswordLength.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.nePasswordLength.Location = new Point(92, 19);
            this.nePasswordLength.MaskInput = "nnn";
            this.nePasswordLength.MaxValue = 100;
            this.nePasswordLength.MinValue = 6;
            this.nePasswordLength.Name = "nePasswordLength";
            this.nePasswordLength.PromptChar = ' ';
            this.nePasswordLength.Size = new Size(61, 21);
            this.nePasswordLength.SpinButtonDisplayStyle = ButtonDisplayStyle.Always;
            this.nePasswordLength.TabIndex = 1;
            this.nePasswordLength.Value = 10;
            // 
            // tbUserNameMask
            // 
            this.tbUserNameMask.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbUserNameMask.Location = new Point(165, 8);
            this.tbUserNameMask.Name = "tbUserNameMask";
            this.tbUserNameMask.Size = new Size(246, 21);
            this.tbUserNameMask.TabIndex = 0;
            this.tbUserNameMask.TextChanged += new EventHandler(this.tbUserNameMask_TextChanged);
            // 
            // ultraLabel3
            // 
            appearance4.BackColor = Color.Transparent;
            this.ultraLabel3.Appearance = appearance4;
            this.ultraLabel3.Location = new Point(12, 35);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new Size(399, 29);
            this.ultraLabel3.TabIndex = 18;
            this.ultraLabel3.Text = "* В конце маски имени пользователя можно использовать тег {counter} (так же в фигурных скобках) для добавления счётчика";
            // 
            // ultraLabel1
            // 
            appearance5.BackColor = Color.Transparent;
            this.ultraLabel1.Appearance = appearance5;
            this.ultraLabel1.AutoSize = true;
            this.ultraLabel1.Location = new Point(12, 12);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new Size(153, 14);
            this.ultraLabel1.TabIndex = 18;
            this.ultraLabel1.Text = "Маска имени пользователя:";
            // 
            // FormUserGenerateWizard
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ClientSize = new Size(423, 354);
            this.Controls.Add(this.ksPanelMain);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormUserGenerateWizard";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Мастер создания пользователей";
            this.HelpButtonClicked += new CancelEventHandler(this.FormUserGenerateWizard_HelpButtonClicked);
            this.FormClosing += new FormClosingEventHandler(this.FormUserGenerateWizard_FormClosing);
            this.HelpRequested += new HelpEventHandler(this.FormUserGenerateWizard_HelpRequested);
            this.ksPanelMain.ResumeLayout(false);
            this.ksPanelMain.PerformLayout();
            ((ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            ((ISupportInitialize)(this.gbSelectUserGroups)).EndInit();
            this.gbSelectUserGroups.ResumeLayout(false);
            this.gbSelectUserGroups.PerformLayout();
            ((ISupportInitialize)(this.neUserCount)).EndInit();
            ((ISupportInitialize)(this.ugbPasswordSettings)).EndInit();
            this.ugbPasswordSettings.ResumeLayout(false);
            this.ugbPasswordSettings.PerformLayout();
            ((ISupportInitialize)(this.uchbPasswordUpper)).EndInit();
            ((ISupportInitialize)(this.uchbPasswordNumered)).EndInit();
            ((ISupportInitialize)(this.nePasswordLength)).EndInit();
            ((ISupportInitialize)(this.tbUserNameMask)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
