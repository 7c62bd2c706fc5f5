/*
 * Shows and edits the settings of a server job: the database connection, the application server
 * address, timeouts and an SSL certificate. The constructor styles the required fields and fills
 * the data source list. Draw takes the settings from a TaskSettingsViewState and binds each editor
 * to them. From then on, edits and the certificate picker write straight into that settings
 * object, and the ServerJobSettings property hands the same object back. The dictionary button
 * starts a named task and tells it which task to call when it finishes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Allabex.Core.Configuration;
using Allabex.DbClient;
using Allabex.Core.DomainObjects;
using Allabex.Core.Security;
using Allabex.Core.Tasks;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.Views.ViewStates.TaskScheduler;
using Allabex.Core.ResourceProvider;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.MonoControls.MonoGtkEditors;
using SystemColors = Allabex.Core.Views.SystemColors;

namespace Allabex.Core.MonoViews.UI
{
	public class ServerJobSettingsView : NestedFormView, IServerJobSettingsView
	{
		/// <summary>
		/// Assigned only in Draw, so it stays null until Draw receives a TaskSettingsViewState.
		/// </summary>
		private ServerJobSettings m_triggerSettings;

		public event ViewEventHandler<IServerJobSettingsView, EventArgs> CommandCheck
		{
			add { }
			remove { }
		}
	
		/// <summary>
		/// Returns the object that Draw last bound, so it reflects edits already pushed by the
		/// bindings, or null before the first Draw.
		/// </summary>
		public ServerJobSettings ServerJobSettings
		{
			get { return m_triggerSettings; }
		}

		#region Constructor, methods

		public ServerJobSettingsView()
		{
			InitializeComponent();

			FormUtils.SetPlatformSpecificFont(this);
			// Runs after InitializeComponent, so it replaces the Font scaling mode set there, and
			// it comes after the platform font has been applied.
			AutoScaleMode = AutoScaleMode.None;

			// The same six fields get bold labels, the required label colour and the required
			// editor background. Password, certificate, application server and its timeout are
			// left unstyled.
			ulDBType.Font = ulDBTimeoutExec.Font = ulDBTimeoutConnect.Font = ulLogin.Font = ulDB.Font = ulServer.Font = 
				new Font(SystemSettings.Config.Font, FontStyle.Bold);

			ulDBType.ForeColor = ulDBTimeoutExec.ForeColor = ulDBTimeoutConnect.ForeColor = ulLogin.ForeColor =
				ulDB.ForeColor = ulServer.ForeColor = SystemColors.KSColors.IsRequiredFieldLabelColor;

			uceDSType.BackColor = uneDBTimeoutExec.BackColor = uneDBTimeoutConnect.BackColor = uteLogin.BackColor =
				uteDB.BackColor = uteServer.BackColor = SystemColors.KSColors.IsRequiredFieldColor;

			AddButtonСertificate();

			// Each item's value is a DataSourceTypes member, and Draw binds the combo's Value to
			// DataSourceType. With the DropDownList style set in InitializeComponent, only these
			// two choices can be picked.
			uceDSType.Items.Add(DataSourceTypes.MSSQL, "MSSQL");
			uceDSType.Items.Add(DataSourceTypes.ORACLE, "ORACLE");
		}

		private void AddButtonСertificate()
		{
			MonoEditorButton buttonСertificate = new MonoEditorButton("сertificate");
			buttonСertificate.Appearance.Image = ResourceProvider.ResourceProvider.LoadImage("open");
			buttonСertificate.Appearance.ImageHAlign = MonoHAlign.Center;
			buttonСertificate.Click += new MonoEditorButtonEventHandler(buttonСertificate_Click);

			uteCertificate.ButtonsRight.Add(buttonСertificate);
		}

		/// <summary>
		/// A null result leaves the text as it is, so a cancelled pick does nothing. A chosen
		/// serial reaches ServiceCertificate through the binding from Draw, which pushes on each
		/// property change.
		/// </summary>
		private void buttonСertificate_Click(object sender, MonoEditorButtonEventArgs e)
		{
			using (Security.ICryptoService cryptoService = CryptoProvider.Resolve(new CryptoSettings()))
			{
				Certificate certSerial = cryptoService.SelectCertificate();
			
				if (certSerial != null)
					uteCertificate.Text = certSerial.Serial;
			}
		}

		#endregion

		/// <summary>
		/// Any other view state returns at once, so the old bindings stay and base.Draw is not
		/// called. Settings must be a ServerJobSettings, or the cast throws.
		/// </summary>
		public override void Draw(IViewState viewState)
		{
			if (!(viewState is TaskSettingsViewState)) return;

			// Disabling the outer panel disables every editor inside it when the settings are
			// read-only.
			ksPanel1.Enabled = !((TaskSettingsViewState)viewState).ReadOnlySettings;
			m_triggerSettings = (ServerJobSettings)((TaskSettingsViewState)viewState).Settings;

			// Earlier bindings are cleared before each is added; each push writes to the settings
			// object as soon as the control property changes, not on leaving the field.
			uceDSType.DataBindings.Clear();
			uceDSType.DataBindings.Add("Value", m_triggerSettings.ConnectionSettings, "DataSourceType").DataSourceUpdateMode = MonoDataSourceUpdateMode.OnPropertyChanged;
			uteServer.DataBindings.Clear();
			uteServer.DataBindings.Add("Text", m_triggerSettings.ConnectionSettings, "Server").DataSourceUpdateMode = MonoDataSourceUpdateMode.OnPropertyChanged;
			uteDB.DataBindings.Clear();
			uteDB.DataBindings.Add("Text", m_triggerSettings.ConnectionSettings, "DataBase").DataSourceUpdateMode = MonoDataSourceUpdateMode.OnPropertyChanged;
			uteLogin.DataBindings.Clear();
			uteLogin.DataBindings.Add("Text", m_triggerSettings.ConnectionSettings, "UserName").DataSourceUpdateMode = MonoDataSourceUpdateMode.OnPropertyChanged;
			utePassword.DataBindings.Clear();
			// Unlike the other fields, the password binds to the settings object itself, through
			// DecryptedPassword, not to ConnectionSettings.
			utePassword.DataBindings.Add("Text", m_triggerSettings, "DecryptedPassword").DataSourceUpdateMode = MonoDataSourceUpdateMode.OnPropertyChanged;
			uneDBTimeoutConnect.DataBindings.Clear();
			uneDBTimeoutConnect.DataBindings.Add("Value", m_triggerSettings.ConnectionSettings, "ConnectionTimeout").DataSourceUpdateMode = MonoDataSourceUpdateMode.OnPropertyChanged;
			uneDBTimeoutExec.DataBindings.Clear();
			uneDBTimeoutExec.DataBindings.Add("Value", m_triggerSettings.ConnectionSettings, "CommandTimeout").DataSourceUpdateMode = MonoDataSourceUpdateMode.OnPropertyChanged;

			uteAppServer.DataBindings.Clear();
			uteAppServer.DataBindings.Add("Text", m_triggerSettings.ConnectionSettings, "ServiceUrl").DataSourceUpdateMode = MonoDataSourceUpdateMode.OnPropertyChanged;
			uteCertificate.DataBindings.Clear();
			uteCertificate.DataBindings.Add("Text", m_triggerSettings.ConnectionSettings, "ServiceCertificate").DataSourceUpdateMode = MonoDataSourceUpdateMode.OnPropertyChanged;
			uneAppTimeout.DataBindings.Clear();
			uneAppTimeout.DataBindings.Add("Value", m_triggerSettings.ConnectionSettings, "ServiceTimeout").DataSourceUpdateMode = MonoDataSourceUpdateMode.OnPropertyChanged;

			// The base drawing runs only after all bindings point at the new settings.
			base.Draw(viewState);
		}

		private void btnCheck_Click(object sender, System.EventArgs e)
		{
			
		}

		private void btnDictionary_Click(object sender, EventArgs e)
		{
			// The task is fetched by name from TaskProvider.Tasks on every click.
			TaskInfo task = TaskProvider.Tasks["getDictWrapper"];

			Dictionary<string, object> dict = new Dictionary<string, object>();
			dict.Add("CODE", "DICTIONARY_JOB");
			// This name equals the Task attribute on OnServerJobSettingsGetDictCompleted below.
			dict.Add("CompleteTaskName", "OnServerJobSettingsGetDictCompleted");

			task.Execute(dict);
		}

		#region Operations

		[Task("OnServerJobSettingsGetDictCompleted")]
		static public void OnServerJobSettingsGetDictCompleted(List<Dictionary<string, object>> values)
		{
			if (values.Count == 0) { }
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Dispose releases this container only when it is non-null.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout is suspended, the controls are created and configured, then layout resumes.
		/// ksPanel2 and ultraGroupBox1 share the same location and size, with the group box holding
		/// both buttons.
		/// </summary>
		private void InitializeComponent()
		{
			this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
			this.ulSec3 = new Allabex.Core.MonoControls.MonoLabel();
			this.uteAppServer = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
			this.ulSec2 = new Allabex.Core.MonoControls.MonoLabel();
			this.ulSec1 = new Allabex.Core.MonoControls.MonoLabel();
			this.ultraGroupBox1 = new Allabex.Core.MonoControls.Misc.MonoGroupBox();
			this.btnDictionary = new Allabex.Core.MonoControls.Misc.MonoButton();
			this.btnCheck = new Allabex.Core.MonoControls.Misc.MonoButton();
			this.ksPanel2 = new Allabex.Core.MonoViews.Controls.KSPanel();
			this.uteCertificate = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
			this.ulCertificate = new Allabex.Core.MonoControls.MonoLabel();
			this.utePassword = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
			this.ulPassword = new Allabex.Core.MonoControls.MonoLabel();
			this.uteLogin = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
			this.ulLogin = new Allabex.Core.MonoControls.MonoLabel();
			this.uneAppTimeout = new Allabex.Core.MonoControls.MonoGtkEditors.MonoNumericEditor();
			this.uneDBTimeoutExec = new Allabex.Core.MonoControls.MonoGtkEditors.MonoNumericEditor();
			this.uneDBTimeoutConnect = new Allabex.Core.MonoControls.MonoGtkEditors.MonoNumericEditor();
			this.uceDSType = new Allabex.Core.MonoControls.MonoGtkEditors.MonoComboEditor();
			this.uteServer = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
			this.uteDB = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
			this.ulAppTimeout = new Allabex.Core.MonoControls.MonoLabel();
			this.ulAppServer = new Allabex.Core.MonoControls.MonoLabel();
			this.ulDBTimeoutExec = new Allabex.Core.MonoControls.MonoLabel();
			this.ulDBTimeoutConnect = new Allabex.Core.MonoControls.MonoLabel();
			this.ulDB = new Allabex.Core.MonoControls.MonoLabel();
			this.ulServer = new Allabex.Core.MonoControls.MonoLabel();
			this.ulDBType = new Allabex.Core.MonoControls.MonoLabel();
			this.ksPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uteAppServer)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
			this.ultraGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uteCertificate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.utePassword)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uteLogin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uneAppTimeout)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uneDBTimeoutExec)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uneDBTimeoutConnect)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uceDSType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uteServer)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uteDB)).BeginInit();
			this.SuspendLayout();
			// 
			// ksPanel1
			// 
			this.ksPanel1.AutoScroll = false;
			this.ksPanel1.Controls.Add(this.ulSec3);
			this.ksPanel1.Controls.Add(this.uteAppServer);
			this.ksPanel1.Controls.Add(this.ulSec2);
			this.ksPanel1.Controls.Add(this.ulSec1);
			this.ksPanel1.Controls.Add(this.ultraGroupBox1);
			this.ksPanel1.Controls.Add(this.ksPanel2);
			this.ksPanel1.Controls.Add(this.uteCertificate);
			this.ksPanel1.Controls.Add(this.ulCertificate);
			this.ksPanel1.Controls.Add(this.utePassword);
			this.ksPanel1.Controls.Add(this.ulPassword);
			this.ksPanel1.Controls.Add(this.uteLogin);
			this.ksPanel1.Controls.Add(this.ulLogin);
			this.ksPanel1.Controls.Add(this.uneAppTimeout);
			this.ksPanel1.Controls.Add(this.uneDBTimeoutExec);
			this.ksPanel1.Controls.Add(this.uneDBTimeoutConnect);
			this.ksPanel1.Controls.Add(this.uceDSType);
			this.ksPanel1.Controls.Add(this.uteServer);
			this.ksPanel1.Controls.Add(this.uteDB);
			this.ksPanel1.Controls.Add(this.ulAppTimeout);
			this.ksPanel1.Controls.Add(this.ulAppServer);
			this.ksPanel1.Controls.Add(this.ulDBTimeoutExec);
			this.ksPanel1.Controls.Add(this.ulDBTimeoutConnect);
			this.ksPanel1.Controls.Add(this.ulDB);
			this.ksPanel1.Controls.Add(this.ulServer);
			this.ksPanel1.Controls.Add(this.ulDBType);
			this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
			this.ksPanel1.Location = new System.Drawing.Point(0, 0);
			this.ksPanel1.Name = "ksPanel1";
			this.ksPanel1.Size = new System.Drawing.Size(584, 337);
			this.ksPanel1.TabIndex = 0;
			// 
			// ulSec3
			// 
			this.ulSec3.Location = new System.Drawing.Point(270, 162);
			this.ulSec3.Name = "ulSec3";
			this.ulSec3.Size = new System.Drawing.Size(43, 23);
			this.ulSec3.TabIndex = 28;
			this.ulSec3.Text = "сек.";
			// 
			// uteAppServer
			// 
			this.uteAppServer.Anchor = Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left | Allabex.Core.MonoControls.MonoAnchorStyles.Right;
			this.uteAppServer.Location = new System.Drawing.Point(204, 133);
			this.uteAppServer.Name = "uteAppServer";
			this.uteAppServer.Size = new System.Drawing.Size(368, 21);
			this.uteAppServer.TabIndex = 27;
			// 
			// ulSec2
			// 
			this.ulSec2.Location = new System.Drawing.Point(529, 112);
			this.ulSec2.Name = "ulSec2";
			this.ulSec2.Size = new System.Drawing.Size(43, 23);
			this.ulSec2.TabIndex = 26;
			this.ulSec2.Text = "сек.";
			// 
			// ulSec1
			// 
			this.ulSec1.Location = new System.Drawing.Point(270, 112);
			this.ulSec1.Name = "ulSec1";
			this.ulSec1.Size = new System.Drawing.Size(43, 23);
			this.ulSec1.TabIndex = 25;
			this.ulSec1.Text = "сек.";
			// 
			// ultraGroupBox1
			// 
			this.ultraGroupBox1.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
			this.ultraGroupBox1.Controls.Add(this.btnDictionary);
			this.ultraGroupBox1.Controls.Add(this.btnCheck);
			this.ultraGroupBox1.Location = new System.Drawing.Point(12, 191);
			this.ultraGroupBox1.Name = "ultraGroupBox1";
			this.ultraGroupBox1.Size = new System.Drawing.Size(560, 134);
			this.ultraGroupBox1.TabIndex = 24;
			this.ultraGroupBox1.Text = "Выполняемая команда:";
			// 
			// btnDictionary
			// 
			this.btnDictionary.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Right | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom)));
			this.btnDictionary.Location = new System.Drawing.Point(378, 105);
			this.btnDictionary.Name = "btnDictionary";
			this.btnDictionary.Size = new System.Drawing.Size(85, 23);
			this.btnDictionary.TabIndex = 16;
			this.btnDictionary.Text = "Справочник";
			this.btnDictionary.Click += new System.EventHandler(this.btnDictionary_Click);
			// 
			// btnCheck
			// 
			this.btnCheck.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Right | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom)));
			this.btnCheck.Location = new System.Drawing.Point(469, 105);
			this.btnCheck.Name = "btnCheck";
			this.btnCheck.Size = new System.Drawing.Size(85, 23);
			this.btnCheck.TabIndex = 1;
			this.btnCheck.Text = "Проверить";
			this.btnCheck.Click += new System.EventHandler(this.btnCheck_Click);
			// 
			// ksPanel2
			// 
			this.ksPanel2.AutoScroll = false;
			this.ksPanel2.Location = new System.Drawing.Point(12, 191);
			this.ksPanel2.Name = "ksPanel2";
			this.ksPanel2.Size = new System.Drawing.Size(560, 134);
			this.ksPanel2.TabIndex = 23;
			// 
			// uteCertificate
			// 
			this.uteCertificate.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
			this.uteCertificate.Location = new System.Drawing.Point(502, 158);
			this.uteCertificate.Name = "uteCertificate";
			this.uteCertificate.Size = new System.Drawing.Size(70, 21);
			this.uteCertificate.TabIndex = 20;
			// 
			// ulCertificate
			// 
			this.ulCertificate.Location = new System.Drawing.Point(310, 162);
			this.ulCertificate.Name = "ulCertificate";
			this.ulCertificate.Size = new System.Drawing.Size(186, 23);
			this.ulCertificate.TabIndex = 19;
			this.ulCertificate.Text = "Сертификат подключения SSL:";
			// 
			// utePassword
			// 
			this.utePassword.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
			this.utePassword.Location = new System.Drawing.Point(438, 83);
			this.utePassword.Name = "utePassword";
			this.utePassword.PasswordChar = '*';
			this.utePassword.Size = new System.Drawing.Size(134, 21);
			this.utePassword.TabIndex = 18;
			// 
			// ulPassword
			// 
			this.ulPassword.Location = new System.Drawing.Point(352, 87);
			this.ulPassword.Name = "ulPassword";
			this.ulPassword.Size = new System.Drawing.Size(80, 23);
			this.ulPassword.TabIndex = 17;
			this.ulPassword.Text = "Пароль:";
			// 
			// uteLogin
			// 
			this.uteLogin.Location = new System.Drawing.Point(204, 83);
			this.uteLogin.Name = "uteLogin";
			this.uteLogin.Size = new System.Drawing.Size(134, 21);
			this.uteLogin.TabIndex = 16;
			// 
			// ulLogin
			// 
			this.ulLogin.Location = new System.Drawing.Point(12, 87);
			this.ulLogin.Name = "ulLogin";
			this.ulLogin.Size = new System.Drawing.Size(195, 23);
			this.ulLogin.TabIndex = 15;
			this.ulLogin.Text = "Пользователь:";
			// 
			// uneAppTimeout
			// 
			this.uneAppTimeout.Location = new System.Drawing.Point(204, 158);
			this.uneAppTimeout.Name = "uneAppTimeout";
			this.uneAppTimeout.PromptChar = ' ';
			this.uneAppTimeout.Size = new System.Drawing.Size(60, 21);
			this.uneAppTimeout.TabIndex = 13;
			// 
			// uneDBTimeoutExec
			// 
			this.uneDBTimeoutExec.Location = new System.Drawing.Point(463, 108);
			this.uneDBTimeoutExec.Name = "uneDBTimeoutExec";
			this.uneDBTimeoutExec.PromptChar = ' ';
			this.uneDBTimeoutExec.Size = new System.Drawing.Size(60, 21);
			this.uneDBTimeoutExec.TabIndex = 12;
			// 
			// uneDBTimeoutConnect
			// 
			this.uneDBTimeoutConnect.Location = new System.Drawing.Point(204, 108);
			this.uneDBTimeoutConnect.Name = "uneDBTimeoutConnect";
			this.uneDBTimeoutConnect.PromptChar = ' ';
			this.uneDBTimeoutConnect.Size = new System.Drawing.Size(60, 21);
			this.uneDBTimeoutConnect.TabIndex = 11;
			// 
			// uceDSType
			// 
			this.uceDSType.DropDownStyle = Allabex.Core.MonoControls.MonoDropDownStyle.DropDownList;
			this.uceDSType.Location = new System.Drawing.Point(204, 8);
			this.uceDSType.Name = "uceDSType";
			this.uceDSType.Size = new System.Drawing.Size(122, 21);
			this.uceDSType.TabIndex = 10;
			// 
			// uteServer
			// 
			this.uteServer.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
			this.uteServer.Location = new System.Drawing.Point(204, 33);
			this.uteServer.Name = "uteServer";
			this.uteServer.Size = new System.Drawing.Size(368, 21);
			this.uteServer.TabIndex = 9;
			// 
			// uteDB
			// 
			this.uteDB.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
			this.uteDB.Location = new System.Drawing.Point(204, 58);
			this.uteDB.Name = "uteDB";
			this.uteDB.Size = new System.Drawing.Size(368, 21);
			this.uteDB.TabIndex = 7;
			// 
			// ulAppTimeout
			// 
			this.ulAppTimeout.Location = new System.Drawing.Point(12, 162);
			this.ulAppTimeout.Name = "ulAppTimeout";
			this.ulAppTimeout.Size = new System.Drawing.Size(195, 23);
			this.ulAppTimeout.TabIndex = 6;
			this.ulAppTimeout.Text = "Таймаут сервера приложений:";
			// 
			// ulAppServer
			// 
			this.ulAppServer.Location = new System.Drawing.Point(12, 137);
			this.ulAppServer.Name = "ulAppServer";
			this.ulAppServer.Size = new System.Drawing.Size(195, 23);
			this.ulAppServer.TabIndex = 5;
			this.ulAppServer.Text = "Сервер приложений (URL):";
			// 
			// ulDBTimeoutExec
			// 
			this.ulDBTimeoutExec.Location = new System.Drawing.Point(310, 112);
			this.ulDBTimeoutExec.Name = "ulDBTimeoutExec";
			this.ulDBTimeoutExec.Size = new System.Drawing.Size(147, 23);
			this.ulDBTimeoutExec.TabIndex = 4;
			this.ulDBTimeoutExec.Text = "Таймаут выполнения:";
			// 
			// ulDBTimeoutConnect
			// 
			this.ulDBTimeoutConnect.Location = new System.Drawing.Point(12, 112);
			this.ulDBTimeoutConnect.Name = "ulDBTimeoutConnect";
			this.ulDBTimeoutConnect.Size = new System.Drawing.Size(195, 23);
			this.ulDBTimeoutConnect.TabIndex = 3;
			this.ulDBTimeoutConnect.Text = "Таймаут подключения к БД:";
			// 
			// ulDB
			// 
			this.ulDB.Location = new System.Drawing.Point(12, 62);
			this.ulDB.Name = "ulDB";
			this.ulDB.Size = new System.Drawing.Size(195, 23);
			this.ulDB.TabIndex = 2;
			this.ulDB.Text = "База данных:";
			// 
			// ulServer
			// 
			this.ulServer.Location = new System.Drawing.Point(12, 37);
			this.ulServer.Name = "ulServer";
			this.ulServer.Size = new System.Drawing.Size(195, 23);
			this.ulServer.TabIndex = 1;
			this.ulServer.Text = "Сервер:";
			// 
			// ulDBType
			// 
			this.ulDBType.Location = new System.Drawing.Point(12, 12);
			this.ulDBType.Name = "ulDBType";
			this.ulDBType.Size = new System.Drawing.Size(195, 23);
			this.ulDBType.TabIndex = 0;
			this.ulDBType.Text = "Тип источника:";
			// 
			// ServerJobSettingsView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
			this.Size = new System.Drawing.Size(584, 337);
			this.Controls.Add(this.ksPanel1);
			this.Name = "ServerJobSettingsView";
			this.StartPosition = Allabex.Core.MonoControls.MonoFormStartPosition.CenterParent;
			this.Text = "ServerJobsTaskView";
			this.ksPanel1.ResumeLayout(false);
			this.ksPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.uteAppServer)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
			this.ultraGroupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uteCertificate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.utePassword)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uteLogin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uneAppTimeout)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uneDBTimeoutExec)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uneDBTimeoutConnect)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uceDSType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uteServer)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uteDB)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// The label and editor fields are created only in InitializeComponent. The constructor and
		/// Draw rely on it having run first.
		/// </summary>
		private MonoLabel ulServer;
		private MonoLabel ulDBType;
		private MonoLabel ulDBTimeoutExec;
		private MonoLabel ulDBTimeoutConnect;
		private MonoLabel ulDB;
		private MonoLabel ulAppServer;
		private MonoLabel ulAppTimeout;
		private MonoControls.MonoGtkEditors.MonoTextEditor uteDB;
		private MonoControls.MonoGtkEditors.MonoTextEditor uteServer;
		private MonoControls.MonoGtkEditors.MonoComboEditor uceDSType;
		private MonoControls.MonoGtkEditors.MonoNumericEditor uneDBTimeoutConnect;
		private MonoControls.MonoGtkEditors.MonoNumericEditor uneAppTimeout;
		private MonoControls.MonoGtkEditors.MonoNumericEditor uneDBTimeoutExec;
		private MonoLabel ulPassword;
		private MonoControls.MonoGtkEditors.MonoTextEditor uteLogin;
		private MonoLabel ulLogin;
		private MonoControls.MonoGtkEditors.MonoTextEditor utePassword;
		private MonoLabel ulCertificate;
		private MonoControls.MonoGtkEditors.MonoTextEditor uteCertificate; 

		private MonoViews.Controls.KSPanel ksPanel1;
		private MonoViews.Controls.KSPanel ksPanel2;
		private MonoControls.Misc.MonoGroupBox ultraGroupBox1;
		private MonoControls.Misc.MonoButton btnDictionary;
		private MonoControls.Misc.MonoButton btnCheck;
		private MonoLabel ulSec1;
		private MonoLabel ulSec2;
		private MonoTextEditor uteAppServer;
		private MonoLabel ulSec3;
	}
}
