/*
 * Drives the login window from loading saved settings through to starting a connection. On load it
 * reads the local histories of users, database servers and databases and picks a layout: splash
 * for auto-run, detailed when offline mode is on, compact otherwise. The layout is applied when
 * the form is first shown, and the registration and settings controls are built lazily at that
 * point. Clicking OK runs LoginStart, which validates and rewrites the shared settings object
 * `CustomSettings<SystemSettings, PlatformConfigSection>.Config`, pushes update settings into the
 * AppUpdate instance, saves the configuration and profiles, and then raises StartLogin. The
 * controller that handles StartLogin later calls back through SetLoginAndPassword, LoginProgress
 * and AfterCancelLogin, and every control is data-bound to that same settings object through
 * BindSettings.
 */
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using Allabex.ApplicationUpdate.Mono;
using Allabex.ApplicationUpdate.Mono.Components.AppUpdate;
using Allabex.ApplicationUpdate.Mono.Scheduler;
using Allabex.Core.Configuration;
using Allabex.Core.Configuration.Attributes;
using Allabex.Core.Configuration.Update;
using Allabex.Core.Data.Client;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.LocalItems;
using Allabex.Core.Logging;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Binding;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoViews.Configuration;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Security;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.ViewStates;
using Allabex.WCF.Common;

using Application=Allabex.Core.MonoControls.Application;



namespace Allabex.Core.MonoViews.UI
{
	/// <summary>
	/// Окно входа в систему.
	/// </summary>
	public partial class LoginView : FormView, ILoginView
	{
		/// <summary>
		/// Состояния текущего визуального режима логина.
		/// </summary>
		private LoginVisualMode m_visualMode = LoginVisualMode.Detailed;

		/// <summary>
		/// Высота основной панели для каждого визуального режима.
		/// </summary>
		private readonly int?[] m_mainPanelHeight = new int?[3];

		/// <summary>
		/// Сообщения об ошибках.
		/// </summary>
		private const string MSG_ERR_PASSWORD_WRONG = "Неверный пароль. Пароли вводятся с учетом регистра";
		/// <summary>
		/// Shown by SetLoginAndPasswordInternal in offline mode when the typed user name has no
		/// entry in the local user history; the wrong-password message above is shown when the
		/// entry exists but its stored hash differs.
		/// </summary>
		private const string MSG_ERR_UNKNOWN_USER = "В автономном режиме невозможна работа пользователей, для которых до этого не был успешно выполнен вход в комплекс";

		/// <summary>
		/// Флаг изменения настроек подключения.
		/// </summary>
		internal LoginSettingsChanges SettingsChanges;

		/// <summary>
		/// Списки последних использованных информационных элементов.
		/// </summary>
		private LocalUsers m_localUsers = null;
		/// <summary>
		/// Server and database histories are loaded in LoginView_Load and handed to the settings
		/// control for its lists; after a successful online login they get the current server and
		/// database added and are saved again.
		/// </summary>
		private LocalDbServers m_localServers = null;
		private LocalDatabases m_localDatabases = null;

		private MonoTabPage m_tabPage;

		/// <summary>
		/// Показ сообщения о том, что выбран автономный режим (по умолчанию - Показывается)
		/// </summary>
		private bool m_showOfflineWarning;

		/// <summary>
		/// Set by Draw; ResolveLoginSettingsControl passes its PlatformConfigSection to the
		/// settings control, or null when no view state was given.
		/// </summary>
		private SystemSettingsViewState m_systemSettingsViewState;

		private MonoPictureBox productPictureBox;
		private MonoPanel mainPanel;
		private MonoPanel buttonsPanel;
		/// <summary>
		/// A horizontal separator in the buttons panel that is visible only in compact mode.
		/// </summary>
		private KSSeparatorLine groupBoxMain;
		private MonoLabel labelProgress;
		private MonoButton btnOK;
		private MonoButton btnCancel;
		private MonoButton btnParameters;
		/// <summary>
		/// Stays null until detailed mode is first applied, so most methods test it before use;
		/// when present it supplies connection, cache and update settings through its TryGet
		/// methods.
		/// </summary>
		private LoginSettingsControl loginSettingsControl;
		/// <summary>
		/// Created by SetupRegistrationControl the first time a non-splash mode is applied and null
		/// before that; it holds the user name combo and the password box.
		/// </summary>
		internal BriefRegistrationControl briefRegistrationControl;

		/// <summary>
		/// Инициирует вход в систему.
		/// </summary>
		public event EventHandler StartLogin
		{
			// Handlers are kept in the private delegate below, which FireStartLogin invokes.
			add { startLogin += value; }
            remove { startLogin -= value; }
		}
		/// <summary>
		/// Backing delegate for StartLogin; null while nobody is subscribed, which FireStartLogin
		/// tests before calling it.
		/// </summary>
		private EventHandler startLogin;

		/// <summary>
		/// Инициирует отмену входа в систему.
		/// </summary>
		public event EventHandler CancelLogin
		{
			add { cancelLogin += value; }
            remove { cancelLogin -= value; }
		}
		/// <summary>
		/// Backing delegate for CancelLogin, raised by btnCancel_Click through FireCancelLogin.
		/// </summary>
		private EventHandler cancelLogin;

		/// <summary>
		/// Инициирует событие обновления.
		/// </summary>
		public event EventHandler<ViewEventArgs2> UpdateEvent
		{
            add { updateEvent += value; }
            remove { updateEvent -= value; }

		}
        /// <summary>
        /// Backing delegate for UpdateEvent, raised only through FireUpdateEvent.
        /// </summary>
        private EventHandler<ViewEventArgs2> updateEvent;

		/// <summary>
		/// Режим обновлений - в фоне, при старте обновленного файла.
		/// </summary>
		private const int UPD_MODE_ONSTART = 0;

		/// <summary>
		/// Режим обновлений - в фоне, после старта обновленного файла.
		/// </summary>
		private const int UPD_MODE_AFTERSTART = 1;

		/// <summary>
		/// Режим обновлений - на сервере, каждый день.
		/// </summary>
		private const int UPD_MODE_DAILY = 2;

		/// <summary>
		/// Режим обновлений - на сервере, периодически.
		/// </summary>
		private const int UPD_MODE_PERIOD = 3;

		/// <summary>
		/// Инициатор обновлений.
		/// </summary>
		private AppUpdate m_appUpdate;


		/// <summary>
		/// Конструктор.
		/// </summary>
		public LoginView()
		{
            // Builds only the fixed layout (picture, panels and buttons); the registration and
            // settings controls are added later by ApplyVisualMode.
            InitializeComponent();
		}

		/// <summary>
		/// Инициатор обновлений.
		/// </summary>
		public AppUpdate AppUpdate
		{
			get { return m_appUpdate; }
			set
			{
				m_appUpdate = value;
			}
		}

        public object AppUpdateObject
        {
            get
            {
                // Untyped access to the same field as AppUpdate; assigning an object of another
                // type throws InvalidCastException from the cast below, while null is stored as
                // null.
                return m_appUpdate;
            }
            set
            {
                m_appUpdate = (AppUpdate)value;
            }
        }

		/// <summary>
		/// Инициирует событие для запуска обработки запроса на вход в систему.
		/// </summary>
		/// <param name="e">Параметры события.</param>
		public void FireStartLogin(EventArgs e)
		{
			if (startLogin != null)
			{
				// Handlers run synchronously on the caller's thread, so LoginStart regains control
				// only after every subscriber returns, and an exception from a handler reaches
				// LoginStart's catch block.
				startLogin(this, e);
			}
		}

		/// <summary>
		/// Инициирует событие для обработки отмены запроса на вход в систему.
		/// </summary>
		/// <param name="e">Параметры события.</param>
		public void FireCancelLogin(EventArgs e)
		{
			if (cancelLogin != null)
			{
				cancelLogin(this, e);
			}
		}

	   /// <summary>
		/// Инициирует событие UpdateSoftware и передает в него необходимые данные.
		/// </summary>
		/// <param name="e">Набор данных для обновлений.</param>
		internal void FireUpdateEvent(ViewEventArgs2 e)
		{
			// The delegate is copied to a local so it cannot become null between the test and the
			// call if the last handler is removed in between.
			EventHandler<ViewEventArgs2> handler = updateEvent;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		#region FormView Members

		protected override void LoadProfile()
		{

		}

		protected override void SaveProfile()
		{

		}

		#endregion

		/// <summary>
		/// Форма загружена, устанавливаем значения
		/// </summary>
		private void LoginView_Load(object sender, EventArgs e)
		{
			// The caption is the configured application name, the running version and a debug
			// marker when a debugger is attached, for example "App 1.2 [DEBUG]".
			Text = string.Format("{0} {1}{2}", CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserApplicationName, ApplicationContext.Current.ApplicationVersion,
                                 Kernel.IsDebugging ? " [DEBUG]" : String.Empty);

			// Starts the change flags at User; UserName_ValueChanged, Password_TextChanged and
			// uceUseNTLM_CheckedChanged OR further bits into it later.
			this.SettingsChanges = LoginSettingsChanges.User;

			// Subscribes to the application-wide offline switch; LoginView_FormClosing removes the
			// handler again.
			ApplicationState.OfflineSwitched += SmartApplication_OfflineSwitch;

			// Runs before any control is bound, so hidden options already hold their forced values
			// when the settings controls first read them.
			SetupAttributes();

			this.SetHelpID(null);

			// Load returns the base history type, so each result is cast back to its concrete
			// list.
			m_localUsers = (LocalUsers)(new LocalUsers()).Load();
			m_localServers = (LocalDbServers)(new LocalDbServers()).Load();
			m_localDatabases = (LocalDatabases)(new LocalDatabases()).Load();

			// Auto-run always gets the splash layout. Otherwise offline mode opens the detailed
			// layout so connection options are visible, and online mode opens the compact one; for
			// example, with IsAutoRunMode false and IsOffline true the result is Detailed.
			LoginVisualMode visualMode = SmartApplication.Context.IsAutoRunMode
                                        ? LoginVisualMode.Splash
                                        : (CustomSettings<SystemSettings, PlatformConfigSection>.Config.IsOffline
                                                   ? LoginVisualMode.Detailed
                                                   : LoginVisualMode.Compact);

			// Records the known panel heights and defers the layout change to the Shown event, so
			// the controls are created only once the form is on screen.
			SetupVisualMode(visualMode);

			// At this point the lazily built controls may still be null, and InitSettings skips
			// whichever of them is missing.
			InitSettings();
		}

		private void tcLoginSettings_Selected(object sender, TabControlEventArgs e)
		{
			SetHelpID(e.TabPage);
		}

		/// <summary>
		/// Клавиша Ctrl + H
		/// </summary>
		private void LoginView_KeyDown(object sender, MonoKeyEventArgs e)
		{
			if (e.KeyCode == MonoKeys.H && e.Control)
			{
			}
		}

		/// <summary>
		/// Закрытие формы логина
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void LoginView_FormClosing(object sender, MonoFormClosingEventArgs e)
		{
			// Removes the handler added in LoginView_Load so the application-wide event no longer
			// calls into this form once it closes.
			ApplicationState.OfflineSwitched -= SmartApplication_OfflineSwitch;
		}

        protected virtual void SetHelpID(MonoTabPage tabPage)
        {
        }

        private void LoginView_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            // Cancelling the event suppresses the default help-button behaviour.
            e.Cancel = true;           
        }

		/// <summary>
		/// When a setting's attribute marks it as not visible, the user can't change it here, so it
		/// is forced to a fixed value: offline mode is switched off, and the cache storage type
		/// becomes -1, which LoginStart treats as caching disabled and refuses offline work.
		/// </summary>
		private void SetupAttributes()
		{
			KSAttribute attribute = CustomSettings<SystemSettings, PlatformConfigSection>.Config.GetKSAttribute("IsOffline");
			if (attribute != null)
			{
				if (!attribute.Visible)
				{
					CustomSettings<SystemSettings, PlatformConfigSection>.Config.IsOffline = false;
				}
			}

			attribute = CustomSettings<SystemSettings, PlatformConfigSection>.Config.GetKSAttribute("CacheStorageType");
			if (attribute != null)
			{
				if (!attribute.Visible)
				{
					CustomSettings<SystemSettings, PlatformConfigSection>.Config.CacheStorageType = (CacheStorageType)(-1);
				}
			}
		}

        /// <summary>
        /// Creates the registration control, binds it to the settings and fills the compact-mode
        /// height slot. That height is the control's height plus one and a half OK-button heights;
        /// for example, with a 100 px control and a 23 px button it is 100 + 23 + 23/2 = 134
        /// (integer division).
        /// </summary>
        private void SetupRegistrationControl()
        {
            briefRegistrationControl = new BriefRegistrationControl
                                           {Name = "briefRegistrationControl", TabIndex = 1};


			BindSettings(briefRegistrationControl, false);

			m_mainPanelHeight[(int)LoginVisualMode.Compact] = briefRegistrationControl.Height + 
				btnOK.Height + btnOK.Height / 2;
            // The user name is saved before the combo gets its data source and written back
            // afterwards, so Config.UserName ends up as it was before the list was assigned, even
            // though the combo is already bound to it.
            string userName = CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserName;
			List<string> itemsNames = m_localUsers.GetItemsNames();
			// Names are sorted so the drop-down lists the history alphabetically rather than in
			// stored order.
			itemsNames.Sort();
			briefRegistrationControl.UserName.DataSource = itemsNames;
			CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserName = userName;

			briefRegistrationControl.UserName.DropDownStyle = MonoDropDownStyle.DropDown;
			briefRegistrationControl.UserName.AutoCompleteMode = MonoAutoCompleteMode.Suggest;
			// Both typing and picking from the list set the User change flag.
			briefRegistrationControl.UserName.TextChanged += UserName_ValueChanged;
			briefRegistrationControl.UserName.SelectedValueChanged += UserName_ValueChanged;
			briefRegistrationControl.btnClear.Click += new EventHandler(btnClear_Click);
			briefRegistrationControl.utePassword.TextChanged += new EventHandler(Password_TextChanged);
        }

		/// <summary>
		/// The splash slot gets the OK button's height and the detailed slot gets the designer
		/// height of the main panel; the compact slot stays null until SetupRegistrationControl
		/// fills it.
		/// </summary>
		private void SetupVisualMode(LoginVisualMode visualMode)
		{
			this.m_mainPanelHeight[(int)LoginVisualMode.Splash] = btnOK.Height;
			this.m_mainPanelHeight[(int)LoginVisualMode.Detailed] = mainPanel.Height; // не меняется

			// The anonymous handler captures visualMode, so the mode chosen in LoginView_Load is
			// applied on the Shown event.
			this.Shown += delegate { ApplyVisualMode(visualMode); };
		}

		/// <summary>
		/// Switches between the three layouts. It first builds any control the target mode needs,
		/// then resizes the form by the difference between the stored panel heights of the new and
		/// old modes, toggles visibility and button positions, and finally moves the registration
		/// control into place. m_visualMode is written last because the height difference is
		/// computed against the previous mode.
		/// </summary>
		private void ApplyVisualMode(LoginVisualMode visualMode)
		{
			if (visualMode != LoginVisualMode.Splash)
			{
				if (briefRegistrationControl == null)
				{
					// Built lazily, so splash mode never creates it; a later switch out of splash
					// builds it on demand.
					SetupRegistrationControl();
				}
			}

			if (visualMode == LoginVisualMode.Detailed)
			{
				if (loginSettingsControl == null)
				{
					loginSettingsControl = ResolveLoginSettingsControl();
					loginSettingsControl.Dock = MonoDockStyle.Fill;
					loginSettingsControl.Parent = mainPanel;

					// The settings control is bound without clearing bindings first, and its
					// profile list is filled afterwards by InitProfileControl.
					BindSettings(loginSettingsControl, false);
					InitProfileControl();
				}
			}

			// Change form size
			int heightDelta = (m_mainPanelHeight[(int)visualMode] - m_mainPanelHeight[(int)m_visualMode]) ?? 0;
			Height += heightDelta;

			MonoTabPage selectedTabPage = null;

			switch (visualMode)
			{
				case LoginVisualMode.Splash:
					if (loginSettingsControl != null)
						loginSettingsControl.Visible = false;
					else if (briefRegistrationControl != null)
						briefRegistrationControl.Visible = false;
				
					mainPanel.Visible = false;
					groupBoxMain.Visible = false;
					btnOK.Visible = false;
					btnParameters.Visible = false;

					// In splash mode only Cancel remains, and its right edge is aligned with where
					// Parameters ends: with the designer layout, 265 + 100 − 75 = 290.
					btnCancel.Left = 
						btnParameters.Right - btnCancel.Width;
				break;
				case LoginVisualMode.Compact:
					if (loginSettingsControl != null)
					{
						loginSettingsControl.Visible = false;

						// When the settings control exists, the clear-history button is hidden in
						// compact mode and shown again in detailed mode.
						briefRegistrationControl.ButtonClearVisible = false;
					}
					else if (briefRegistrationControl != null)
					{
						briefRegistrationControl.Visible = true;
					}

					mainPanel.Visible = true;
					groupBoxMain.Visible = true;
					btnOK.Visible = true;
					btnParameters.Visible = true;

					btnParameters.Text = string.Format("Параметры {0}", ">>");

					// Cancel is centred in the gap between OK and Parameters: with the designer
					// layout, OK ends at 174 and Parameters starts at 265, so 174 + (91 − 75) / 2
					// = 182.
					btnCancel.Left = btnOK.Right +
						((btnParameters.Left - btnOK.Right) - btnCancel.Width) / 2;
				break;
				case LoginVisualMode.Detailed:
					if (loginSettingsControl != null)
					{
						loginSettingsControl.Visible = true;

						briefRegistrationControl.ButtonClearVisible = true;
					}
					else if (briefRegistrationControl != null)
					{
						briefRegistrationControl.Visible = true;
					}

					mainPanel.Visible = true;
					groupBoxMain.Visible = false;
					btnOK.Visible = true;
					btnParameters.Visible = true;

					btnParameters.Text = string.Format("Параметры {0}", "<<");
				break;
			} // switch (visualMode)

			if (visualMode != LoginVisualMode.Splash)
			{
                if (visualMode == LoginVisualMode.Detailed)
                {
                    if (loginSettingsControl != null)
                    {
                        // In detailed mode the settings control is handed the registration
                        // control.
                        loginSettingsControl.SetRegistrationControl(briefRegistrationControl);
                    }
                }
                else
                {
                    // In compact mode the registration control sits 17 px from the top of the main
                    // panel and spans its full width.
                    briefRegistrationControl.Left = 0;

                    if (visualMode == LoginVisualMode.Compact)
                        briefRegistrationControl.Top = 17;

                    briefRegistrationControl.Width = mainPanel.Width;

                    if (briefRegistrationControl.Parent != null)
                    {
                        // It is first detached from any earlier parent, such as the settings
                        // control, before being added to the main panel.
                        briefRegistrationControl.Parent.Controls.Remove(briefRegistrationControl);
                    }

                    mainPanel.Controls.Add(briefRegistrationControl);
                }
			} // if (visualMode != LoginVisualMode.Splash)

			// selectedTabPage is still null here, so this makes the same call as the one in
			// LoginView_Load.
			this.SetHelpID(selectedTabPage);
			m_visualMode = visualMode;
		}

		private void UserName_ValueChanged(object sender, EventArgs e)
		{
			// Change flags accumulate with OR and are never cleared in this class, so
			// SettingsChanges records every kind of change seen since load.
			this.SettingsChanges |= LoginSettingsChanges.User;
		}

		/// <summary>
		/// "Очистить"
		/// </summary>
		private void btnClear_Click(object sender, EventArgs e)
		{
			// Once the history has been cleared, the list is empty and the user name can still be
			// typed in.
			if (m_localUsers.Clear())
			{
				// The list is reset only when clearing the stored history reports success; if it
				// fails, the combo keeps its old items.
				briefRegistrationControl.UserName.DataSource = new List<string>();
				briefRegistrationControl.UserName.DropDownStyle = MonoDropDownStyle.DropDown;
				briefRegistrationControl.UserName.AutoCompleteMode = MonoAutoCompleteMode.Append;
				// Autocompletion switches from Suggest to Append and draws on the list items,
				// which are now empty.
				briefRegistrationControl.UserName.AutoCompleteSource = MonoAutoCompleteSource.ListItems;
			}
		}

		/// <summary>
		/// Инициализировать форму значениями настроек
		/// </summary>
		private void InitSettings()
		{
			labelProgress.Text = string.Empty;

            if (briefRegistrationControl != null)
            {
                // The password box is refilled from the current connection settings, so reopening
                // the form or switching profiles shows the stored password.
                briefRegistrationControl.utePassword.Text = ApplicationContext.Current.ConnectionSettings.Password;
            }

        	int dataSourceTypeIndex;
            if (this.loginSettingsControl != null)
            {
                // IndexOfKey returns -1 when the configured data source type is not among the
                // available ones, and the combo then falls back to its first entry.
                dataSourceTypeIndex =
                    DataProvider.AvailableDataSourceTypes.
                        IndexOfKey(
                            CustomSettings<SystemSettings, PlatformConfigSection>.
                                Config.DataSourceType);
                this.loginSettingsControl.cmbDataSource.SelectedIndex = dataSourceTypeIndex == -1 ? 0 : dataSourceTypeIndex;
            }

        	int prevProfileIndex = this.loginSettingsControl != null
        	                       	? this.loginSettingsControl.Profile.SelectedIndex
        	                       	: 0;

			// профиль перезаполняется после сброса настроек, поэтому для корретной инициализации окна надо установить профиль заново
			if (this.loginSettingsControl != null)
				this.loginSettingsControl.Profile.SelectedIndex = prevProfileIndex;

			// The offline prompt in LoginStart is armed only when offline mode was on at
			// initialisation; toggling the offline checkbox disarms it.
			m_showOfflineWarning = CustomSettings<SystemSettings, PlatformConfigSection>.Config.IsOffline;
		}

		/// <summary>
		/// Блокировка / разблокировка контролов
		/// </summary>
		/// <param name="enable">Если true - разблокируем, иначе - блокируем</param>
		private void SetEnabled(bool enable)
		{
			if(this.loginSettingsControl!=null)
				this.loginSettingsControl.Enabled = enable;

			this.mainPanel.Enabled = enable;

			btnOK.Enabled = enable;
			labelProgress.Text = !enable ? "Подключение к серверу..." : string.Empty;
			Cursor = !enable ? MonoCursors.AppStarting : MonoCursors.Default;
		}

        /// <summary>
        /// Проверка и нормализация параметров подключения
        /// </summary>
        internal bool Validate(ValidationSettings settings)
        {
            CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserName =
                CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserName.Trim();

            CustomSettings<SystemSettings, PlatformConfigSection>.Config.Server =
                CustomSettings<SystemSettings, PlatformConfigSection>.Config.Server.Trim();

            CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataBase =
                CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataBase.Trim();

            CustomSettings<SystemSettings, PlatformConfigSection>.Config.ProxyLogin =
                CustomSettings<SystemSettings, PlatformConfigSection>.Config.ProxyLogin.Trim();

            LoginConnectionSettings connectionSettings;
            // Connection values come from the settings control when it exists and can supply them.
            // Otherwise they are split out of the stored Config URLs by the Resolve helpers, and
            // in that case the proxy password and certificate in Config are left as they are.
            if (this.loginSettingsControl == null || !this.loginSettingsControl.TryGetConnectionSettings(out connectionSettings))
            {
                connectionSettings = new LoginConnectionSettings
                                         {
                                             AppServer =
                                                 ResolveAppServer(
                                                     CustomSettings<SystemSettings, PlatformConfigSection>.Config),
                                             AppServerPort =
                                                 ResolveAppServerPort(
                                                     CustomSettings<SystemSettings, PlatformConfigSection>.Config),
                                             ProxyServer =
                                                 ResolveProxyServer(
                                                     CustomSettings<SystemSettings, PlatformConfigSection>.Config),
                                             ProxyServerPort =
                                                 ResolveProxyServerPort(
                                                     CustomSettings<SystemSettings, PlatformConfigSection>.Config),
                                         };
            }
            else
            {
                CustomSettings<SystemSettings, PlatformConfigSection>.Config.ProxyPassword =
                    connectionSettings.ProxyPassword;

                CustomSettings<SystemSettings, PlatformConfigSection>.Config.Certificate =
                    connectionSettings.Certificate;
            }

            // In either case the certificate setting is replaced by the result of
            // ResolveCertificate, which may reduce it to an empty string.
            CustomSettings<SystemSettings, PlatformConfigSection>.Config.Certificate =
                ResolveCertificate(CustomSettings<SystemSettings, PlatformConfigSection>.Config);

         	// The test is a bitwise AND against each flag, so callers combine flags such as
         	// ValidationSettings.All or ExceptUserNameAndPassword to pick which steps run.
         	if ((settings & ValidationSettings.CheckUserName) > 0)
            {
                if (!this.CheckUserName())
                    return false;
            }

            if ((settings & ValidationSettings.CheckPassword) > 0)
            {
                if (!this.CheckPassword())
                    return false;
            }

            if ((settings & ValidationSettings.CheckServerAddress) > 0)
            {
                if (!this.CheckServerAddress())
                    return false;
            }

            if ((settings & ValidationSettings.CheckDbName) > 0)
            {
                if (!this.CheckDbName())
                    return false;
            }

            if ((settings & ValidationSettings.BuildAppServerUrlAddress) > 0)
            {
                if (!BuildAppServerUrlAddress(connectionSettings))
                    return false;
            }

            if ((settings & ValidationSettings.BuildProxyUrlAddress) > 0)
            {
                if (!BuildProxyUrlAddress(connectionSettings))
                    return false;
            }

            if ((settings & ValidationSettings.BuildCacheServerUrlAddress) > 0)
            {
                if (!this.BuildCacheLocation())
                    return false;
            }

            return true;
        }

		/// <summary>
		/// Проверка имени пользователя и пароля на пустоту
		/// </summary>
		private bool CheckPassword()
		{
		    // The password counts as present when the data source doesn't require one or when
		    // there is no registration control to read it from; otherwise the password box must
		    // not be empty.
		    return
		        !DataProvider.IsRequiredPassword(CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataSourceType)
                || briefRegistrationControl == null
                || !String.IsNullOrEmpty(briefRegistrationControl.utePassword.Text);
		}

        protected virtual bool CheckUserName()
        {
            // The message box appears only when the registration control is absent; with it
            // present the method returns false without showing anything.
            if (String.IsNullOrEmpty(CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserName))
            {
                if (briefRegistrationControl == null)
                {
                    ChooseBox.ShowError("Не указано имя пользователя.", "Ошибка");
                }
                return false;
            }
            return true;
        }

        protected virtual bool CheckServerAddress()
        {
            // As with the database check below, the message appears only when the settings control
            // is absent; with the control present the method just returns false.
            if (string.IsNullOrEmpty(CustomSettings<SystemSettings, PlatformConfigSection>.Config.Server))
            {
                if (loginSettingsControl == null)
                {
                    ChooseBox.ShowError("Не указан адрес сервера баз данных.", "Ошибка");
                }
                return false;
            }
            return true;
        }

        protected virtual bool CheckDbName()
        {
            if (string.IsNullOrEmpty(CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataBase))
            {
                if (loginSettingsControl == null)
                {
                    ChooseBox.ShowError("Не указано имя базы данных.", "Ошибка");
                }
                return false;
            }
            return true;
        }

		/// <summary>
		/// Собрать корректный адрес сервера приложений и настроить его в конфигурации
		/// </summary>
		private bool BuildAppServerUrlAddress(LoginConnectionSettings loginConnectionSettings)
		{
			string appServer = loginConnectionSettings.AppServer;
			int appServerPort = loginConnectionSettings.AppServerPort;

			// Попробовать сконструируем корректный Url
			string localAppServer = appServer.Trim().Replace('\\', '/');
			// An address without "://" gets the http scheme put in front.
			if (!localAppServer.Contains(Uri.SchemeDelimiter))
			{
				localAppServer = Uri.UriSchemeHttp + Uri.SchemeDelimiter + localAppServer;
			}

			if ((!localAppServer.EndsWith(".asmx", true, CultureInfo.CurrentCulture))
				&& !localAppServer.EndsWith(".svc", true,
											CultureInfo.CurrentCulture))
			{
				localAppServer = localAppServer + (!localAppServer.EndsWith("/") ? "/" : string.Empty)
								 + "service.asmx";
			}

			UriBuilder localAppServerBuilder = null;
			try
			{
				// Если не получается - то сохранить как есть
				localAppServerBuilder =  new UriBuilder(new System.Uri(localAppServer));
			}
			catch (Exception)
			{
				// A parse failure is reported only when the app server is in use. Otherwise the
				// builder stays null and the raw value is stored unchanged.
				if (CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseAppServer)
				{
					ChooseBox.ShowError("Некорректное значение в поле Cервер приложений", "Ошибка");
					return false;
				}
			}

			if (localAppServerBuilder != null)
			{
				try
				{
					// UriBuilder rejects ports outside -1 to 65535; that failure is likewise fatal
					// only when the app server is in use, and the URL is then stored with its
					// parsed port.
					localAppServerBuilder.Port = appServerPort;
				}
				catch (Exception)
				{
					if (CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseAppServer)
					{
						ChooseBox.ShowError("Некорректное значение в поле Порт сервера приложений", "Ошибка");
						return false;
					}
				}

				CustomSettings<SystemSettings, PlatformConfigSection>.Config.AppServer =
					localAppServerBuilder.ToString();
			}
			else
			{
				CustomSettings<SystemSettings, PlatformConfigSection>.Config.AppServer = appServer;
			}

			//  При подключении к серверу приложений авторизация через NTLM не выполняется (только от имени пользователя с паролем)
			if (CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseAppServer)
			{
				CustomSettings<SystemSettings, PlatformConfigSection>.Config.IsNTLM = false;
			}

			return true;
		}

		private bool BuildProxyUrlAddress(LoginConnectionSettings loginConnectionSettings)
		{
			string proxyServer = loginConnectionSettings.ProxyServer;
			int proxyServerPort = loginConnectionSettings.ProxyServerPort;

			// собираем корректный Url
			UriBuilder uriBuilder = null;
			if (CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseProxy && !CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseDefaultProxy)
			{
				try
				{
					uriBuilder = new UriBuilder(proxyServer.Trim().Replace('\\', '/'));
				}
				catch (UriFormatException)
				{
					// Некорректный URL - отлавливаем и возвращаем false - чтобы показать пользователю
					ChooseBox.ShowError(
						"Некорректное значение в поле \"Прокси-сервер\"", "Ошибка");
					return false;
				}
			}

			if (uriBuilder != null)
			{
				// устанавливаем порт для Proxy-сервера
				try
				{
					uriBuilder.Port = proxyServerPort;
				}
				catch (Exception)
				{
					if (CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseProxy && !CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseDefaultProxy)
					{
						ChooseBox.ShowError("Некорректное значение в поле Порт прокси-сервера", "Ошибка");
						return false;
					}
				}

				// сохраняем сконструированный url
				CustomSettings<SystemSettings, PlatformConfigSection>.Config.ProxyServer = uriBuilder.ToString();
			}
			else
			{
				CustomSettings<SystemSettings, PlatformConfigSection>.Config.ProxyServer = proxyServer;
			}
			return true;
		}

		private bool BuildCacheLocation()
		{
			LoginCacheSettings cacheSettings;
			// Cache values come from the settings control when it can supply them; otherwise they
			// are rebuilt from Config, with ResolveCacheServer and ResolveCacheServerPort
			// supplying defaults for an empty address.
			if(this.loginSettingsControl == null || !this.loginSettingsControl.TryGetCacheSettings(out cacheSettings))
			{
				cacheSettings = new LoginCacheSettings
				                	{
				                		CacheStorageType = CustomSettings<SystemSettings, PlatformConfigSection>.Config.CacheStorageType,
				                		CacheServer =
				                			ResolveCacheServer(
				                				CustomSettings<SystemSettings, PlatformConfigSection>.Config),
										CacheServerPort =
				                			ResolveCacheServerPort(
				                				CustomSettings<SystemSettings, PlatformConfigSection>.Config),
				                	};
			}

			CacheStorageType cacheStorageType = cacheSettings.CacheStorageType;
			string cacheServer = cacheSettings.CacheServer;
			int cacheServerPort = cacheSettings.CacheServerPort;

			// Попробовать сконструируем корректный URL
			string localCacheServerAddress = cacheServer.Trim().Replace('\\', '/');
			// Если не был указан протокол - подставим его по умолчанию
			if (!localCacheServerAddress.Contains(Uri.SchemeDelimiter))
			{
				localCacheServerAddress = Uri.UriSchemeNetTcp + Uri.SchemeDelimiter + localCacheServerAddress;
			}

			// Сохраняем тип источника кэшированных данных
			CustomSettings<SystemSettings, PlatformConfigSection>.Config.CacheStorageType = cacheStorageType;

			// The storage type is already saved above, so a false return below still leaves the
			// new type in Config. Parse and port errors are fatal only for server-based caching;
			// for other types an unparsable address is stored as typed.
			UriBuilder cacheServerAddressUriBuilder = null;
			try
			{
				// Если не получается - то сохранить как есть
				cacheServerAddressUriBuilder = new UriBuilder(new System.Uri(localCacheServerAddress));
			}
			catch (Exception)
			{
				if (CustomSettings<SystemSettings, PlatformConfigSection>.Config.CacheStorageType == CacheStorageType.Server)
				{
					ChooseBox.ShowError("Некорректное значение в поле Сервер кэша", "Ошибка");
					return false;
				}
			}

			if (cacheServerAddressUriBuilder != null)
			{
				try
				{
					cacheServerAddressUriBuilder.Port = cacheServerPort;
				}
				catch (Exception)
				{
					if (CustomSettings<SystemSettings, PlatformConfigSection>.Config.CacheStorageType == CacheStorageType.Server)
					{
						ChooseBox.ShowError("Некорректное значение в поле Порт сервера кэша", "Ошибка");
						return false;
					}
				}

				CustomSettings<SystemSettings, PlatformConfigSection>.Config.CacheServer = cacheServerAddressUriBuilder.ToString();
			}
			else
			{
				CustomSettings<SystemSettings, PlatformConfigSection>.Config.CacheServer = cacheServer;
			}

			return true;
		}

		/// <summary>
		/// Сохранить настройки подключения и запустить на загрузку обновлений, если нужно
		/// </summary>
		internal bool SaveConfiguration(ValidationSettings validationSettings)
		{
		    if (!this.Validate(validationSettings))
				return false;

            if (!this.SetUpdateConfiguration())
    		    return false;

			m_appUpdate.StopUpdate();

			// Сохраняем конфигурацию
			CustomSettings<SystemSettings, PlatformConfigSection>.Instance.SaveConfiguration();

            // Without a settings control no profile name is known, and null is passed as the key.
            string profileKey = this.loginSettingsControl == null ? null : this.loginSettingsControl.Profile.Text.Trim();
			this.ReloadConfigurationProfiles(profileKey, "Ошибка сохранения профилей");
			
			return true;
		}

        private bool SetUpdateConfiguration()
        {
			if (!this.SetAppUpdateConfiguration())
                return false;

            // Once the AppUpdate instance has been configured, its settings are copied back into
            // Config so they are written with the configuration that follows.
            AppUpdateMixin.SaveConfigurationTo(this.AppUpdate,
                                               CustomSettings<SystemSettings, PlatformConfigSection>.Config, false);

            return true;
        }

        /// <summary>
        /// Configures the AppUpdate instance from the current login. It rebuilds the connection
        /// settings with the typed password, gives the updater the database connection string, and
        /// then applies the update options from the settings control or, when those are
        /// unavailable, the updater's own current values.
        /// </summary>
        private bool SetAppUpdateConfiguration()
        {
        	string password;
				// Reads the registration control without a null test, so this path expects it to
				// have been created by a non-splash mode.
				password = briefRegistrationControl.utePassword.Text;

        	ApplicationContext.Current.ConnectionSettings.Initialize();
			ApplicationContext.Current.ConnectionSettings.Password = password;

        	var connectionStringBuilder = ApplicationContext.Current.ConnectionSettings.DbConnectionStringBuilder;
            // The data source type is written into the connection string under its own key before
            // the string is handed to the updater.
            connectionStringBuilder["Data Source Type"] = ApplicationContext.Current.ConnectionSettings.DataSourceType.ToString();

			m_appUpdate.AppDatabase.ConnectionString = connectionStringBuilder.ConnectionString;

			m_appUpdate.DbServer = connectionStringBuilder;

			LoginUpdateSettings loginUpdateSettings;
			if (this.loginSettingsControl == null || !this.loginSettingsControl.TryGetUpdateSettings(out loginUpdateSettings))
			{
				// Without the settings control, the options are derived from the updater itself.
				// AutoMode is true for OnStart, Schedule, or SafeManual while enabled, and false
				// for Manual and None.
				loginUpdateSettings = new LoginUpdateSettings
				                      	{
                                            DataSource = (UpdateDataSource)m_appUpdate.UpdateSourceType,
					                        AutoMode =
					                      		(m_appUpdate.Mode == UpdateMode2.OnStart || 
												 m_appUpdate.Mode == UpdateMode2.Schedule || 
												(m_appUpdate.Mode == UpdateMode2.SafeManual && m_appUpdate.Enabled))
					                      		&& m_appUpdate.Mode != UpdateMode2.Manual && m_appUpdate.Mode != UpdateMode2.None,
					                      	FileServer = m_appUpdate.FileServer == null ? null : m_appUpdate.FileServer.FullName,
					                      	UpdateServer = ResolveUpdateServer(m_appUpdate),
					                      	UpdateServerPort = ResolveUpdateServerPort(m_appUpdate),
					                      	UpdateServerTimeout = m_appUpdate.UpdateServer.Timeout,
					                      	UpdateMode = ResolveUpdateMode(m_appUpdate),
					                      	ShowSelectVersionDialog = m_appUpdate.ShowSelectVersionDialog,
					                      	UseCredentials = m_appUpdate.Credentials.Enabled,
					                      	CredentialsUserName = m_appUpdate.Credentials.UserName,
					                      	CredentialsUserPassword = m_appUpdate.Credentials.UserPassword,
				                      	};

				if (loginUpdateSettings.UpdateMode == UPD_MODE_DAILY ||
				    loginUpdateSettings.UpdateMode == UPD_MODE_PERIOD) 
				{
					// For daily and periodic schedules the time comes from the first scheduled
					// task, converted through its string form into a time of day.
					loginUpdateSettings.UpdateTime =
						Convert.ToDateTime(m_appUpdate.Schedule.Tasks[0].Time.ToString()).TimeOfDay;
				}
			}

			// The source type is written before the source details are checked, so a false return
			// below leaves the new type in place.
			m_appUpdate.UpdateSourceType = (UpdateSourceType)loginUpdateSettings.DataSource;
            switch (loginUpdateSettings.DataSource)
			{
				case UpdateDataSource.None:
				break;
				case UpdateDataSource.FileServer:
					DirectoryInfo directoryInfo = GetUpdateFileServerParams(loginUpdateSettings);
					if (directoryInfo == null)
					{
						return false;
					}
					m_appUpdate.FileServer = directoryInfo;
				break;
				case UpdateDataSource.WebService:
					ConnectionParams connectionParams = GetUpdateServerParams(loginUpdateSettings);
					if (connectionParams == null)
					{
						return false;
					}
					m_appUpdate.UpdateServer = connectionParams;
				break;
			} // switch (updateSourceType)

            if (loginUpdateSettings.AutoMode)
            {
                // Maps the form's mode numbers onto the updater: 0 becomes SafeManual, 1 becomes
                // Manual, 2 a daily schedule on all days at UpdateTime, and 3 an interval schedule
                // of UpdateTime. Any other value, such as -1, leaves Mode unchanged.
                switch (loginUpdateSettings.UpdateMode)
                {
                    case UPD_MODE_ONSTART:
                        m_appUpdate.Mode = UpdateMode2.SafeManual;
                        break;

                    case UPD_MODE_AFTERSTART:
                        m_appUpdate.Mode = UpdateMode2.Manual;
                        break;

                    case UPD_MODE_DAILY:
                    case UPD_MODE_PERIOD:
                        if (loginUpdateSettings.UpdateMode == UPD_MODE_DAILY)
                        {
                            m_appUpdate.Mode = UpdateMode2.Schedule;
                            m_appUpdate.Schedule = new DailySchedule(loginUpdateSettings.UpdateTime, UpdateScheduleDays.All);
                        }
                        else
                        {
                            m_appUpdate.Mode = UpdateMode2.Schedule;
                            m_appUpdate.Schedule = new IntervalSchedule(loginUpdateSettings.UpdateTime);
                        }
                        break;
                }
                m_appUpdate.ShowSelectVersionDialog = loginUpdateSettings.ShowSelectVersionDialog;
            }
            else
            {
                m_appUpdate.Mode = UpdateMode2.None;
            }

            // Credentials are copied whether or not automatic updating is on.
            m_appUpdate.Credentials.Enabled = loginUpdateSettings.UseCredentials;
            m_appUpdate.Credentials.UserName = loginUpdateSettings.CredentialsUserName;
            m_appUpdate.Credentials.UserPassword = loginUpdateSettings.CredentialsUserPassword;
            return true;
        }

		/// <summary>
		/// Inverse of the mapping in SetAppUpdateConfiguration, giving a number for the update-mode
		/// selector. None and enabled SafeManual both give 0; a disabled SafeManual or a schedule
		/// of another type gives -1. None still turns back into None, because AutoMode is false for
		/// it.
		/// </summary>
		private int ResolveUpdateMode(AppUpdate appUpdate)
		{
			switch (appUpdate.Mode)
			{
				case UpdateMode2.None:
					return UPD_MODE_ONSTART;

				case UpdateMode2.Manual:
					return UPD_MODE_AFTERSTART;

				case UpdateMode2.SafeManual:
					return !appUpdate.Enabled ? -1 : UPD_MODE_ONSTART;

				case UpdateMode2.Schedule:
					return appUpdate.Schedule is DailySchedule
					       	? UPD_MODE_DAILY
					       	: appUpdate.Schedule is IntervalSchedule
					       	  	? UPD_MODE_PERIOD
					       	  	: -1;
			}

			return -1;
		}

		private DirectoryInfo GetUpdateFileServerParams(LoginUpdateSettings loginUpdateSettings)
		{
			string fileServerAddress = loginUpdateSettings.FileServer;
			if (string.IsNullOrEmpty(fileServerAddress))
			{
				ErrorHelper.ShowError("Не указан каталог с обновлениями.");
				return null;
			}

			// Only emptiness is checked here; the directory is not required to exist.
			return new DirectoryInfo(fileServerAddress);
		}

		private ConnectionParams GetUpdateServerParams(LoginUpdateSettings loginUpdateSettings)
		{
			string updateServer = loginUpdateSettings.UpdateServer;
			int? updateServerPort = loginUpdateSettings.UpdateServerPort;
			int? updateServerTimeout = loginUpdateSettings.UpdateServerTimeout;

			ConnectionParams connectionParams = null;
			bool ok = false;
			// The address, port and timeout must all be present. Only a malformed URI is caught
			// below; other exceptions from building the address propagate to the caller.
			if (!string.IsNullOrEmpty(updateServer) && updateServerPort.HasValue && updateServerTimeout.HasValue)
			{
				try
				{
					connectionParams = new ConnectionParams
					        {
					        	Address = new UriBuilder(updateServer.Trim().Replace('\\', '/'))
					        	          	{
					        	          		Port = updateServerPort.Value
					        	          	},
					        	Timeout = updateServerTimeout.Value,
					        	UseProxy = CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseProxy
					        };
					ok = true;
				}
				catch (UriFormatException)
				{
				}
			}

			if (!ok)
			{
				ErrorHelper.ShowError("Некорректное значение в поле Сервер обновлений");
				return null;
			}

			// The proxy details are copied only when the global UseProxy option is on. An empty
			// proxy setting gives a blank builder, and an unparsable one aborts with an error.
			if (connectionParams.UseProxy)
			{
				if (string.IsNullOrEmpty(CustomSettings<SystemSettings, PlatformConfigSection>.Config.ProxyServer))
				{
					connectionParams.Proxy.Address = new UriBuilder();
				}
				else
				{
					try
					{
						connectionParams.Proxy.Address = new UriBuilder(CustomSettings<SystemSettings, PlatformConfigSection>.Config.ProxyServer);
					}
					catch
					{
						ChooseBox.ShowError(
							"Некорректное значение в поле Прокси-сервер", "Ошибка");
						return null;
					}
				}

				connectionParams.Proxy.UseDefaultWebProxy = CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseDefaultProxy;
				// Local addresses also go through the proxy, and the proxy login and password come
				// from Config.
				connectionParams.Proxy.BypassProxyOnLocal = false;
				connectionParams.Proxy.Login = CustomSettings<SystemSettings, PlatformConfigSection>.Config.ProxyLogin;
				connectionParams.Proxy.Password = CustomSettings<SystemSettings, PlatformConfigSection>.Config.ProxyPassword;
			}

			return connectionParams;
		}

		/// <summary>
		/// Runs the delegate and returns its result. On an exception it logs, shows or does both
		/// according to the mode and returns default(TResult), which is false for bool, so callers
		/// can read a false result as failure. LogErrorMode.None swallows the exception silently.
		/// </summary>
		private TResult TryExecuteWithResult<TResult>(Func<TResult> executor, string errorMessage, LogErrorMode logErrorMode)
		{
			try
			{
				return executor();
			}
			catch (Exception ex)
			{
				switch(logErrorMode)
				{
					case LogErrorMode.Log:
						ErrorHelper.LogError(errorMessage, ex);
						break;
					case LogErrorMode.Show:
						ErrorHelper.ShowError(errorMessage, ex);
						break;
					case LogErrorMode.ShowAndLog:
						ErrorHelper.ShowAndLogError(errorMessage, ex);
						break;
				}

				return default(TResult);
			}
		}

		private void TryExecute(Action executor, string errorMessage, LogErrorMode logErrorMode)
		{
			try
			{
				executor();
			}
			catch (Exception ex)
			{
				switch(logErrorMode)
				{
					case LogErrorMode.Log:
						ErrorHelper.LogError(errorMessage, ex);
						break;
					case LogErrorMode.Show:
						ErrorHelper.ShowError(errorMessage, ex);
						break;
					case LogErrorMode.ShowAndLog:
						ErrorHelper.ShowAndLogError(errorMessage, ex);
						break;
				}
			}
		}

		/// <summary>
		/// Reloads the profile list from the profile manager, reporting failures. With rebind set,
		/// it refills the combo and then puts back the typed profile name, but only when a profile
		/// with that name still exists.
		/// </summary>
		private void LoadConfigurationProfiles(bool rebind)
		{
			this.TryExecute(
				() => 
					CustomSettings<SystemSettings, PlatformConfigSection>.Instance.ConfigurationProfileManager.LoadConfigurationProfiles(),
				"Ошибка загрузки списка профилей", 
				LogErrorMode.ShowAndLog);

			if (rebind && this.loginSettingsControl != null)
			{
				var currentProfile = this.loginSettingsControl.Profile.Text;

				// FillProfiles clears the combo text, so the current name is read beforehand.
				this.FillProfiles();

				if (!string.IsNullOrEmpty(currentProfile))
				{
					bool isProfileNameExists = 
						CustomSettings<SystemSettings, PlatformConfigSection>.Instance.ConfigurationProfileManager.HasProfileName(currentProfile);

					if (isProfileNameExists)
					{
						try
						{
							this.loginSettingsControl.Profile.Text = currentProfile;
						}
						finally
						{
						}

					}
				}
			}
		}

		/// <summary>
		/// Saves the current Config as the profile named by profileKey (null when no name is known)
		/// and reloads the list only when the save did not throw.
		/// </summary>
		private void ReloadConfigurationProfiles(string profileKey, string messageError)
		{
			Func<bool> executor = () =>
				{
					CustomSettings<SystemSettings, PlatformConfigSection>.Instance.ConfigurationProfileManager.
						SaveConfigurationProfiles(profileKey, CustomSettings<SystemSettings, PlatformConfigSection>.Config);

					return true;
				};

			bool result = this.TryExecuteWithResult(executor, messageError, LogErrorMode.ShowAndLog);

			if (result)
			{
				this.LoadConfigurationProfiles(true);
			}
		}

		/// <summary>
		/// Each profile name is added as a combo item in the order the manager's Profiles
		/// collection enumerates them.
		/// </summary>
		private void FillProfiles()
		{
			this.loginSettingsControl.Profile.Items.Clear();
			this.loginSettingsControl.Profile.Text = string.Empty;

			foreach (KeyValuePair<string, PlatformConfigSection> profile in
				CustomSettings<SystemSettings, PlatformConfigSection>.Instance.ConfigurationProfileManager.Profiles)
			{
				this.loginSettingsControl.Profile.Items.Add(profile.Key);
			}
		}

		private void InitProfileControl()
		{
			loginSettingsControl.btnProfiles.BackgroundImage = ResourceProvider.ResourceProvider.LoadImage("settings");

			// The handlers are attached before FillProfiles, so clearing the text there already
			// goes through Profile_TextChanged and FixProfileKey.
			this.loginSettingsControl.Profile.TextChanged += this.Profile_TextChanged;
			this.loginSettingsControl.Profile.KeyPress += this.Profile_KeyPress;
			this.loginSettingsControl.Profile.SelectedValueChanged += this.Profile_SelectionChanged;

			this.FillProfiles();

			try
			{
				// A start-up profile name is selected when it is in the list and otherwise just
				// typed into the combo; either way its characters are then checked.
				if (!string.IsNullOrEmpty(SmartApplication.Context.InitialProfileName))
				{
					var profileIndex =
						this.loginSettingsControl.Profile.Items.IndexOf(SmartApplication.Context.InitialProfileName);
					if (profileIndex >= 0)
					{
						loginSettingsControl.Profile.SelectedIndex = profileIndex;
					}
					else
					{
						loginSettingsControl.Profile.Text = SmartApplication.Context.InitialProfileName;
					}

					this.FixProfileKey();
				}
			}
			finally
			{
			}

		}

		private char[] FindInvalidChars(string profileKey)
		{
			var invalidChars = PathHelper.CheckInvalidFileNameChars(profileKey);
			// Returns null rather than an empty array when the name is valid, which the callers
			// test for.
			return invalidChars.Length != 0 ? invalidChars : null;
		}

		private void ShowInvalidCharsTooltip()
		{
			if (loginSettingsControl != null)
			{
			}
		}

		/// <summary>
		/// Returns true when the profile name is empty or valid. When the name has characters not
		/// allowed in file names and the settings control exists, the text is replaced by the
		/// corrected name and false is returned, so LoginStart stops and the user sees the change.
		/// Setting the text fires Profile_TextChanged, which runs this check once more on the
		/// corrected name.
		/// </summary>
		private bool FixProfileKey()
		{
			var profileKey = (this.loginSettingsControl == null) ? SmartApplication.Context.InitialProfileName 
				: this.loginSettingsControl.Profile.Text;

			if (!string.IsNullOrEmpty(profileKey))
			{
				var invalidChars = this.FindInvalidChars(profileKey);

				if (invalidChars == null)
				{
					return true;
				}

				this.ShowInvalidCharsTooltip();

                if (this.loginSettingsControl != null)
                {
                    this.loginSettingsControl.Profile.Text =
                        ConfigurationProfileManagerMixin.FixProfileKey(profileKey, invalidChars);
                    return false;
                }

			}

			return true;
		}

		private void btnProfiles_Click(object sender, EventArgs e)
		{
			// The save result is ignored, and the profile list is reloaded even when validation
			// failed.
			this.SaveConfiguration(ValidationSettings.ExceptUserNameAndPassword);
			this.ReloadConfigurationProfiles(null, "Ошибка обновления списка профилей");
		}

		private void Profile_SelectionChanged(object sender, EventArgs e)
		{
			// The profile name is read from the selected item's data value; an empty name leaves
			// the settings untouched.
			string selectedProfileName = (string)this.loginSettingsControl.Profile.SelectedItem.DataValue;
			// попробуем загрузить профиль
			if (string.IsNullOrEmpty(selectedProfileName))
			{
				return;
			}

			// Applies the chosen profile to both Config and the updater, then rebinds every
			// control on the form with bindings cleared first, refreshes the settings that can't
			// be bound, and re-runs InitSettings so the password, data source and offline prompt
			// match the profile.
			MonoConfigurationProfileManagerMixin.ApplyProfile(CustomSettings<SystemSettings, PlatformConfigSection>.Instance.ConfigurationProfileManager, 
				selectedProfileName, CustomSettings<SystemSettings, PlatformConfigSection>.Config, this.AppUpdate);

			BindSettings(this, true);
			if(this.loginSettingsControl!=null)
				this.loginSettingsControl.RefreshUnbindableSettings();

			this.InitSettings();
		}

		private void Profile_TextChanged(object sender, EventArgs e)
		{
			this.FixProfileKey();
		}

		private void Profile_KeyPress(object sender, MonoKeyPressEventArgs e)
		{
			// Each typed character is checked on its own; setting Handled for an invalid one drops
			// the keystroke before it reaches the text.
			var errorMessage = this.FindInvalidChars(e.KeyChar.ToString(CultureInfo.InvariantCulture));

			if (errorMessage != null)
			{
				this.ShowInvalidCharsTooltip();
			}

			e.Handled = !(errorMessage == null);
		}

		private void SmartApplication_OfflineSwitch(object sender, OfflineSwitchedEventArgs e)
		{
			if(this.loginSettingsControl!=null)
			{
				// The checkbox reloads its value from Config through its first binding, and its
				// text turns brown while offline and returns to the default colour otherwise.
				this.loginSettingsControl.IsOffline.DataBindings[0].ReadValue();
				this.loginSettingsControl.IsOffline.ForeColor = !e.IsOffline ? Color.Empty : System.Drawing.Color.Brown;
			}
		}

		private void IsOffline_CheckedChanged(object sender, EventArgs e)
		{
			// Any manual toggle of offline mode means the user has made a choice, so LoginStart
			// won't ask again.
			m_showOfflineWarning = false;
		}

        private void uceUseNTLM_CheckedChanged(object sender, EventArgs e)
        {
            this.SettingsChanges |= LoginSettingsChanges.UseNTLM;
        }

        /// <summary>
        /// Draws the product name centred over the banner image, falling back to the application's
        /// product name when none is configured. The font starts at 25 points and shrinks by one
        /// point while the text is wider than the form; each replaced font is disposed.
        /// </summary>
        private void productPictureBox_Paint(object sender, PaintEventArgs e)
        {
            string productName = !String.IsNullOrEmpty(CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserApplicationName) ? CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserApplicationName : Application.ProductName;

            var g = e.Graphics;
            var fontSize = 25;

            var productNameFont = new Font("Tahoma", fontSize, FontStyle.Bold);
            while (g.MeasureString(productName, productNameFont).Width > (Width) && fontSize > 0)
            {
                fontSize--;
                productNameFont.Dispose();
                productNameFont = new Font("Tahoma", fontSize, FontStyle.Bold);
            }

            // Centring uses the form's width, not the picture box's. For example, with a 374 px
            // form and 300 px of text, x = (374 − 300) / 2 = 37.
            var xPosition = (this.Width - (int)g.MeasureString(productName, productNameFont).Width) / 2;
            var yPosition = (this.productPictureBox.Height - (int)g.MeasureString(productName, productNameFont).Height) / 2;

			// A black copy offset by 2 px is drawn first and the white text over it, which gives a
			// drop shadow.
			using (SolidBrush shadowBrush = new SolidBrush(Color.Black))
			{
				g.DrawString(productName, productNameFont, shadowBrush, xPosition+2, yPosition+2);
			}

			using (SolidBrush textBrush = new SolidBrush(Color.White))
			{
				g.DrawString(productName, productNameFont, textBrush, xPosition, yPosition);
			}

			productNameFont.Dispose();
        }

        private void Password_TextChanged(object sender, EventArgs e)
        {
            this.SettingsChanges |= LoginSettingsChanges.Password;
        }

		/// <summary>
		/// Закрытие формы
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
		    this.FireCancelLogin(new EventArgs());
		}

		public override void CloseView()
		{
			// The updater's ControlOwner is cleared before the base class closes the view.
			m_appUpdate.ControlOwner = null;
			base.CloseView();
		}

		/// <summary>
        /// Нажатие кнопки вход
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
			this.LoginStart();
        }

        /// <summary>
        /// Нажатие кнопки "Параметры>>"
        /// </summary>
		private void btnParameters_Click(object sender, EventArgs e)
		{
			// The toggle is ignored in splash mode. Going from detailed to compact first saves the
			// configuration without the user name and password checks, and if that fails the form
			// stays detailed so the error can be corrected.
			if (m_visualMode != LoginVisualMode.Splash)
			{
				LoginVisualMode visualMode = m_visualMode == LoginVisualMode.Compact
				                             	? LoginVisualMode.Detailed
				                             	: LoginVisualMode.Compact;

				// Попробовать сохранить конфигурацию до изменения визуального режима
				if (visualMode != LoginVisualMode.Detailed)
				{
					if (!SaveConfiguration(ValidationSettings.ExceptUserNameAndPassword))
					{
						return;
					}
				}

				ApplyVisualMode(visualMode);
			}
		}

		#region Implementation of IView

		/// <summary>
		/// Создать представление
		/// </summary>
        [DebuggerStepThrough]
		public override void Draw(IViewState viewState)
		{
			// Stores the view state for ResolveLoginSettingsControl and hooks painting, keys and
			// closing. The Draw event fires at once, while the Opened event is deferred until the
			// form is shown and carries the same view state.
			m_systemSettingsViewState = (SystemSettingsViewState)viewState;

			productPictureBox.Paint += productPictureBox_Paint;

			KeyDown += LoginView_KeyDown;
            FormClosed += OnFormViewClosed;

			FireViewEvent(new DrawViewEventArgs(OutcomeInfo));
            this.Shown += (sender,args)=>FireViewEvent(new OpenedViewEventArgs(OutcomeInfo, viewState));
		}

		#endregion

        public void SetFileDownloadMode(TransferMode mode)
        {
           
        }

        #region Logic

			/// <summary>
			/// The login sequence: fix the profile name, refuse offline mode when caching is
			/// disabled, save the full configuration with all checks, ask about offline mode when
			/// required, rebuild the connection settings with the typed password, and then raise
			/// StartLogin. Any failing step returns with the form still editable.
			/// </summary>
			private void LoginStart()
			{
				if (!FixProfileKey())
				{
					return;
				}
				// A cache type of -1 is the value SetupAttributes uses when the caching option is
				// hidden, and offline work needs a cache.
				if ((CustomSettings<SystemSettings, PlatformConfigSection>.Config.CacheStorageType == (CacheStorageType)(-1)) && CustomSettings<SystemSettings, PlatformConfigSection>.Config.IsOffline)
				{
					ChooseBox.Show("Работа в автономном режиме возможна только при включенном кэшировании", "Внимание", ChooseIcons.Warning);
					return;
				}

				try
				{
					if (!SaveConfiguration(ValidationSettings.All))
						return;
				}
				catch (Exception ex)
				{
					ErrorHelper.ShowAndLogError("Ошибка сохранения конфигурации", ex);
					return;
				}

				//Если включен автономный режим, то отобразим диалоговое окно с сообщением, где будет выбор - как хотим подключиться: автономно или нет
				if (m_showOfflineWarning && CustomSettings<SystemSettings, PlatformConfigSection>.Config.IsOffline)
				{
					// A result of 1 turns offline mode off and connects to the server, 2 keeps
					// offline mode, and any other result cancels the login. The last argument is
					// passed as 2.
					switch (ChooseBox.Show("Включен автономный режим. Чтобы продолжить работу в этом режиме, выберите \"Автономно\".", "Внимание", ChooseIcons.Question,
						"Подключиться;Автономно;Отмена", 2))
					{
						case 1:
							CustomSettings<SystemSettings, PlatformConfigSection>.Config.IsOffline = false;
							break;
						case 2:
							break;
						default:
							return;
					}
				}

				ApplicationContext.Current.ConnectionSettings.Initialize();
				ApplicationContext.Current.ConnectionSettings.Password = briefRegistrationControl.utePassword.Text;

				try
				{
					// Settings are locked only for an online connection. If raising StartLogin
					// throws, they are unlocked again and the error is shown.
					if (!CustomSettings<SystemSettings, PlatformConfigSection>.Config.IsOffline)
						this.DisableSettingsChanging();

					FireStartLogin(new EventArgs());
				}
				catch (Exception ex)
				{
					this.EnableSettingsChanging();
					ErrorHelper.ShowAndLogError("Ошибка запуска подключения", ex);
					return;
				}
			}

		/// <summary>
		/// Установить имя и пароль по умолчанию
		/// </summary>
		public void SetLoginAndPassword()
		{
			DisableAll();
			labelProgress.Text = "Загрузка...";
			labelProgress.Refresh();

			bool needEnableAll = true;

			try
			{
				needEnableAll = !SetLoginAndPasswordInternal();
			}
			catch (Exception ex)
			{
				ErrorHelper.ShowAndLogError("Ошибка установки имени пользователя и пароля", ex);
			}
			finally
			{
				if (needEnableAll)
					EnableAll();
			}
		}

		/// <summary>
		/// Offline, the typed user must exist in the local history and its stored hash must equal
		/// the hash of the user name and current password. Online, that hash is written to Config,
		/// the configuration is saved (failures are only logged), and the user, server and database
		/// are added to their local histories, each of which is then saved.
		/// </summary>
		private bool SetLoginAndPasswordInternal()
		{
			if (briefRegistrationControl != null)
			{
                briefRegistrationControl.utePassword.Text = ApplicationContext.Current.ConnectionSettings.Password;
			}

			if (CustomSettings<SystemSettings, PlatformConfigSection>.Config.IsOffline)
			{
				LocalUser localUser = m_localUsers.GetItem(CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserName);

				if (localUser != null)
				{
					if (localUser.Password !=
						RegistrationModel.GetPasswordHashCode(CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserName, ApplicationContext.Current.ConnectionSettings.Password))
					{
						ErrorHelper.ShowError(MSG_ERR_PASSWORD_WRONG);
						return false;
					}
				}
				else
				{
					ErrorHelper.ShowError(MSG_ERR_UNKNOWN_USER);
					return false;
				}
			}
			else // Подключение к серверу
			{
				CustomSettings<SystemSettings, PlatformConfigSection>.Config.Password =
					RegistrationModel.GetPasswordHashCode(CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserName, ApplicationContext.Current.ConnectionSettings.Password);

				try
				{
					// A failure to save here is logged but doesn't stop the login, and the local
					// histories are still updated.
					CustomSettings<SystemSettings, PlatformConfigSection>.Instance.SaveConfiguration();
				}
				catch (Exception ex)
				{
					ErrorHelper.LogError(
						"StartUp: Ошибка сохранения конфигурации", ex);
				}
				m_localUsers.AddItem(
					new LocalUser
						{
							Name = CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserName,
							Password = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Password,
							Id = ApplicationContext.Current.ConnectionSettings.UserId
						});
				m_localUsers.Save();

				m_localServers.AddItem(
					new LocalDbServer
						{
							Name = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Server,
							DataSourceType = (int) CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataSourceType
						});
				m_localServers.Save();

				m_localDatabases.AddItem(
					new LocalDatabase
						{
							Name = CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataBase,
							Server = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Server
						});
				m_localDatabases.Save();
			}

		    return true;
		}

		public void LoginProgress(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			// The progress text is the UserState object of the report, and Refresh repaints the
			// label at once.
			labelProgress.Text = e.UserState.ToString();
			labelProgress.AutoSize = true;
			labelProgress.Refresh();
		}

		public void DisableAll()
		{
			this.DisableSettingsChanging();

			btnCancel.Enabled = false;
			btnParameters.Enabled = false;
			
		}

		public void EnableAll()
		{
			this.EnableSettingsChanging();

			btnCancel.Enabled = true;
			btnParameters.Enabled = true;
		}

		public void DisableSettingsChanging()
		{
			this.SetEnabled(false);
		}

		/// <summary>
		/// When the form is still in splash mode, it first opens the detailed layout if offline
		/// mode is on and the compact one otherwise, so a failed or cancelled auto-run login leaves
		/// editable fields.
		/// </summary>
		public void EnableSettingsChanging()
		{
			if (m_visualMode == LoginVisualMode.Splash)
			{
				ApplyVisualMode(CustomSettings<SystemSettings, PlatformConfigSection>.Config.IsOffline
				                	? LoginVisualMode.Detailed
				                	: LoginVisualMode.Compact);
			}

			SetEnabled(true);
		}

		public void ShowHtmlDialog(string str)
		{

		}

		public void AfterCancelLogin()
		{
			// A cancel from the splash layout closes the view; in any other layout the form
			// becomes editable again.
			if (m_visualMode == LoginVisualMode.Splash)
			{
				CloseView();
			}
			else
			{
				this.EnableSettingsChanging();
			}
		}

		#endregion

		#region Static Helpers

		/// <summary>
		/// Returns defaultValue for a null or empty address and exceptionValue when the resolver
		/// throws for any reason. The overload below uses one value for both cases.
		/// </summary>
		private static T ResolveUri<T>(string server, T defaultValue, T exceptionValue, Func<string, T> resolver)
		{
			if (string.IsNullOrEmpty(server))
			{
				return defaultValue;
			}

			try
			{
				return resolver(server);
			}
			catch
			{
			}

			return exceptionValue;
		}

		private static T ResolveUri<T>(string server, T defaultValue, Func<string, T> resolver)
		{
			return ResolveUri(server, defaultValue, defaultValue, resolver);
		}

		internal static string ResolveCacheServer(PlatformConfigSection platformConfigSection)
		{
			// Отделил Scheme + authority (в случае net.tcp == host:port), чтобы удобнее обрабатывать, не путаясь в слэшах.
			return ResolveUri(
				platformConfigSection.CacheServer,
				"net.tcp://localhost/",
				platformConfigSection.CacheServer,
				s => {
						 var uri = new Uri(s);
						 return uri.Scheme + Uri.SchemeDelimiter + uri.Host + uri.PathAndQuery;
				});
		}

		internal static int ResolveCacheServerPort(PlatformConfigSection platformConfigSection)
		{
			return ResolveUri(platformConfigSection.CacheServer, 12345, s => new Uri(s).Port);
		}

		/// <summary>
		/// Same split as for the cache server, but an empty or unparsable value is returned
		/// unchanged, and ResolveAppServerPort then gives 0.
		/// </summary>
		internal static string ResolveAppServer(PlatformConfigSection platformConfigSection)
		{
			// Отделил Scheme + authority (в случае net.tcp == host:port), чтобы удобнее обрабатывать, не путаясь в слэшах.
			return ResolveUri(
				platformConfigSection.AppServer,
				platformConfigSection.AppServer,
				s =>
					{
						var uri = new Uri(s);
						return uri.Scheme + Uri.SchemeDelimiter + uri.Host + uri.PathAndQuery;
					});
		}

		internal static int ResolveAppServerPort(PlatformConfigSection platformConfigSection)
		{
			return ResolveUri(platformConfigSection.AppServer, 0, s => new Uri(s).Port);
		}

		internal static string ResolveProxyServer(PlatformConfigSection platformConfigSection)
		{
			return ResolveUri(platformConfigSection.ProxyServer, platformConfigSection.ProxyServer, s => new UriBuilder(s).Host);
		}

		internal static int ResolveProxyServerPort(PlatformConfigSection platformConfigSection)
		{
			return ResolveUri(platformConfigSection.ProxyServer, 0, s => new UriBuilder(s).Port);
		}

		/// <summary>
		/// The scheme, host and path of the updater's address, with trailing slashes removed; a
		/// blank result becomes a fixed local address, for which ResolveUpdateServerPort returns
		/// 80.
		/// </summary>
		internal static string ResolveUpdateServer(AppUpdate appUpdate)
		{
			string updateServer =
				appUpdate.UpdateServer.ToSafeString(UriComponents.Scheme | UriComponents.Host | UriComponents.Path)
					.TrimEnd('/');

			if (string.IsNullOrEmpty(updateServer.Trim()))
			{
				updateServer = "http://localhost/updateservice/";
			}

			return updateServer;
		}

		internal static int ResolveUpdateServerPort(AppUpdate appUpdate)
		{
			string updateServer =
				appUpdate.UpdateServer.ToSafeString(UriComponents.Scheme | UriComponents.Host | UriComponents.Path)
					.TrimEnd('/');

			int updateServerPort = appUpdate.UpdateServer.Address.Port;

			if (string.IsNullOrEmpty(updateServer.Trim()))
			{
				updateServerPort = 80;
			}

			return updateServerPort;
		}

		/// <summary>
		/// Resolves the configured certificate through the crypto service, which is disposed after
		/// the lookup. It warns when the certificate is close to expiry and returns the configured
		/// value only when a client certificate is still needed after the warning check, which
		/// receives that flag by reference. Otherwise, and when no certificate is set or found, it
		/// returns an empty string.
		/// </summary>
		private static string ResolveCertificate(PlatformConfigSection platformConfigSection)
		{
			bool needClientCertificate;
			X509Certificate2 certificate;
			if (string.IsNullOrEmpty(platformConfigSection.Certificate))
				return string.Empty;
			
			using (var service = CryptoProvider.Resolve(new CryptoSettings()))
			{
				certificate = service.GetCertificate(platformConfigSection.Certificate, out needClientCertificate);
			}

		    if (certificate == null)
		        return string.Empty;

            // Предупреждения об истекающих сертификатах
            string certificateWarning = BaseCryptoService.GetWarningMessageBeforeCertEnd(
                "Срок действия сертификата SSL", certificate.NotAfter, CustomSettings<SystemSettings, PlatformConfigSection>.Config.NumDaysWarnBeforeCertEnd,
                ref needClientCertificate);
            if (!string.IsNullOrEmpty(certificateWarning))
            {
                ChooseBox.Show(
                    certificateWarning,
                    CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserApplicationName,
                    ChooseIcons.Warning);
            }

		    return !needClientCertificate ? 
                string.Empty : platformConfigSection.Certificate;
		}

        #endregion

	    #region UI

        /// <summary>
        /// Virtual, so a derived view can supply its own settings control. The control gets the
        /// view state's settings section and the server and database histories, and its offline
        /// checkbox, tab selection and profiles button are wired to this form.
        /// </summary>
        protected virtual Controls.LoginSettingsControl ResolveLoginSettingsControl()
        {
            var loginSettingsControl = new LoginSettingsControl(this,
                m_systemSettingsViewState == null ? null : m_systemSettingsViewState.PlatformConfigSection,
                m_localServers, m_localDatabases)
                                    {
                                        AutoSize = true,
                                        Location = new Point(0, 0),
                                        Dock = MonoDockStyle.Fill,
                                        Name = "loginSettingsControl",
                                        TabIndex = 0
                                    };

            loginSettingsControl.IsOffline.CheckedChanged += new EventHandler(IsOffline_CheckedChanged);
            loginSettingsControl.tcLoginSettings.Selected +=
                new TabControlEventHandler(
                    tcLoginSettings_Selected);

            loginSettingsControl.btnProfiles.Click += new EventHandler(btnProfiles_Click);

            return loginSettingsControl;
        }

        /// <summary>
        /// Binds each Config property to the control of the same name found anywhere under
        /// rootControl. Check editors bind Checked and text and combo editors bind Text, and every
        /// binding writes back to Config as soon as the property changes. Browsable properties in
        /// the caching category are skipped. With rebind set, existing bindings are cleared first,
        /// as Profile_SelectionChanged requires.
        /// </summary>
        internal static void BindSettings(MonoControl rootControl, bool rebind)
		{
			Loggers.Main.DebugFormat("Связывание настроек с элементами управления: начало");

            PropertyInfo[] props = CustomSettings<SystemSettings, PlatformConfigSection>.Config.GetType().GetProperties();

            foreach (var prop in props)
			{
				var categoryAttribute = Attribute.GetCustomAttribute(prop, typeof(CategoryAttribute));
                var ksAttribute = Attribute.GetCustomAttribute(prop, typeof(KSAttribute));

				if (categoryAttribute != null && "Кэширование".Equals(((CategoryAttribute) categoryAttribute).Category, StringComparison.OrdinalIgnoreCase)
					&& ksAttribute != null && ((KSAttribute) ksAttribute).Browsable)
				{
					continue;
				}

                Loggers.Main.DebugFormat("Связывание настройки {0}", prop.Name);

                // SingleOrDefault throws when more than one control under the root has the
                // property's name, so control names must be unique within the tree.
                var c = rootControl.Controls.Find(prop.Name, true).SingleOrDefault();

                if (c != null)
					if (c is MonoCheckEditor || c is MonoTextEditor || c is MonoComboEditor)
					{
						Loggers.Main.DebugFormat("Элемент управления {0}", GetHierarchyName(c));

						if (rebind)
							c.DataBindings.Clear();

						var propertyName = (!(c is MonoCheckEditor))
							? "Text" : "Checked";

						var binding = c.DataBindings.Add(propertyName,
							CustomSettings<SystemSettings, PlatformConfigSection>.Config, prop.Name);

						binding.DataSourceUpdateMode = MonoDataSourceUpdateMode.OnPropertyChanged;
					}
			}

			Loggers.Main.DebugFormat("Связывание настроек с элементами управления: окончание");
		}

		/// <summary>
		/// Builds a dotted path from the root down, for example "LoginView.mainPanel.UserName", by
		/// inserting each parent's name at the front and trimming the trailing dot.
		/// </summary>
		private static string GetHierarchyName(MonoControl control)
		{
			var result = new StringBuilder();

			while (control != null)
			{
				result.Insert(0, string.Format("{0}.", control.Name));
				control = control.Parent;
			}

			return result.ToString().Trim('.');
		}

    	internal static void Control_Enter(object sender, EventArgs e)
        {
            var focusedControl = sender as MonoTextEditor;

            if (focusedControl != null)
            {
            }
        }

        #endregion

        /// <summary>
        /// Sets up the fixed layout: a 70 px banner docked at the top, a 56 px buttons panel at the
        /// bottom and the main panel filling the rest. ApplyVisualMode's height and position
        /// arithmetic starts from these sizes and button positions.
        /// </summary>
        private void InitializeComponent()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginView));
        this.Size = new System.Drawing.Size(374, 472);
        this.mainPanel = new Allabex.Core.MonoControls.MonoPanel();
        this.buttonsPanel = new Allabex.Core.MonoControls.MonoPanel();
        this.productPictureBox = new Allabex.Core.MonoControls.MonoPictureBox();
        this.labelProgress = new Allabex.Core.MonoControls.MonoLabel();
        this.groupBoxMain = new Allabex.Core.MonoViews.Controls.KSSeparatorLine();
        this.btnOK = new Allabex.Core.MonoControls.Misc.MonoButton();
        this.btnCancel = new Allabex.Core.MonoControls.Misc.MonoButton();
        this.btnParameters = new Allabex.Core.MonoControls.Misc.MonoButton();

        // 
        // productPictureBox
        // 
        this.productPictureBox.Name = "productPictureBox";
        this.productPictureBox.Size = new System.Drawing.Size(374, 70);
        this.productPictureBox.Dock = MonoDockStyle.Top;
        this.productPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("productPictureBox.Image")));
        this.productPictureBox.Margin = new Allabex.Core.MonoControls.MonoPadding(4, 4, 4, 4);
        this.productPictureBox.SizeMode = MonoPictureBoxSizeMode.StretchImage;
        this.productPictureBox.TabIndex = 12;
        this.productPictureBox.TabStop = false;
        // 
        // buttonsPanel
        // 
        this.buttonsPanel.Name = "buttonsPanel";
        this.buttonsPanel.Size = new System.Drawing.Size(374, 56);
        this.buttonsPanel.Dock = MonoDockStyle.Bottom;
        this.buttonsPanel.TabIndex = 1;
        // 
        // mainPanel
        // 
        this.mainPanel.Name = "mainPanel";
        this.mainPanel.Size = new System.Drawing.Size(374, 348);
        this.mainPanel.Location = new System.Drawing.Point(0, 70);
        this.mainPanel.Dock = MonoDockStyle.Fill;
        this.mainPanel.TabIndex = 0;
        // 
        // groupBoxMain
        // 
        this.groupBoxMain.Name = "groupBoxMain";
        this.groupBoxMain.Size = new System.Drawing.Size(357, 2);
        this.groupBoxMain.Location = new System.Drawing.Point(8, 0);
        this.groupBoxMain.Orientation = Allabex.Core.MonoControls.MonoOrientation.Horizontal;
        this.groupBoxMain.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
        this.groupBoxMain.TabIndex = 127;
        this.groupBoxMain.TabStop = false;
        // 
        // labelProgress
        // 
        this.labelProgress.Name = "labelProgress";
        this.labelProgress.Size = new System.Drawing.Size(357, 12);
        this.labelProgress.Location = new System.Drawing.Point(8, 5);
        this.labelProgress.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left)));
        this.labelProgress.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.labelProgress.ForeColor = System.Drawing.SystemColors.GrayText;
        this.labelProgress.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.labelProgress.TabIndex = 133;
        this.labelProgress.Text = "Подключение к серверу...";
        this.labelProgress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.labelProgress.BackColor = System.Drawing.Color.Transparent;
        // 
        // btnOK
        // 
        this.btnOK.Name = "btnOK";
        this.btnOK.Size = new System.Drawing.Size(75, 23);
        this.btnOK.Location = new System.Drawing.Point(99, 20);
        this.btnOK.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
        this.btnOK.TabIndex = 1;
        this.btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        this.btnOK.Text = "ОК";
        this.btnOK.Click += new EventHandler(this.btnOK_Click);
        // 
        // btnCancel
        // 
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.Size = new System.Drawing.Size(75, 23);
        this.btnCancel.Location = new System.Drawing.Point(182, 20);
        this.btnCancel.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
        this.btnCancel.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.Cancel;
        this.btnCancel.TabIndex = 2;
        this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        this.btnCancel.Text = "Отмена";
        this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
        // 
        // btnParameters
        // 
        this.btnParameters.Name = "btnParameters";
        this.btnParameters.Size = new System.Drawing.Size(100, 23);
        this.btnParameters.Location = new System.Drawing.Point(265, 20);
        this.btnParameters.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
        this.btnParameters.TabIndex = 3;
        this.btnParameters.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        this.btnParameters.Text = "Параметры >>";
        this.btnParameters.Click += new EventHandler(this.btnParameters_Click);
        // 
        // LoginView
        // 
        this.AcceptButton = this.btnOK;
        this.Controls.Add(this.productPictureBox);
        this.Controls.Add(this.buttonsPanel);
        this.Controls.Add(this.mainPanel);
        this.buttonsPanel.Controls.Add(this.labelProgress);
        this.buttonsPanel.Controls.Add(this.groupBoxMain);
        this.buttonsPanel.Controls.Add(this.btnParameters);
        this.buttonsPanel.Controls.Add(this.btnCancel);
        this.buttonsPanel.Controls.Add(this.btnOK);
        this.FormBorderStyle = Allabex.Core.MonoControls.MonoFormBorderStyle.FixedDialog;
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.StartPosition = Allabex.Core.MonoControls.MonoFormStartPosition.CenterScreen;
        this.Margin = new Allabex.Core.MonoControls.MonoPadding(4, 4, 4, 4);
        this.Name = "LoginView";
        this.Text = "Регистрация в комплексе";
        this.Load += new EventHandler(LoginView_Load);
        this.FormClosing += new Allabex.Core.MonoControls.MonoForm.FormClosingEventHandler(LoginView_FormClosing);
    }

	    #region Types

	        /// <summary>
	        /// Флаги изменения настроек подключения
	        /// </summary>
	        [Flags]
	        internal enum LoginSettingsChanges
	        {
	            /// <summary>
	            /// Each member is a separate bit so the handlers can OR several kinds of change
	            /// into SettingsChanges; Null means nothing changed.
	            /// </summary>
	            Null = 0x00,
	            User = 0x01,
	            Password = 0x02,
	            SqlServer = 0x04,
	            AppServer = 0x08,
	            UseNTLM = 0x10,
	            DirectWorking = 0x20
	        }

			[Flags]
			private enum LogErrorMode : byte
			{
				/// <summary>
				/// ShowAndLog is the combination of both bits (value 3); TryExecute acts on Log,
				/// Show and ShowAndLog, and None does nothing.
				/// </summary>
				None = 0, Log = 1, Show = 2, ShowAndLog = Log | Show
			}

	        internal class LoginConnectionSettings
	        {
				/// <summary>
				/// ProxyPassword and Certificate are copied into Config by Validate only when this
				/// object came from the settings control.
				/// </summary>
				public string ProxyPassword;
				public string Certificate;
				public string AppServer;
				public int AppServerPort;
				public string ProxyServer;
				public int ProxyServerPort;
	        }

			internal class LoginCacheSettings
			{
				/// <summary>
				/// Filled either by the settings control or from Config; BuildCacheLocation reads
				/// only these three values.
				/// </summary>
				public CacheStorageType CacheStorageType;
				public string CacheServer;
				public int CacheServerPort;
			}

			internal class LoginUpdateSettings
			{
                public UpdateDataSource DataSource;

				public bool AutoMode;

				public string FileServer;

				public string UpdateServer;

				public int? UpdateServerPort;

				public int? UpdateServerTimeout;

				/// <summary>
				/// Holds one of the UPD_MODE_* numbers, or -1 when the updater's mode has no
				/// equivalent; in that case the Mode switch in SetAppUpdateConfiguration changes
				/// nothing.
				/// </summary>
				public int UpdateMode;

				/// <summary>
				/// For the daily mode this is the time of day; for the periodic mode it becomes the
				/// interval of the IntervalSchedule.
				/// </summary>
				public TimeSpan UpdateTime;
                
				public bool ShowSelectVersionDialog;

				public bool UseCredentials;

				public string CredentialsUserName;

				public string CredentialsUserPassword;
			}

        #endregion
    }
}
