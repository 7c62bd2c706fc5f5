/*
 * A nested settings form for a task's remote messaging connection. It offers a data source type,
 * server, database, login, password, timeouts, an application server, an SSL certificate and an
 * application server timeout. The constructor builds the controls, marks six fields as required
 * and fills the source-type list. Draw accepts a TaskSettingsViewState, may lock the editors, then
 * two-way binds each editor to the RemoteMessagingSettings object or its ConnectionSettings before
 * handing off to the base view.
 */
using System.Drawing;
using Allabex.Core.Configuration;
using Allabex.DbClient;
using Allabex.Core.DomainObjects;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.Views.ViewStates.TaskScheduler;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkEditors;
using SystemColors = Allabex.Core.Views.SystemColors;

namespace Allabex.Core.MonoViews.UI
{
    /// <summary>
    ///     Настройки задачи - Удаленная рассылка
    /// </summary>
    public class RemoteMessagingSettingsView : NestedFormView, IRemoteMessagingSettingsView
    {
        #region Constructors

        /// <summary>
        /// Конструктор.
        /// </summary>
        public RemoteMessagingSettingsView()
        {
            // This must run first: the lines below set properties on controls that
            // InitializeComponent creates, and would hit null fields otherwise.
            InitializeComponent();
            FormUtils.SetPlatformSpecificFont(this);
            // InitializeComponent sets AutoScaleMode to Font; this runs after it, so at runtime
            // scaling is turned off once the platform font has been applied.
            this.AutoScaleMode = AutoScaleMode.None;
            // Only these six labels get the bold, required-field look; password, certificate,
            // application server and application timeout stay plain.
            ulDBType.Font = ulDBTimeoutExec.Font = ulDBTimeoutConnect.Font =
            ulLogin.Font = ulDB.Font = ulServer.Font =
            new Font(PlatformConfigSection.Config.Font, FontStyle.Bold);

            ulDBType.ForeColor =
            ulDBTimeoutExec.ForeColor = ulDBTimeoutConnect.ForeColor =
            ulLogin.ForeColor = ulDB.ForeColor = ulServer.ForeColor =
            SystemColors.KSColors.IsRequiredFieldLabelColor;
            // The background colour goes on the six editors that pair with the bold labels above.
            uceDSType.BackColor =
            uneDBTimeoutExec.BackColor = uneDBTimeoutConnect.BackColor =
            uteLogin.BackColor = uteDB.BackColor = uteServer.BackColor =
            SystemColors.KSColors.IsRequiredFieldColor;

            // Item values are DataSourceTypes enum members, so the "Value" binding in Draw
            // exchanges enum values with DataSourceType directly. Only these two types can be
            // picked, since the combo is a drop-down list.
            uceDSType.Items.Add(DataSourceTypes.MSSQL, DataSourceTypes.MSSQL.ToString());
            uceDSType.Items.Add(DataSourceTypes.ORACLE, DataSourceTypes.ORACLE.ToString());
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Binds the editors to the settings held in the view state and then runs the base drawing.
        /// </summary>
        public override void Draw(IViewState viewState)
        {
            // Any other view state returns at once, with no bindings and no call to base.Draw.
            if (!(viewState is TaskSettingsViewState))
                return;

            // This branch only ever sets ReadOnly to true; nothing here sets it back to false.
            if (((TaskSettingsViewState)viewState).ReadOnlySettings)
                this.uceDSType.ReadOnly =
                this.uneAppTimeout.ReadOnly = this.uteSertificate.ReadOnly = this.uteAppServer.ReadOnly = this.uneDBTimeoutExec.ReadOnly =
                this.uneDBTimeoutConnect.ReadOnly = this.utePassword.ReadOnly = this.uteLogin.ReadOnly = this.uteDB.ReadOnly =
                this.uteServer.ReadOnly = true;

            // The hard cast throws InvalidCastException if Settings holds some other settings
            // type.
            var settings = (RemoteMessagingSettings)((TaskSettingsViewState)viewState).Settings;

            // Earlier bindings are cleared before they are added again, so Draw may be called
            // twice. OnPropertyChanged pushes each edit into the settings object at once rather
            // than on validation.
            foreach (MonoControl editor in new MonoControl[] { uceDSType, uteServer, uteDB, uteLogin, utePassword, uneDBTimeoutConnect, uneDBTimeoutExec, uteAppServer, uteSertificate, uneAppTimeout })
                editor.DataBindings.Clear();
            uceDSType.DataBindings.Add("Value", settings.ConnectionSettings, "DataSourceType").DataSourceUpdateMode = MonoDataSourceUpdateMode.OnPropertyChanged;
            uteServer.DataBindings.Add("Text", settings.ConnectionSettings, "Server").DataSourceUpdateMode = MonoDataSourceUpdateMode.OnPropertyChanged;
            uteDB.DataBindings.Add("Text", settings.ConnectionSettings, "DataBase").DataSourceUpdateMode = MonoDataSourceUpdateMode.OnPropertyChanged;
            uteLogin.DataBindings.Add("Text", settings.ConnectionSettings, "UserName").DataSourceUpdateMode = MonoDataSourceUpdateMode.OnPropertyChanged;
            // Unlike the other fields, the password binds to the settings object itself through
            // DecryptedPassword. The editor therefore holds plain text, which is shown masked by
            // PasswordChar.
            utePassword.DataBindings.Add("Text", settings, "DecryptedPassword").DataSourceUpdateMode = MonoDataSourceUpdateMode.OnPropertyChanged;
            this.uneDBTimeoutConnect.DataBindings.Add("Value", settings.ConnectionSettings, "ConnectionTimeout").DataSourceUpdateMode = MonoDataSourceUpdateMode.OnPropertyChanged;
            this.uneDBTimeoutExec.DataBindings.Add("Value", settings.ConnectionSettings, "CommandTimeout").DataSourceUpdateMode = MonoDataSourceUpdateMode.OnPropertyChanged;
            this.uteAppServer.DataBindings.Add("Text", settings.ConnectionSettings, "ServiceUrl").DataSourceUpdateMode = MonoDataSourceUpdateMode.OnPropertyChanged;
            this.uteSertificate.DataBindings.Add("Text", settings.ConnectionSettings, "ServiceCertificate").DataSourceUpdateMode = MonoDataSourceUpdateMode.OnPropertyChanged;
            this.uneAppTimeout.DataBindings.Add("Value", settings.ConnectionSettings, "ServiceTimeout").DataSourceUpdateMode = MonoDataSourceUpdateMode.OnPropertyChanged;

            // The base call comes last, after every binding is in place.
            base.Draw(viewState);
        }

        #endregion

        #region Overriden Methods

        /// <summary>
        /// Releases the designer container when disposing from code, then lets the base class
        /// release the rest.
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

        #region Controls definition

        /// <summary>
        /// A panel docked to fill the form; it hosts every label and editor.
        /// </summary>
        private KSPanel ksPanel1;
        private MonoTextEditor uteSertificate;
        private MonoLabel ulSertificate;
        private MonoTextEditor utePassword;

        private MonoLabel ulPassword;

        private MonoTextEditor uteLogin;

        private MonoLabel ulLogin;

        private MonoNumericEditor uneAppTimeout;

        private MonoNumericEditor uneDBTimeoutExec;

        private MonoNumericEditor uneDBTimeoutConnect;

        private MonoComboEditor uceDSType;

        private MonoTextEditor uteServer;

        private MonoTextEditor uteAppServer;

        private MonoTextEditor uteDB;

        private MonoLabel ulAppTimeout;

        private MonoLabel ulAppServer;

        private MonoLabel ulDBTimeoutExec;

        private MonoLabel ulDBTimeoutConnect;

        private MonoLabel ulDB;

        private MonoLabel ulServer;

        private MonoLabel ulDBType;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Lays out ten rows 25 pixels apart, from y=8 to y=233, with labels at x=12 and editors at
        /// x=207. Anchored text editors stretch with the form, while numeric editors keep a width
        /// of 100.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
            Justification = "Simple designer-generated code.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
            Justification = "Simple designer-generated code.")]
        private void InitializeComponent()
        {
            ksPanel1 = new KSPanel();
            uteSertificate = new MonoTextEditor();
            ulSertificate = new MonoLabel();
            utePassword = new MonoTextEditor();
            ulPassword = new MonoLabel();
            uteLogin = new MonoTextEditor();
            ulLogin = new MonoLabel();
            uneAppTimeout = new MonoNumericEditor();
            uneDBTimeoutExec = new MonoNumericEditor();
            uneDBTimeoutConnect = new MonoNumericEditor();
            uceDSType = new MonoComboEditor();
            uteServer = new MonoTextEditor();
            uteAppServer = new MonoTextEditor();
            uteDB = new MonoTextEditor();
            ulAppTimeout = new MonoLabel();
            ulAppServer = new MonoLabel();
            ulDBTimeoutExec = new MonoLabel();
            ulDBTimeoutConnect = new MonoLabel();
            ulDB = new MonoLabel();
            ulServer = new MonoLabel();
            ulDBType = new MonoLabel();
            ksPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)uteSertificate).BeginInit();
            ((System.ComponentModel.ISupportInitialize)utePassword).BeginInit();
            ((System.ComponentModel.ISupportInitialize)uteLogin).BeginInit();
            ((System.ComponentModel.ISupportInitialize)uneAppTimeout).BeginInit();
            ((System.ComponentModel.ISupportInitialize)uneDBTimeoutExec).BeginInit();
            ((System.ComponentModel.ISupportInitialize)uneDBTimeoutConnect).BeginInit();
            ((System.ComponentModel.ISupportInitialize)uceDSType).BeginInit();
            ((System.ComponentModel.ISupportInitialize)uteServer).BeginInit();
            ((System.ComponentModel.ISupportInitialize)uteAppServer).BeginInit();
            ((System.ComponentModel.ISupportInitialize)uteDB).BeginInit();
            SuspendLayout();
            // 
            // ksPanel1
            // 
            ksPanel1.AutoScroll = false;
            ksPanel1.Controls.Add(uteSertificate);
            ksPanel1.Controls.Add(ulSertificate);
            ksPanel1.Controls.Add(utePassword);
            ksPanel1.Controls.Add(ulPassword);
            ksPanel1.Controls.Add(uteLogin);
            ksPanel1.Controls.Add(ulLogin);
            ksPanel1.Controls.Add(uneAppTimeout);
            ksPanel1.Controls.Add(uneDBTimeoutExec);
            ksPanel1.Controls.Add(uneDBTimeoutConnect);
            ksPanel1.Controls.Add(uceDSType);
            ksPanel1.Controls.Add(uteServer);
            ksPanel1.Controls.Add(uteAppServer);
            ksPanel1.Controls.Add(uteDB);
            ksPanel1.Controls.Add(ulAppTimeout);
            ksPanel1.Controls.Add(ulAppServer);
            ksPanel1.Controls.Add(ulDBTimeoutExec);
            ksPanel1.Controls.Add(ulDBTimeoutConnect);
            ksPanel1.Controls.Add(ulDB);
            ksPanel1.Controls.Add(ulServer);
            ksPanel1.Controls.Add(ulDBType);
            ksPanel1.Dock = MonoDockStyle.Fill;
            ksPanel1.Location = new Point(0, 0);
            ksPanel1.Name = "ksPanel1";
            ksPanel1.Size = new Size(484, 265);
            ksPanel1.TabIndex = 0;
            // 
            // uteSertificate
            // 
            uteSertificate.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            uteSertificate.Location = new Point(207, 208);
            uteSertificate.Name = "uteSertificate";
            uteSertificate.Size = new Size(265, 21);
            uteSertificate.TabIndex = 40;
            // 
            // ulSertificate
            // 
            ulSertificate.Location = new Point(12, 212);
            ulSertificate.Name = "ulSertificate";
            ulSertificate.Size = new Size(195, 23);
            ulSertificate.TabIndex = 39;
            ulSertificate.Text = "Сертификат подключения SSL:";
            // 
            // utePassword
            // 
            utePassword.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            utePassword.Location = new Point(207, 108);
            utePassword.Name = "utePassword";
            utePassword.PasswordChar = '*';
            utePassword.Size = new Size(265, 21);
            utePassword.TabIndex = 38;
            // 
            // ulPassword
            // 
            ulPassword.Location = new Point(12, 112);
            ulPassword.Name = "ulPassword";
            ulPassword.Size = new Size(195, 23);
            ulPassword.TabIndex = 37;
            ulPassword.Text = "Пароль:";
            // 
            // uteLogin
            // 
            uteLogin.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            uteLogin.Location = new Point(207, 83);
            uteLogin.Name = "uteLogin";
            uteLogin.Size = new Size(265, 21);
            uteLogin.TabIndex = 36;
            // 
            // ulLogin
            // 
            ulLogin.Location = new Point(12, 87);
            ulLogin.Name = "ulLogin";
            ulLogin.Size = new Size(195, 23);
            ulLogin.TabIndex = 35;
            ulLogin.Text = "Пользователь:";
            // 
            // uneAppTimeout
            // 
            uneAppTimeout.Location = new Point(207, 233);
            uneAppTimeout.Name = "uneAppTimeout";
            uneAppTimeout.PromptChar = ' ';
            uneAppTimeout.Size = new Size(100, 21);
            uneAppTimeout.SpinButtonDisplayStyle = MonoButtonDisplayStyle.Always;
            uneAppTimeout.TabIndex = 34;
            // 
            // uneDBTimeoutExec
            // 
            uneDBTimeoutExec.Location = new Point(207, 158);
            uneDBTimeoutExec.Name = "uneDBTimeoutExec";
            uneDBTimeoutExec.PromptChar = ' ';
            uneDBTimeoutExec.Size = new Size(100, 21);
            uneDBTimeoutExec.SpinButtonDisplayStyle = MonoButtonDisplayStyle.Always;
            uneDBTimeoutExec.TabIndex = 33;
            // 
            // uneDBTimeoutConnect
            // 
            uneDBTimeoutConnect.Location = new Point(207, 133);
            uneDBTimeoutConnect.Name = "uneDBTimeoutConnect";
            uneDBTimeoutConnect.PromptChar = ' ';
            uneDBTimeoutConnect.Size = new Size(100, 21);
            uneDBTimeoutConnect.SpinButtonDisplayStyle = MonoButtonDisplayStyle.Always;
            uneDBTimeoutConnect.TabIndex = 32;
            // 
            // uceDSType
            // 
            uceDSType.DropDownStyle = MonoDropDownStyle.DropDownList;
            uceDSType.Location = new Point(207, 8);
            uceDSType.Name = "uceDSType";
            uceDSType.Size = new Size(122, 21);
            uceDSType.TabIndex = 31;
            // 
            // uteServer
            // 
            uteServer.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            uteServer.Location = new Point(207, 33);
            uteServer.Name = "uteServer";
            uteServer.Size = new Size(265, 21);
            uteServer.TabIndex = 30;
            // 
            // uteAppServer
            // 
            uteAppServer.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            uteAppServer.Location = new Point(207, 183);
            uteAppServer.Name = "uteAppServer";
            uteAppServer.Size = new Size(265, 21);
            uteAppServer.TabIndex = 29;
            // 
            // uteDB
            // 
            uteDB.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            uteDB.Location = new Point(207, 58);
            uteDB.Name = "uteDB";
            uteDB.Size = new Size(265, 21);
            uteDB.TabIndex = 28;
            // 
            // ulAppTimeout
            // 
            ulAppTimeout.Location = new Point(12, 237);
            ulAppTimeout.Name = "ulAppTimeout";
            ulAppTimeout.Size = new Size(195, 23);
            ulAppTimeout.TabIndex = 27;
            ulAppTimeout.Text = "Таймаут сервера приложений:";
            // 
            // ulAppServer
            // 
            ulAppServer.Location = new Point(12, 187);
            ulAppServer.Name = "ulAppServer";
            ulAppServer.Size = new Size(195, 23);
            ulAppServer.TabIndex = 26;
            ulAppServer.Text = "Сервер приложений:";
            // 
            // ulDBTimeoutExec
            // 
            ulDBTimeoutExec.Location = new Point(12, 162);
            ulDBTimeoutExec.Name = "ulDBTimeoutExec";
            ulDBTimeoutExec.Size = new Size(195, 23);
            ulDBTimeoutExec.TabIndex = 25;
            ulDBTimeoutExec.Text = "Таймаут выполнения:";
            // 
            // ulDBTimeoutConnect
            // 
            ulDBTimeoutConnect.Location = new Point(12, 137);
            ulDBTimeoutConnect.Name = "ulDBTimeoutConnect";
            ulDBTimeoutConnect.Size = new Size(195, 23);
            ulDBTimeoutConnect.TabIndex = 24;
            ulDBTimeoutConnect.Text = "Таймаут подключения к БД:";
            // 
            // ulDB
            // 
            ulDB.Location = new Point(12, 62);
            ulDB.Name = "ulDB";
            ulDB.Size = new Size(195, 23);
            ulDB.TabIndex = 23;
            ulDB.Text = "База данных:";
            // 
            // ulServer
            // 
            ulServer.Location = new Point(12, 37);
            ulServer.Name = "ulServer";
            ulServer.Size = new Size(195, 23);
            ulServer.TabIndex = 22;
            ulServer.Text = "Сервер:";
            // 
            // ulDBType
            // 
            ulDBType.Location = new Point(12, 12);
            ulDBType.Name = "ulDBType";
            ulDBType.Size = new Size(195, 23);
            ulDBType.TabIndex = 21;
            ulDBType.Text = "Тип источника:";
            // 
            // RemoteMessagingSettingsView
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Caption = "RemoteMessagingSettingsView";
            Size = new Size(484, 265);
            Controls.Add(ksPanel1);
            Name = "RemoteMessagingSettingsView";
            Text = "RemoteMessagingSettingsView";
            ksPanel1.ResumeLayout(false);
            ksPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)uteSertificate).EndInit();
            ((System.ComponentModel.ISupportInitialize)utePassword).EndInit();
            ((System.ComponentModel.ISupportInitialize)uteLogin).EndInit();
            ((System.ComponentModel.ISupportInitialize)uneAppTimeout).EndInit();
            ((System.ComponentModel.ISupportInitialize)uneDBTimeoutExec).EndInit();
            ((System.ComponentModel.ISupportInitialize)uneDBTimeoutConnect).EndInit();
            ((System.ComponentModel.ISupportInitialize)uceDSType).EndInit();
            ((System.ComponentModel.ISupportInitialize)uteServer).EndInit();
            ((System.ComponentModel.ISupportInitialize)uteAppServer).EndInit();
            ((System.ComponentModel.ISupportInitialize)uteDB).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
