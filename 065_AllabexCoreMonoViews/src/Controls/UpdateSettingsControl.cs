/*
 * Shows a settings panel that loads an AppUpdate object's update settings into editors and enables
 * or hides editors as the user changes options. The constructor that takes an AppUpdate creates
 * the child controls and wires the checkbox and button handlers. InitUpdateSettings must then be
 * called to fill the mode combo, attach its TextChanged handler and copy the current settings in.
 * The mode combo's selected index is the shared key between loading and the TextChanged handler.
 * Both use the four index constants to decide whether the time editor and the notify checkbox are
 * shown or locked.
 */
using System;
using System.Collections.Generic;
using Allabex.ApplicationUpdate.Mono;
using Allabex.ApplicationUpdate.Mono.Components.AppUpdate;
using Allabex.ApplicationUpdate.Mono.Scheduler;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using MonoGtkEditors = Allabex.Core.MonoControls.MonoGtkEditors;

namespace Allabex.Core.MonoViews.Controls
{
    public class UpdateSettingsControl : MonoUserControl
    {
        /// <summary>
        /// The order of these entries must match the UPD_MODE_* constants, because SelectedIndex is
        /// compared against them directly; reordering the list silently changes which mode each
        /// index means.
        /// </summary>
        private readonly List<string> m_updModes = new List<string> {"Перед запуском программы", "После запуска программы", "Ежедневно", "С периодом"};

        /// <summary>
        /// Positions in m_updModes. Indices 0 and 1 have no time of day, while 2 and 3 show the
        /// time editor.
        /// </summary>
        private const int UPD_MODE_ONSTART = 0;
        private const int UPD_MODE_AFTERSTART = 1;
        private const int UPD_MODE_DAILY = 2;
        private const int UPD_MODE_PERIOD = 3;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Stays null when the parameterless constructor is used. Every path that reads it either
        /// checks for null or runs only after InitUpdateSettings has passed its own null check.
        /// </summary>
        private readonly AppUpdate m_appUpdate = null;
        #region Auto-generated method
        private MonoButton btnUpdManager;
        private MonoLabel lbVersion;
        private MonoPanel ugbUpdating;
        private MonoPanel ultraGroupBox2;
        private MonoLabel udteUpdTimeLabel;
        private MonoLabel label2;
        private MonoLabel label3;
        private MonoPanel panelCredentials;
        internal MonoGtkEditors.MonoCheckEditor uceAutoUpdateWithInfo;
        internal MonoButton btnUpdate;
        internal MonoGtkEditors.MonoCheckEditor uceAutoUpdate;
        internal MonoGtkEditors.MonoComboEditor ucUpdMode;
        internal MonoGtkEditors.MonoTextEditor udteUpdTime;
        internal MonoGtkEditors.MonoCheckEditor chbUseCredentials;
        internal MonoGtkEditors.MonoTextEditor txtCredentialsUserPassword;
        internal MonoGtkEditors.MonoTextEditor txtCredentialsUserName;
        internal UpdateSourceControl updateSource;
        internal MonoPanel updatePanel;
        #endregion

        #region Constructors
        /// <summary>
        /// m_appUpdate is assigned before InitializeComponent because that method passes it to the
        /// UpdateSourceControl it creates. The handlers and the version label are set only after
        /// InitializeComponent, since it creates those fields.
        /// </summary>
        public UpdateSettingsControl(AppUpdate appUpdate)
        {
            this.m_appUpdate = appUpdate;
            this.InitializeComponent();
            lbVersion.Text = "Версия: " + ApplicationContext.Current.ApplicationVersion;
            uceAutoUpdate.CheckedChanged += uceAutoUpdate_CheckedChanged;
            chbUseCredentials.CheckedChanged += UseLoginAdmin_CheckedChanged;
            btnUpdManager.Click += ubUpdManager_Click;
        }

        /// <summary>
        /// No event handlers are attached here, so the checkboxes and the archive button do
        /// nothing. The child source control also receives a null AppUpdate.
        /// </summary>
        public UpdateSettingsControl()
        {
            this.m_appUpdate = null;
            this.InitializeComponent();
        }
        #endregion

        #region Events
        private void UseLoginAdmin_CheckedChanged(object sender, EventArgs e)
        {
            this.CheckedCredentials( ((MonoGtkEditors.MonoCheckEditor)sender).Checked);
        }

        /// <summary>
        /// Both credential text boxes are enabled or disabled together, following the checkbox
        /// state.
        /// </summary>
        private void CheckedCredentials(bool check)
        {
            if (check)
            {
                this.txtCredentialsUserName.Enabled = true;
                this.txtCredentialsUserPassword.Enabled = true;
            }
            else
            {
                this.txtCredentialsUserName.Enabled = false;
                this.txtCredentialsUserPassword.Enabled = false;
            }
        }
        /// <summary>
        /// DataSource is set before any SelectedIndex assignment below, so the indices refer to the
        /// four mode entries. TextChanged is attached before the switch assigns an index.
        /// </summary>
        public void InitUpdateSettings()
        {
            if (m_appUpdate == null)
                return;
            ucUpdMode.DataSource = this.m_updModes;
            ucUpdMode.TextChanged += this.ucUpdMode_TextChanged;
                
            uceAutoUpdateWithInfo.Checked = m_appUpdate.ShowSelectVersionDialog;
            chbUseCredentials.Checked = m_appUpdate.Credentials.Enabled;
            CheckedCredentials(m_appUpdate.Credentials.Enabled);
            txtCredentialsUserName.Text = m_appUpdate.Credentials.UserName;
            txtCredentialsUserPassword.Text = m_appUpdate.Credentials.UserPassword;

            // The time editor and its label are visible only for the Interval mode.
            if (m_appUpdate.Mode == UpdateMode2.Interval)
            {
                this.udteUpdTime.Enabled = true;
                this.udteUpdTime.Visible = true;
                this.udteUpdTimeLabel.Visible = true;                    
            }
            else
            {
                this.udteUpdTime.Enabled = false;
                this.udteUpdTime.Visible = false;
                this.udteUpdTimeLabel.Visible = false;
            }

            // Maps the stored mode to the UI. OnStartAdvanced selects index 0 with auto-update
            // unchecked. AfterStart with updates enabled also selects index 0, and with updates
            // disabled it sets no index and disables btnUpdate. AfterStartAdvanced selects index
            // 1. Any other mode leaves the controls as they are.
            switch (m_appUpdate.Mode)
            {
                case UpdateMode2.OnStartAdvanced:
                    uceAutoUpdate.Checked = false;
                    ugbUpdating.Enabled = false;
                    ucUpdMode.SelectedIndex = UPD_MODE_ONSTART;
                    break;
                case UpdateMode2.AfterStart:
                    if (m_appUpdate.Enabled)
                    {
                        uceAutoUpdate.Checked = true;
                        ugbUpdating.Enabled = true;
                        ucUpdMode.SelectedIndex = UPD_MODE_ONSTART;
                    }
                    else
                    {
                        uceAutoUpdate.Checked = false;
                        ugbUpdating.Enabled = false;
                        btnUpdate.Enabled = false;
                    }
                    break;
                case UpdateMode2.AfterStartAdvanced:
                    uceAutoUpdate.Checked = true;
                    ugbUpdating.Enabled = true;
                    ucUpdMode.SelectedIndex = UPD_MODE_AFTERSTART;
                    break;
                case UpdateMode2.Interval:
                    uceAutoUpdate.Checked = true;
                    ugbUpdating.Enabled = true;
                    // A DailySchedule selects index 2 and an IntervalSchedule selects index 3. Any
                    // other schedule type leaves the index unchanged.
                    if (m_appUpdate.Schedule is DailySchedule)
                        this.ucUpdMode.SelectedIndex = UPD_MODE_DAILY;
                    else if (m_appUpdate.Schedule is IntervalSchedule)
                        ucUpdMode.SelectedIndex = UPD_MODE_PERIOD;
                    // Requires Schedule to be non-null with at least one task. Only the first
                    // task's time is shown.
                    udteUpdTime.Text = m_appUpdate.Schedule.Tasks[0].Time.ToString();
                    break;
            }
            // The child control was built with the same AppUpdate in InitializeComponent and loads
            // its own part of the settings here.
            updateSource.InitUpdateSettings();
        }

        /// <summary>
        /// The whole mode group follows the auto-update checkbox. Unchecking it disables the combo,
        /// the time editor and the notify checkbox together.
        /// </summary>
        private void uceAutoUpdate_CheckedChanged(object sender, EventArgs e)
        {
            ugbUpdating.Enabled = uceAutoUpdate.Checked;
        }
        /// <summary>
        /// Does nothing when the control was built without an AppUpdate.
        /// </summary>
        private void ubUpdManager_Click(object sender, EventArgs e)
        {
            if (this.m_appUpdate == null)
                return;
            m_appUpdate.OpenArchiveManager();
        }

        /// <summary>
        /// Attached only after the null check in InitUpdateSettings, so m_appUpdate is non-null
        /// here. Example: index 2 (daily) shows the time editor and forces the notify checkbox
        /// checked and disabled. Index -1 (no selection) also falls into the else branch and shows
        /// the time editor.
        /// </summary>
        private void ucUpdMode_TextChanged(object sender, EventArgs e)
        {
            if (ucUpdMode.SelectedIndex == UPD_MODE_ONSTART 
                || ucUpdMode.SelectedIndex == UPD_MODE_AFTERSTART)
            {
                this.udteUpdTime.Enabled = false;
                this.udteUpdTime.Visible = false;
                this.udteUpdTimeLabel.Visible = false;
            }
            else
            {
                this.udteUpdTime.Enabled = true;
                this.udteUpdTime.Visible = true;
                this.udteUpdTimeLabel.Visible = true;
            }
            // When updates are enabled, indices 0 and 1 let the user choose notification, starting
            // from ShowSelectVersionDialog. Indices 2 and 3 always notify.
            if (m_appUpdate != null && m_appUpdate.Enabled)
            {
                if (ucUpdMode.SelectedIndex == UPD_MODE_ONSTART 
                    || ucUpdMode.SelectedIndex == UPD_MODE_AFTERSTART)
                {
                    uceAutoUpdateWithInfo.Enabled = true;
                    uceAutoUpdateWithInfo.Checked = m_appUpdate.ShowSelectVersionDialog;
                }
                else
                {
                    uceAutoUpdateWithInfo.Enabled = false;
                    uceAutoUpdateWithInfo.Checked = true;
                }
            }
            else
            {
                // With updates disabled, choosing index 0 unchecks auto-update and clears the
                // selection.
                if (ucUpdMode.SelectedIndex == UPD_MODE_ONSTART)
                {
                    uceAutoUpdate.Checked = false;
                    // The handler is detached while the index is set to -1, so it does not run
                    // again for that change. The time editor therefore stays hidden, as set above.
                    ucUpdMode.TextChanged -= ucUpdMode_TextChanged;
                    ucUpdMode.SelectedIndex = -1;
                    ucUpdMode.TextChanged += ucUpdMode_TextChanged;
                }
                else if (ucUpdMode.SelectedIndex == UPD_MODE_AFTERSTART)
                {
                    uceAutoUpdateWithInfo.Enabled = true;
                    uceAutoUpdateWithInfo.Checked = m_appUpdate.ShowSelectVersionDialog;
                }
                else
                {
                    uceAutoUpdateWithInfo.Checked = true;
                    uceAutoUpdateWithInfo.Enabled = false;
                }
            }
        }
        #endregion

        #region Component base methods
        /// <summary>
        /// Releases the designer container only on explicit disposal, then lets the base class
        /// dispose itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.updatePanel = new MonoPanel();
            this.updateSource = new UpdateSourceControl(m_appUpdate);
            this.panelCredentials = new MonoPanel();
            this.txtCredentialsUserPassword = new MonoGtkEditors.MonoTextEditor();
            this.txtCredentialsUserName = new MonoGtkEditors.MonoTextEditor();
            this.label3 = new MonoLabel();
            this.chbUseCredentials = new MonoGtkEditors.MonoCheckEditor();
            this.label2 = new MonoLabel();
            this.btnUpdate = new MonoButton();
            this.btnUpdManager = new MonoButton();
            this.lbVersion = new MonoLabel();
            this.ugbUpdating = new MonoPanel();
            this.ultraGroupBox2 = new MonoPanel();
            this.udteUpdTime = new MonoGtkEditors.MonoTextEditor();
            this.ucUpdMode = new MonoGtkEditors.MonoComboEditor();
            this.uceAutoUpdateWithInfo = new MonoGtkEditors.MonoCheckEditor();
            this.udteUpdTimeLabel = new MonoLabel();
            this.uceAutoUpdate = new MonoGtkEditors.MonoCheckEditor();
            this.updatePanel.SuspendLayout();
            panelCredentials.SuspendLayout();
            ugbUpdating.SuspendLayout();
            ultraGroupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // updatePanel
            // 
            this.updatePanel.Controls.Add(this.updateSource);
            this.updatePanel.Controls.Add(panelCredentials);
            this.updatePanel.Controls.Add(this.btnUpdate);
            this.updatePanel.Controls.Add(this.btnUpdManager);
            this.updatePanel.Controls.Add(this.lbVersion);
            this.updatePanel.Controls.Add(this.ugbUpdating);
            this.updatePanel.Controls.Add(this.uceAutoUpdate);
            this.updatePanel.Dock = MonoDockStyle.Fill;
            this.updatePanel.Location = new System.Drawing.Point(0, 0);
            this.updatePanel.Name = "updatePanel";
            this.updatePanel.Size = new System.Drawing.Size(354, 317);
            this.updatePanel.TabIndex = 2;
            // 
            // updateSource
            // 
            this.updateSource.Location = new System.Drawing.Point(0, 10);
            this.updateSource.Name = "updateSource";
            this.updateSource.TabIndex = 0;
            // 
            // panelCredentials
            // 
            panelCredentials.Controls.Add(this.txtCredentialsUserPassword);
            panelCredentials.Controls.Add(this.txtCredentialsUserName);
            panelCredentials.Controls.Add(this.label3);
            panelCredentials.Controls.Add(this.chbUseCredentials);
            panelCredentials.Controls.Add(this.label2);
            panelCredentials.Location = new System.Drawing.Point(0, 201);
            panelCredentials.Name = "panelCredentials";
            panelCredentials.Size = new System.Drawing.Size(350, 63);
            panelCredentials.TabIndex = 309;
            // 
            // txtCredentialsUserPassword
            // 
            this.txtCredentialsUserPassword.Location = new System.Drawing.Point(241, 33);
            this.txtCredentialsUserPassword.Name = "txtCredentialsUserPassword";
            this.txtCredentialsUserPassword.Size = new System.Drawing.Size(99, 20);
            this.txtCredentialsUserPassword.TabIndex = 311;
            // 
            // txtCredentialsUserName
            // 
            this.txtCredentialsUserName.Location = new System.Drawing.Point(53, 33);
            this.txtCredentialsUserName.Name = "txtCredentialsUserName";
            this.txtCredentialsUserName.Size = new System.Drawing.Size(122, 20);
            this.txtCredentialsUserName.TabIndex = 310;
            // 
            // label3
            // 
            this.label3.Text = "Пароль:";
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(187, 36);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(48, 13);
            this.label3.TabIndex = 4;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            // 
            // chbUseCredentials
            // 
            this.chbUseCredentials.Text = "Запустить обновление от имени";
            this.chbUseCredentials.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.chbUseCredentials.AutoSize = true;
            this.chbUseCredentials.ForeColor = System.Drawing.Color.MediumBlue;
            this.chbUseCredentials.Location = new System.Drawing.Point(16, 3);
            this.chbUseCredentials.Name = "chbUseCredentials";
            this.chbUseCredentials.Size = new System.Drawing.Size(190, 17);
            this.chbUseCredentials.TabIndex = 309;
            // 
            // label2
            // 
            this.label2.Text = "Имя:";
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(13, 36);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(32, 13);
            this.label2.TabIndex = 0;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            // 
            // btnUpdate
            // 
            this.btnUpdate.Text = "Обновить";
            this.btnUpdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnUpdate.Anchor = MonoAnchorStyles.Right;
            this.btnUpdate.Location = new System.Drawing.Point(269, 290);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(75, 23);
            this.btnUpdate.TabIndex = 314;
            // 
            // btnUpdManager
            // 
            this.btnUpdManager.Text = "Архив версий...";
            this.btnUpdManager.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnUpdManager.Anchor = MonoAnchorStyles.Right;
            this.btnUpdManager.Location = new System.Drawing.Point(148, 290);
            this.btnUpdManager.Name = "btnUpdManager";
            this.btnUpdManager.Size = new System.Drawing.Size(113, 23);
            this.btnUpdManager.TabIndex = 313;
            // 
            // lbVersion
            // 
            this.lbVersion.BackColor = System.Drawing.Color.Transparent;
            this.lbVersion.Text = "Версия: ";
            this.lbVersion.Anchor = MonoAnchorStyles.Left;
            this.lbVersion.AutoSize = true;
            this.lbVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 7f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbVersion.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lbVersion.Location = new System.Drawing.Point(5, 300);
            this.lbVersion.Name = "lbVersion";
            this.lbVersion.Size = new System.Drawing.Size(48, 13);
            this.lbVersion.TabIndex = 64;
            // 
            // ugbUpdating
            // 
            this.ugbUpdating.Controls.Add(this.ultraGroupBox2);
            this.ugbUpdating.Location = new System.Drawing.Point(14, 140);
            this.ugbUpdating.Name = "ugbUpdating";
            this.ugbUpdating.Size = new System.Drawing.Size(337, 55);
            this.ugbUpdating.TabIndex = 306;
            // 
            // ultraGroupBox2
            // 
            this.ultraGroupBox2.Controls.Add(this.udteUpdTime);
            this.ultraGroupBox2.Controls.Add(this.ucUpdMode);
            this.ultraGroupBox2.Controls.Add(this.uceAutoUpdateWithInfo);
            this.ultraGroupBox2.Controls.Add(udteUpdTimeLabel);
            this.ultraGroupBox2.Dock = MonoDockStyle.Right;
            this.ultraGroupBox2.Location = new System.Drawing.Point(-11, 0);
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            this.ultraGroupBox2.Size = new System.Drawing.Size(348, 55);
            this.ultraGroupBox2.TabIndex = 306;
            // 
            // udteUpdTime
            // 
            this.udteUpdTime.Location = new System.Drawing.Point(281, 7);
            this.udteUpdTime.Name = "udteUpdTime";
            this.udteUpdTime.Size = new System.Drawing.Size(56, 20);
            this.udteUpdTime.TabIndex = 307;
            // 
            // ucUpdMode
            // 
            this.ucUpdMode.AutoCompleteMode = MonoAutoCompleteMode.SuggestAppend;
            this.ucUpdMode.AutoCompleteSource = MonoAutoCompleteSource.ListItems;
            this.ucUpdMode.DropDownStyle = MonoDropDownStyle.DropDown;
            this.ucUpdMode.Location = new System.Drawing.Point(13, 6);
            this.ucUpdMode.Name = "ucUpdMode";
            this.ucUpdMode.Size = new System.Drawing.Size(237, 21);
            this.ucUpdMode.TabIndex = 306;
            // 
            // uceAutoUpdateWithInfo
            // 
            this.uceAutoUpdateWithInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.uceAutoUpdateWithInfo.Text = "Уведомлять пользователя перед загрузкой обновлений";
            this.uceAutoUpdateWithInfo.Location = new System.Drawing.Point(13, 32);
            this.uceAutoUpdateWithInfo.Name = "uceAutoUpdateWithInfo";
            this.uceAutoUpdateWithInfo.Size = new System.Drawing.Size(324, 20);
            this.uceAutoUpdateWithInfo.TabIndex = 308;
            // 
            // udteUpdTimeLabel
            // 
            this.udteUpdTimeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.udteUpdTimeLabel.AutoSize = true;
            this.udteUpdTimeLabel.Location = new System.Drawing.Point(266, 9);
            this.udteUpdTimeLabel.Name = "udteUpdTimeLabel";
            this.udteUpdTimeLabel.Size = new System.Drawing.Size(13, 13);
            this.udteUpdTimeLabel.TabIndex = 59;
            this.udteUpdTimeLabel.Text = "в";
            // 
            // uceAutoUpdate
            // 
            this.uceAutoUpdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.uceAutoUpdate.Text = "Автоматически проверять наличие обновлений на сервере";
            this.uceAutoUpdate.AutoSize = true;
            this.uceAutoUpdate.ForeColor = System.Drawing.Color.MediumBlue;
            this.uceAutoUpdate.Location = new System.Drawing.Point(16, 120);
            this.uceAutoUpdate.Name = "uceAutoUpdate";
            this.uceAutoUpdate.Size = new System.Drawing.Size(327, 17);
            this.uceAutoUpdate.TabIndex = 305;
            // 
            // UpdateSettingsControl
            // 
            this.Controls.Add(this.updatePanel);
            this.Name = "UpdateSettingsControl";
            this.Size = new System.Drawing.Size(354, 317);
            this.updatePanel.ResumeLayout(false);
            this.updatePanel.PerformLayout();
            panelCredentials.ResumeLayout(false);
            panelCredentials.PerformLayout();
            ugbUpdating.ResumeLayout(false);
            ultraGroupBox2.ResumeLayout(false);
            ultraGroupBox2.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
