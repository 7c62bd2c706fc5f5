/*
 * Builds the tabbed login-settings panel and keeps the shared platform configuration in step with
 * what the user picks there. The constructor fills the data-source, server and database combo
 * boxes from the local server and database lists and the current config, then attaches the change
 * handlers. The Connection, Cache and Update tabs and the Misc property grid are created only when
 * their tab is first selected, so the refresh methods do nothing and the TryGet methods return
 * false until then. Picking a server or database writes it straight into the config, flags the
 * change on the login view, and copies it into the update source's connection string once the
 * Update tab exists. Command entries at the end of the server and database lists start on-demand
 * enumeration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Allabex.ApplicationUpdate.Mono;
using Allabex.ApplicationUpdate.Mono.Components.AppUpdate;
using Allabex.Core.Configuration;
using Allabex.Core.Configuration.Attributes;
using Allabex.Core.Data.Client;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.LocalItems;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.PropertyGrid;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Core.Configuration.Update;
using Allabex.DbClient;

namespace Allabex.Core.MonoViews.Controls
{
    using UI;

    public partial class LoginSettingsControl : MonoUserControl
	{
        #region Константы

        /// <summary>
        /// Applied to both the server and database combos in the constructor, replacing the value
        /// of 10 the designer sets on cmbDataBase.
        /// </summary>
        private const int MAX_DROP_DOWN_ITEMS = 20;
        /// <summary>
        /// These command strings are appended after the real names, and the selection handlers
        /// compare the combo Text against them, so a real server or database with exactly this text
        /// would be handled as the command.
        /// </summary>
        private const string ITEM_FOR_SERVER_LOAD = "Определить список серверов...";
        private const string ITEM_FOR_DATABASE_LOAD = "Определить список баз данных...";
        /// <summary>
        /// Stands for the master database; FixUpdateDatabase turns this entry into
        /// DataProvider.GetMasterDatabase for the current data source type before storing it in the
        /// config.
        /// </summary>
        private const string ITEM_FOR_SQL_ADMIN = "master (Sql-Администратор)";
        /// <summary>
        /// Added only when at least one real name precedes it; choosing it in either combo is
        /// ignored by the selection handlers.
        /// </summary>
        private const string ITEM_SEPARATOR = "---------------------------------------------------------------";
        #endregion

        #region Поля

        /// <summary>
        /// Taken from the login view; its password text is copied into the connection settings
        /// before server or database enumeration and before activation.
        /// </summary>
        private readonly BriefRegistrationControl m_briefRegistrationControl;
        private readonly LocalDatabases m_localDatabases;
        private readonly LocalDbServers m_localServers;
        private readonly LoginView m_loginView;
        private readonly PlatformConfigSection m_platformConfigSection;
        private readonly AppUpdate m_appUpdate;
        /// <summary>
        /// Created on first selection of their tab and null until then; every method that touches
        /// them checks for null first.
        /// </summary>
        private CacheSettingsControl m_cacheSettingsControl;
        private ConnectionSettingsControl m_connectionSettingsControl;
        private MonoPropertyGrid m_propertyGrid;
        private UpdateSettingsControl m_updateSettingsControl;

        #endregion

        #region Конструктор

        /// <summary>
        /// InitializeComponent must run first because the rest of the constructor configures the
        /// designer's controls. Each list is filled and its text assigned before its handlers are
        /// attached, so setting the starting values does not write back to the config or raise
        /// change flags.
        /// </summary>
        public LoginSettingsControl(LoginView loginView, PlatformConfigSection platformConfigSection, LocalDbServers localServers,
            LocalDatabases localDatabases)
		{
			InitializeComponent();

            m_briefRegistrationControl = loginView.briefRegistrationControl;
            m_appUpdate = loginView.AppUpdate;
			m_loginView = loginView;
			m_platformConfigSection = platformConfigSection;
			m_localServers = localServers;
			m_localDatabases = localDatabases;

            // The designer names differ from these keys. tcLoginSettings_Selecting switches on
            // these exact names, and SetupAttributes removes the tab keyed "Cache", so both stop
            // matching if these are changed.
            registrationTabPage.Name = "Registration";
            connectionTabPage.Name = "Connection";
            updateTabPage.Name = "Update";
            cacheTabPage.Name = "Cache";
            miscTabPage.Name = "Misc";

            // Runs after the tab names are set, because it may remove the Cache tab by key.
            SetupAttributes();

            CommandTimeout.Enter += LoginView.Control_Enter;
            ConnectionTimeout.Enter += LoginView.Control_Enter;

            tcLoginSettings.Selecting += tcLoginSettings_Selecting;
            IsOffline.CheckedChanged += IsOffline_CheckedChanged;

            // Data Source
            int selectedIndex = DataProvider.AvailableDataSourceTypes.IndexOfKey(CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataSourceType);
            // The index is found among the keys but applied to the list of values, so keys and
            // values must be in the same order. The handler is attached only afterwards, so this
            // first selection does not rewrite the config or refill the lists.
            cmbDataSource.DataSource = DataProvider.AvailableDataSourceTypes.Values.ToList();
            cmbDataSource.SelectedIndex = selectedIndex;
            cmbDataSource.SelectedValueChanged += cmbDataSource_SelectedValueChanged;

            // Called before the server and database lists are filled because it depends only on
            // the data source type.
            CheckActivationAccess();

            // SqlServer
            SetServerItems(CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseAppServer);
            // The stored server name is assigned after the item list is built. The TextChanged and
            // SelectedValueChanged handlers are attached below, so this assignment does not call
            // FixUpdateSqlServer.
            cmbServer.Text = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Server;
            cmbServer.MaxDropDownItems = MAX_DROP_DOWN_ITEMS;
            cmbServer.TextChanged += SqlServer_TextChanged;
            cmbServer.SelectedValueChanged += SqlServer_SelectedValueChanged;

            // DataBase
            SetDatabaseItems();
            // The database list built just above is looked up by Config.Server, so it reflects the
            // server assigned a few lines earlier.
            cmbDataBase.Text = CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataBase;
            cmbDataBase.MaxDropDownItems = MAX_DROP_DOWN_ITEMS;

            cmbDataBase.SelectedValueChanged += DataBase_SelectedValueChanged;
            cmbDataBase.TextChanged += DataBase_TextChanged;

            // Activation
            btnActivation.Click += ubActivation_Click;

            // Sets the starting colour from the stored setting; from here on
            // IsOffline_CheckedChanged keeps the colour in line with the check box.
            IsOffline.ForeColor = CustomSettings<SystemSettings, PlatformConfigSection>.Config.IsOffline ? System.Drawing.Color.Brown : System.Drawing.Color.Empty;

        }

        #endregion

        #region Свойства

        /// <summary>
        /// Created on first access and added to miscPanel at that time. Only the Misc tab selection
        /// reads it, so the grid is never built if that tab is never opened.
        /// </summary>
        private MonoPropertyGrid PropertyGrid
        {
            get
            {
                if (m_propertyGrid == null)
                {
                    m_propertyGrid = new MonoPropertyGrid
					                 	{
					                 		Dock = MonoDockStyle.Fill,
					                 		Location = new System.Drawing.Point(0, 0),
					                 		Name = "propertyGrid",
					                 		Size = new System.Drawing.Size(352, 310),
					                 		TabIndex = 0,
                                            Font = new System.Drawing.Font("Arial", 8F) 
					                 	};
                    miscPanel.Controls.Add(m_propertyGrid);
                }
                return m_propertyGrid;
            }
        }

        #endregion

        #region Методы

        /// <summary>
        /// Turns the visible description back into its key with First, which throws if no value
        /// matches the text. The config is updated before the lists are rebuilt because
        /// SetServerItems and SetDatabaseItems both read DataSourceType.
        /// </summary>
        private void cmbDataSource_SelectedValueChanged(object sender, EventArgs e)
        {
            string descriptionText = cmbDataSource.Text;
            CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataSourceType = DataProvider.AvailableDataSourceTypes.First(x => x.Value == descriptionText).Key;

            CheckActivationAccess();

            SetServerItems(CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseAppServer);
            SetDatabaseItems();
        }

        /// <summary>
        /// The button is enabled only for SqlServer or PostgreSQL and only while
        /// ApplicationState.IsMasterDatabase is false. It is re-checked after each data source or
        /// database change.
        /// </summary>
        private void CheckActivationAccess()
        {
            btnActivation.Enabled = (CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataSourceType == DataSourceTypes.SqlServer ||
                                    CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataSourceType == DataSourceTypes.PostgreSQL) &&
                                    !ApplicationState.IsMasterDatabase;
        }

        /// <summary>
        /// Example: direct SqlServer mode with stored names ["srvB","srvA"] gives ["srvA","srvB",
        /// separator, load entry]; with no stored names only the load entry is added. App-server
        /// mode and other data source types keep the stored names unsorted and add no command
        /// entries.
        /// </summary>
        private void SetServerItems(bool useAppServer)
        {
            // Turned off so the appended command entries stay at the end rather than being sorted
            // in among the names.
            cmbServer.Sorted = false;

            List<string> serverNames = m_localServers.GetItemsNames((int)CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataSourceType);

            if (!useAppServer && CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataSourceType == DataSourceTypes.SqlServer)
            {
                // ToList makes a new list, so the sort and the appended entries do not change the
                // list that m_localServers returned.
                serverNames = serverNames.ToList();
                serverNames.Sort();

                if (serverNames.Count > 0)
                {
                    serverNames.Add(ITEM_SEPARATOR);
                }
                serverNames.Add(ITEM_FOR_SERVER_LOAD);
            }
            // An empty list switches the combo to the editable DropDown style so a server name can
            // still be typed; any entry makes it a fixed DropDownList.
            cmbServer.DropDownStyle = serverNames.Count <= 0 ? MonoDropDownStyle.DropDown : MonoDropDownStyle.DropDownList;
            cmbServer.Items.Clear();
            foreach (string serverName in serverNames)
                cmbServer.Items.Add(serverName);
        }

        private void SetDatabaseItems()
        {
            cmbDataBase.Sorted = false;
            // Looks up databases by Config.Server, so the server must already be stored in the
            // config; SqlServer_TextChanged calls FixUpdateSqlServer before this method for that
            // reason.
            List<string> databaseList = m_localDatabases.GetItemsNames(CustomSettings<SystemSettings, PlatformConfigSection>.Config.Server);

            if (CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataSourceType == DataSourceTypes.SqlServer)
            {
                // Master is removed case-insensitively because it comes back as
                // ITEM_FOR_SQL_ADMIN. Example: ["Sales","MASTER"] gives ["Sales", separator, admin
                // entry, load entry]; an empty list gives just the admin and load entries.
                databaseList =
                    databaseList.Where(database => !database.Equals(DataProvider.GetMasterDatabase(DataSourceTypes.SqlServer), StringComparison.OrdinalIgnoreCase)).ToList();
                databaseList.Sort();
                if (databaseList.Count > 0)
                {
                    databaseList.Add(ITEM_SEPARATOR);
                }
                databaseList.Add(ITEM_FOR_SQL_ADMIN);
                databaseList.Add(ITEM_FOR_DATABASE_LOAD);
            }

            // Same rule as for servers: the combo is editable only when no entries exist, which
            // for SqlServer cannot happen because two command entries are always added.
            cmbDataBase.DropDownStyle = databaseList.Count <= 0 ? MonoDropDownStyle.DropDown : MonoDropDownStyle.DropDownList;

            cmbDataBase.Items.Clear();
            foreach (string database in databaseList)
                cmbDataBase.Items.Add(database);
        }

        private void IsOffline_CheckedChanged(object sender, EventArgs e)
        {
            IsOffline.ForeColor = IsOffline.Checked ? System.Drawing.Color.Brown : System.Drawing.Color.Empty;
        }

        /// <summary>
        /// Each tab's content is built on its first selection and reused after that. On the Misc
        /// tab the grid's object is assigned only once, using the section passed to the constructor
        /// or, when that is null, the shared config.
        /// </summary>
        private void tcLoginSettings_Selecting(object sender, TabControlCancelEventArgs e)
        {
            switch (e.TabPage.Name)
            {
                case "Misc":
                    {
                        if (PropertyGrid.SelectedObject == null)
                        {
                            PropertyGrid.SelectedObject = m_platformConfigSection ?? CustomSettings<SystemSettings, PlatformConfigSection>.Config;
                        }
                        break;
                    }
                case "Cache":
                    {
                        if (m_cacheSettingsControl == null)
                        {
                            m_cacheSettingsControl = new CacheSettingsControl();
                            cacheTabPage.Controls.Add(m_cacheSettingsControl);
                            m_cacheSettingsControl.AutoSize = true;
                            m_cacheSettingsControl.Dock = MonoDockStyle.Fill;
                            m_cacheSettingsControl.Location = new System.Drawing.Point(0, 0);
                            m_cacheSettingsControl.Name = "cacheSettingsControl";
                            m_cacheSettingsControl.Size = new System.Drawing.Size(354, 317);
                            m_cacheSettingsControl.TabIndex = 0;

                            // Binding comes first; the refresh then fills the fields that binding
                            // does not cover, resolving them from the config.
                            LoginView.BindSettings(m_cacheSettingsControl, false);
                            RefreshUnbindableCacheSettings();
                        }
                        break;
                    }
                case "Connection":
                    {
                        if (m_connectionSettingsControl == null)
                        {
                            m_connectionSettingsControl = new ConnectionSettingsControl();
                            connectionTabPage.Controls.Add(m_connectionSettingsControl);
                            m_connectionSettingsControl.AutoSize = true;
                            m_connectionSettingsControl.Dock = MonoDockStyle.Fill;
                            m_connectionSettingsControl.Location = new System.Drawing.Point(0, 0);
                            m_connectionSettingsControl.Name = "connectionSettingsControl";
                            m_connectionSettingsControl.Size = new System.Drawing.Size(354, 317);
                            m_connectionSettingsControl.TabIndex = 0;

                            // These handlers carry edits made on the Connection tab back into the
                            // server list, the database list and the change flags on the login
                            // view.
                            m_connectionSettingsControl.UseAppServer.CheckedChanged += UseAppServer_CheckedChanged;
                            m_connectionSettingsControl.uteAppServer.TextChanged += uteAppServer_TextChanged;
                            m_connectionSettingsControl.uteProxyPassword.TextChanged += Password_TextChanged;

                            LoginView.BindSettings(m_connectionSettingsControl, false);
                            RefreshUnbindableConnectionSettings();
                        }
                        break;
                    }
                case "Update":
                    {
                        if (m_updateSettingsControl == null)
                        {
                            // The Update control receives the login view's AppUpdate instance; its
                            // update button is wired to ubUpdate_Click before the settings are
                            // bound.
                            m_updateSettingsControl = new UpdateSettingsControl(m_appUpdate);
                            updateTabPage.Controls.Add(m_updateSettingsControl);
                            m_updateSettingsControl.AutoSize = true;
                            m_updateSettingsControl.Dock = MonoDockStyle.Fill;
                            m_updateSettingsControl.Location = new System.Drawing.Point(0, 0);
                            m_updateSettingsControl.Name = "updateSettingsControl";
                            m_updateSettingsControl.Size = new System.Drawing.Size(354, 317);
                            m_updateSettingsControl.TabIndex = 0;

                            m_updateSettingsControl.btnUpdate.Click += ubUpdate_Click;
                            LoginView.BindSettings(m_updateSettingsControl, false);
                            RefreshUnbindableUpdateSettings();
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Does nothing until the Cache tab has been opened. The server and port are resolved
        /// through LoginView helpers from the shared config.
        /// </summary>
        private void RefreshUnbindableCacheSettings()
        {
            if (m_cacheSettingsControl != null)
            {
                m_cacheSettingsControl.uteCacheServer.Text = LoginView.ResolveCacheServer(CustomSettings<SystemSettings, PlatformConfigSection>.Config);
                m_cacheSettingsControl.uteCacheServerPort.Value = LoginView.ResolveCacheServerPort(CustomSettings<SystemSettings, PlatformConfigSection>.Config);
            }
        }

        /// <summary>
        /// Same pattern as the cache refresh, covering the application server and proxy host and
        /// port.
        /// </summary>
        private void RefreshUnbindableConnectionSettings()
        {
            if (m_connectionSettingsControl != null)
            {
                m_connectionSettingsControl.uteAppServer.Text = LoginView.ResolveAppServer(CustomSettings<SystemSettings, PlatformConfigSection>.Config);
                m_connectionSettingsControl.uteAppServerPort.Value = LoginView.ResolveAppServerPort(CustomSettings<SystemSettings, PlatformConfigSection>.Config);
                m_connectionSettingsControl.uteProxyServer.Text = LoginView.ResolveProxyServer(CustomSettings<SystemSettings, PlatformConfigSection>.Config);
                m_connectionSettingsControl.uteProxyServerPort.Value = LoginView.ResolveProxyServerPort(CustomSettings<SystemSettings, PlatformConfigSection>.Config);
            }
        }

        /// <summary>
        /// After InitUpdateSettings, the server and catalog are overwritten with the current combo
        /// texts. The edited source is assigned back, the same read-modify-assign pattern
        /// FixUpdateSqlServer and FixUpdateDatabase use.
        /// </summary>
        private void RefreshUnbindableUpdateSettings()
        {
            if (m_updateSettingsControl != null)
            {
                m_updateSettingsControl.InitUpdateSettings();

                ApplicationUpdateSource updateSource = m_updateSettingsControl.updateSource.Source;
                updateSource.DBConnectionStringBuilder["Data Source"] = cmbServer.Text;
                updateSource.DBConnectionStringBuilder["Initial Catalog"] = cmbDataBase.Text;
                m_updateSettingsControl.updateSource.Source = updateSource;
            }
        }

        /// <summary>
        /// Обновление тех настроек контролов вкладок, которые не поддерживают связывание. 
        /// </summary>
        public void RefreshUnbindableSettings()
        {
            // The combo texts are reloaded from the config first, so
            // RefreshUnbindableUpdateSettings then copies these fresh values into the update
            // source.
            cmbServer.Text = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Server;
            cmbDataBase.Text = CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataBase;

            RefreshUnbindableCacheSettings();
            RefreshUnbindableConnectionSettings();
            RefreshUnbindableUpdateSettings();
        }

        public void SetPropertyGridFilterAttributes(System.ComponentModel.AttributeCollection browsableAttrs)
        {
        }

        /// <summary>
        /// Each attribute, when present, overrides the designer defaults; a missing attribute
        /// leaves them unchanged. The Visible flag of DataSourceType sets whether the combo is
        /// enabled, and the DataBase attribute also shows or hides the activation button.
        /// </summary>
        private void SetupAttributes()
        {
            KSAttribute attributeIsOffline = CustomSettings<SystemSettings, PlatformConfigSection>.Config.GetKSAttribute("IsOffline");
            if (attributeIsOffline != null)
            {
                IsOffline.Visible = attributeIsOffline.Visible;
            }

            KSAttribute attributeDataSourceType = CustomSettings<SystemSettings, PlatformConfigSection>.Config.GetKSAttribute("DataSourceType");
            if (attributeDataSourceType != null)
            {
                cmbDataSource.Enabled = attributeDataSourceType.Visible;
            }

            KSAttribute attributeDataBase = CustomSettings<SystemSettings, PlatformConfigSection>.Config.GetKSAttribute("DataBase");
            if (attributeDataBase != null)
            {
                labelDataBase.Visible = cmbDataBase.Visible = attributeDataBase.Visible;
                btnActivation.Visible = attributeDataBase.Visible;
            }

            KSAttribute attributeIsCaching = CustomSettings<SystemSettings, PlatformConfigSection>.Config.GetKSAttribute("IsCaching");
            if (attributeIsCaching != null)
            {
                if (!attributeIsCaching.Visible)
                {
                    // Removal relies on the "Cache" key assigned in the constructor before this
                    // method runs.
                    tcLoginSettings.Tabs.RemoveByKey("Cache");
                }
            }
        }

        /// <summary>
        /// Обработчик события TextChanged комбоБокса SqlServer
        /// </summary>
        private void SqlServer_TextChanged(object sender, EventArgs e)
        {
            // The server must be stored first, because SetDatabaseItems reads the server from the
            // config.
            FixUpdateSqlServer();
            SetDatabaseItems();
        }


        /// <summary>
        /// Обработчик события TextChanged комбоБокса DataBase
        /// </summary>
        private void DataBase_TextChanged(object sender, EventArgs e)
        {
            FixUpdateDatabase();
        }

        /// <summary>
        /// Обработчик события SelectedIndexChanged комбоБокса серверов
        /// </summary>
        private void SqlServer_SelectedValueChanged(object sender, EventArgs e)
        {
            // Selecting the separator does nothing, the load entry starts enumeration through
            // Invoke, and any other text is committed to the config.
            if (cmbServer.Text == ITEM_SEPARATOR) { }
            else if (cmbServer.Text == ITEM_FOR_SERVER_LOAD)
            {
                Invoke(new Action(LoadServerList), null);
            }
            else
                FixUpdateSqlServer();
        }

        /// <summary>
        /// Загрузка списка серверов MS SQL
        /// </summary>
        private void LoadServerList()
        {
            // Connection settings are initialized and given the password from the registration
            // control before enumeration. The exception is captured so that the drop-down opens
            // only on success; on failure the error is shown and logged, and the list may already
            // have been cleared.
            ApplicationContext.Current.ConnectionSettings.Initialize();
            ApplicationContext.Current.ConnectionSettings.Password = m_briefRegistrationControl.utePassword.Text;

            Exception exception = null;
            try
            {
                string[] sqlServers = new SQLInfoEnumerator().EnumerateSQLServers();
                cmbServer.Items.Clear();
                if (sqlServers != null)
                {
                    // Сортировка регистро-независимой строки
                    List<string> sortedSqlServers = sqlServers.Where(s => !String.IsNullOrEmpty(s)).Select(s => s.ToLower()).ToList();
                    sortedSqlServers.Sort();

                    foreach (var sqlServer in sortedSqlServers)
                        cmbServer.Items.Add(sqlServer);
                }
                // An empty result leaves the combo editable so a name can still be typed.
                cmbServer.DropDownStyle = cmbServer.Items.Count <= 0 ? MonoDropDownStyle.DropDown : MonoDropDownStyle.DropDownList;
            }
            catch (Exception ex)
            {
                exception = ex;
            }

            if (exception == null)
            {
                cmbServer.DoDropDown(true);
            }
            else
            {
                ErrorHelper.ShowAndLogError("Ошибка получения списка серверов.", exception);
            }
        }

        /// <summary>
        /// Обработчик события DropDownClosed комбоБокса DataBase
        /// </summary>
        private void DataBase_SelectedValueChanged(object sender, EventArgs e)
        {
            if (cmbDataBase.Text == ITEM_SEPARATOR) { }
            else if (cmbDataBase.Text == ITEM_FOR_DATABASE_LOAD)
            {
                Invoke(new Action(LoadDatabaseList), null);
            }
            else
                FixUpdateDatabase();
        }

        /// <summary>
        /// Загрузка списка баз данных
        /// </summary>
        private void LoadDatabaseList()
        {
            ApplicationContext.Current.ConnectionSettings.Initialize();
            ApplicationContext.Current.ConnectionSettings.Password = m_briefRegistrationControl.utePassword.Text;

            Exception exception = null;
            try
            {
                // Unlike SetDatabaseItems, this list keeps master if the model returns it and does
                // not add the load entry back; only the admin entry is appended, and only for
                // SqlServer.
                RegistrationModel dataModel = SimpleModelProvider.ResolveModel<RegistrationModel>(null);
                List<string> sortedDatabaseList = dataModel.GetDatabases(null).Where(s => !String.IsNullOrEmpty(s)).ToList();
                sortedDatabaseList.Sort();

                cmbDataBase.Items.Clear();
                foreach (var database in sortedDatabaseList)
                    cmbDataBase.Items.Add(database);

                if (CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataSourceType == DataSourceTypes.SqlServer)
                {
                    if (cmbDataBase.Items.Count > 0)
                    {
                        cmbDataBase.Items.Add(ITEM_SEPARATOR);
                    }
                    cmbDataBase.Items.Add(ITEM_FOR_SQL_ADMIN);
                }

                cmbDataBase.DropDownStyle = cmbDataBase.Items.Count <= 0 ? MonoDropDownStyle.DropDown : MonoDropDownStyle.DropDownList;
            }
            catch (Exception ex)
            {
                exception = ex;
            }

            if (exception == null)
            {
                cmbDataBase.DoDropDown(true);
            }
            else
            {
                ErrorHelper.ShowAndLogError("Ошибка получения списка баз данных.", exception);
            }
        }

        /// <summary>
        /// Обновление связанных элементов после смены сервера.
        /// </summary>
        private void FixUpdateSqlServer()
        {
            // Whatever text is in the combo is stored, typed or picked. The flag is OR-ed in so
            // changes flagged earlier are kept.
            CustomSettings<SystemSettings, PlatformConfigSection>.Config.Server = cmbServer.Text;
            m_loginView.SettingsChanges |= LoginView.LoginSettingsChanges.SqlServer;

            if (m_updateSettingsControl != null)
            {
                ApplicationUpdateSource updateSource = m_updateSettingsControl.updateSource.Source;
                updateSource.DBConnectionStringBuilder["Data Source"] = cmbServer.Text;
                m_updateSettingsControl.updateSource.Source = updateSource;
            }
        }

        /// <summary>
        /// Обновление связанных элементов после смены базы данных.
        /// </summary>
        private void FixUpdateDatabase()
        {
            // Example: with SqlServer selected, choosing the admin entry stores
            // DataProvider.GetMasterDatabase(SqlServer); any other text is stored unchanged.
            // Activation access is re-checked afterwards.
            CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataBase = (cmbDataBase.Text == ITEM_FOR_SQL_ADMIN)
             ? DataProvider.GetMasterDatabase(CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataSourceType)
             : cmbDataBase.Text;

            CheckActivationAccess();

            if (m_updateSettingsControl != null)
            {
                ApplicationUpdateSource updateSource = m_updateSettingsControl.updateSource.Source;
                // Uses the stored config value, so the admin entry reaches the update source as
                // the master database name rather than as its display text.
                updateSource.DBConnectionStringBuilder["Initial Catalog"] = CustomSettings<SystemSettings, PlatformConfigSection>.Config.DataBase;
                m_updateSettingsControl.updateSource.Source = updateSource;
            }
        }

        /// <summary>
        /// Обработчик события CheckedChanged выбора режима прямой работы 
        /// </summary>
        private void UseAppServer_CheckedChanged(object sender, EventArgs e)
        {
            // The sender is cast without a check because only the UseAppServer check box is
            // subscribed. The new state is passed to SetServerItems directly instead of being read
            // from the config.
            bool useAppServer = ((MonoCheckEditor)sender).Checked;
            m_loginView.SettingsChanges |= LoginView.LoginSettingsChanges.DirectWorking;

            SetServerItems(useAppServer);
        }

        private void uteAppServer_TextChanged(object sender, EventArgs e)
        {
            // A different application server refreshes the database list and sets the AppServer
            // change flag.
            SetDatabaseItems();
            m_loginView.SettingsChanges |= LoginView.LoginSettingsChanges.AppServer;
        }

        private void Password_TextChanged(object sender, EventArgs e)
        {
            m_loginView.SettingsChanges |= LoginView.LoginSettingsChanges.Password;
        }


        /// <summary>
        /// Обработчик события Click кнопки ubActivation.
        /// </summary>
        private void ubActivation_Click(object sender, EventArgs e)
        {
            // Activation needs all fields valid; it then prepares the connection settings the same
            // way the list loaders do and runs the "Core.Activation" task.
            if (!m_loginView.Validate(ValidationSettings.All)) return;
            
            ApplicationContext.Current.ConnectionSettings.Initialize();
            ApplicationContext.Current.ConnectionSettings.Password = m_briefRegistrationControl.utePassword.Text;
            TaskProvider.Tasks["Core.Activation"].Execute();
        }

        /// <summary>
        /// Обработчик события Click кнопки ubUpdate
        /// </summary>
        private void ubUpdate_Click(object sender, EventArgs e)
        {
            // The configuration is saved with user name and password excluded from validation; if
            // saving fails, no update is started.
            if (!m_loginView.SaveConfiguration(ValidationSettings.ExceptUserNameAndPassword))
            {
                return;
            }
            m_loginView.FireUpdateEvent(new ViewEventArgs2("UPDATE_START"));

        }

        /// <summary>
        /// Returns false with a null result when the Connection tab was never opened, so callers
        /// can tell untouched settings apart.
        /// </summary>
        internal bool TryGetConnectionSettings(out LoginView.LoginConnectionSettings loginConnectionSettings)
        {
            if (m_connectionSettingsControl != null)
            {
                loginConnectionSettings = new LoginView.LoginConnectionSettings
											{ProxyPassword = m_connectionSettingsControl.uteProxyPassword.Text,
											Certificate = m_connectionSettingsControl.Certificate,
                                            AppServer = m_connectionSettingsControl.uteAppServer.Text,
											AppServerPort = PortOrDefault(m_connectionSettingsControl.uteAppServerPort.Value),
                                            ProxyServer = m_connectionSettingsControl.uteProxyServer.Text,
											ProxyServerPort = PortOrDefault(m_connectionSettingsControl.uteProxyServerPort.Value)};
                return true;
            }
            loginConnectionSettings = null;
            return false;
        }

        // A port left at 0 is not set: port 80 is taken.
        private static int PortOrDefault(object value)
        {
            // Convert.ToUInt32 throws on a negative value. Example: 0 becomes 80, and 8080 stays
            // 8080.
            int port = (int)Convert.ToUInt32(value);
            return port == 0 ? 80 : port;
        }

        /// <summary>
        /// Unlike the connection ports, the cache port is not passed through PortOrDefault, so 0
        /// stays 0.
        /// </summary>
        internal bool TryGetCacheSettings(out LoginView.LoginCacheSettings loginCacheSettings)
        {
            if (m_cacheSettingsControl != null)
            {
                loginCacheSettings = new LoginView.LoginCacheSettings
                                         {
                                             CacheStorageType =
                                                 m_cacheSettingsControl.SelectedCacheStorageType,
                                             CacheServer = m_cacheSettingsControl.uteCacheServer.Text,
                                             CacheServerPort =
                                                 (int)
                                                 Convert.ToUInt32(m_cacheSettingsControl.uteCacheServerPort.Value)
                                         };
                return true;
            }
            loginCacheSettings = null;
            return false;
        }


        internal bool TryGetUpdateSettings(out LoginView.LoginUpdateSettings loginUpdateSettings)
        {
            if (m_updateSettingsControl != null)
            {
                // UpdateServer is built only from the scheme, host and path components, with the
                // trailing slash trimmed; the port is taken separately from the address.
                // UseCredentials is true only when the box is checked and a user name is entered.
                ApplicationUpdateSource updateSource = m_updateSettingsControl.updateSource.Source;

                loginUpdateSettings = new LoginView.LoginUpdateSettings
                                          {
                                              DataSource = (UpdateDataSource)updateSource.Type,
                                              AutoMode = m_updateSettingsControl.uceAutoUpdate.Checked,
                                              FileServer = updateSource.FileServerPath,
                                              UpdateServer =
                                                  updateSource.UpdateServerConnectionParams.ToSafeString(UriComponents.Scheme | UriComponents.Host | UriComponents.Path)
                                                  .TrimEnd('/'),
                                              UpdateServerPort = updateSource.UpdateServerConnectionParams.Address.Port,
                                              UpdateServerTimeout = updateSource.UpdateServerConnectionParams.Timeout,
                                              UpdateMode = m_updateSettingsControl.ucUpdMode.SelectedIndex,
                                              ShowSelectVersionDialog = m_updateSettingsControl.uceAutoUpdateWithInfo.Checked,
                                              UseCredentials = !String.IsNullOrEmpty(m_updateSettingsControl.txtCredentialsUserName.Text) && m_updateSettingsControl.chbUseCredentials.Checked,
                                              CredentialsUserName = m_updateSettingsControl.txtCredentialsUserName.Text,
                                              CredentialsUserPassword = m_updateSettingsControl.txtCredentialsUserPassword.Text
                                          };

                DateTime result;
                // Only the time of day is kept. If the text does not parse, UpdateTime is left at
                // its default.
                if (DateTime.TryParse(m_updateSettingsControl.udteUpdTime.Text, out result))
                {
                    loginUpdateSettings.UpdateTime = result.TimeOfDay;
                }

                return true;
            }
            loginUpdateSettings = null;
            return false;
        }

        internal void SetRegistrationControl(BriefRegistrationControl briefRegistrationControl)
        {
            // A control still parented elsewhere is detached first. Its top is the Profile bottom
            // plus the gap between the server and database combos; with designer values 41 + 166 −
            // 160 it lands at y = 47, and it takes the full panel width.
            if (briefRegistrationControl.Parent != null && briefRegistrationControl.Parent != registrationPanel)
            {
                briefRegistrationControl.Parent.Controls.Remove(briefRegistrationControl);
            }
            briefRegistrationControl.Location = new System.Drawing.Point(0, Profile.Bottom + cmbDataBase.Top - cmbServer.Bottom);
            briefRegistrationControl.Width = registrationPanel.Width;
            registrationPanel.Controls.Add(briefRegistrationControl);
        }
        #endregion
	}
}
