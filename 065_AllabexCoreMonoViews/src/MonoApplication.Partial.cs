/*
 * Ties the program's start-up steps to the Mono forms layer: it sets the culture, styles and
 * dialogs, registers frame types, views and presenters, and after sign-in loads and draws the main
 * menu and the navigator. It also drives the application updater through one shared AppUpdate
 * object. InitUpdate configures it before base start-up. Sign-in starts background checks, a
 * server version mismatch posts a forced full update to the main thread, and ApplicationUpdate
 * runs a manual one. The last two save the updater's mode and auto-close flag in fields and put
 * them back afterwards, so each must undo an unfinished run of the other first.
 */
using System.Reflection;
using Allabex.Core.Data;
using Allabex.Core.MonoViews.DebugTools;
using System;
using Allabex.Core.DomainModels.Events;
using Allabex.Core.Identifiers;
using Allabex.Core.Logging;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.Threading;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.UI.MainForm;
using Allabex.Core.Views.UI.Abstract;
using System.Threading;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.ApplicationUpdate.Mono;
using Allabex.Core.Tasks;
using Allabex.ApplicationUpdate.Mono.Components.AppUpdate;
using Allabex.ApplicationUpdate.Mono.Logger;
using Allabex.Core.Configuration;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainControllers.Presenters;
using Allabex.Core.Security;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.MonoViews.Configuration;
using Allabex.Core.MonoViews.Abstract.Frames;
using Allabex.Core.MonoViews.Abstract.MonoHostContainer;
using System.IO;
using Allabex.Core.MonoViews.Abstract;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.WCF.Common;
using NLog;
using Allabex.Core.DomainObjects;
using Allabex.Core.Views.Objects;
using ProjectClassModel = Allabex.Core.DomainObjects.ProjectClassModel;

namespace Allabex.Core.MonoViews
{
    /// <summary>
    /// Generic Mono application host. The settings types are passed through to SmartApplication,
    /// while this class itself reads its update, proxy and name settings from the platform-wide
    /// CustomSettings&lt;SystemSettings, PlatformConfigSection&gt;.Config.
    /// </summary>
    public class MonoApplication<TCustomSettings, TConfigurationSection> :
        SmartApplication<MonoApplicationContext, TCustomSettings, TConfigurationSection>,
        IMonoApplication
        where TCustomSettings : CustomSettings<TCustomSettings, TConfigurationSection>, new()
        where TConfigurationSection : System.Configuration.ConfigurationSection,
        new()
    {
        #region Поля

        /// <summary>
        /// Cached user application name; stays null or empty until ApplicationName reads a
        /// non-empty value from the config.
        /// </summary>
        private string m_applicationName;
        /// <summary>
        /// Updater mode saved before a background or manual run switches it, and put back when that
        /// run ends.
        /// </summary>
        private UpdateMode2 m_updateMode;
        /// <summary>
        /// Updater AutoCloseProgressForm value saved alongside m_updateMode.
        /// </summary>
        private bool m_updateAutoClose;
        /// <summary>
        /// True from the start of a forced background update until its UpdateEnd handler runs or
        /// ApplicationUpdate interrupts it; tells ApplicationUpdate that the saved fields still
        /// hold the pre-run values.
        /// </summary>
        private bool m_backgroundUpdateActive;

        #endregion

        #region Свойства

        public override string ApplicationName
        {
            get
            {
                // A non-empty cached name is returned at once; an empty or null config value is
                // not cached, so the config is read again on the next get.
                if (!string.IsNullOrEmpty(m_applicationName))
                {
                    return m_applicationName;
                }

                try
                {
                    m_applicationName = CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserApplicationName;
                }
                catch (Exception)
                {
                    throw;
                }

                return m_applicationName;
            }
        }

        #endregion

        #region Конструкторы

        protected MonoApplication()
        {
            // Application.Init runs in the constructor, so it comes before every later start-up
            // step of this class.
            Application.Init();
        }

        #endregion
        #region Авто обновление приложения

        public AppUpdate AppUpdate { get; protected set; }

        public string AppUpdateLogFileName { get; set; }
        #endregion
        #region Методы

        protected override bool InitInternal()
        {
            // The base start-up runs first, and its result is returned even if it is false; the
            // default style is still applied in that case.
            bool result = base.InitInternal();
            
            Allabex.Core.GtkStyling.StyleBuilder.ApplyDefaultStyle();

            return result;
        }

        protected override void InitHelp()
        {
            try
            {
                // the help page shipped beside the program (065's help/help.html)
                HelpManager.Initialize(Path.Combine(ApplicationContext.StartupPath, "help.html"));
            }
            catch (Exception e)
            {
                // A help start-up failure is only logged, so the program still starts without
                // help.
                ErrorHelper.LogError("Ошибка при инициализации справочной системы.", e);
            }
        }

        protected override void InitStandardDialogs()
        {
            ChooseBox.InitChooseBox(new ChooseBoxMono());
        }

        protected override void ShowMessage(string message)
        {
            // The caption comes from the context's AppTitle, so ApplicationContext must be an
            // ApplicationContextState here.
            MessageBox.Show(
                message,
                (ApplicationContext as ApplicationContextState).AppTitle,
                MonoMessageBoxButtons.OK,
                MonoMessageBoxIcon.Information);
        }

        protected override void InitExceptionHandlers()
        {
            base.InitExceptionHandlers();
        }

        protected override void ShowCriticalError(string message, string caption)
        {
            MessageBox.Show(
                message,
                caption,
                MonoMessageBoxButtons.OK,
                MonoMessageBoxIcon.Error);
        }

        protected override void RunMainForm<TMainForm>()
        {
            // The main form type must implement IMainForm and derive from MonoForm, or the casts
            // here and at Application.Run fail.
            var mainForm = (IMainForm)Activator.CreateInstance<TMainForm>();
            
            InitMainForm(mainForm);

            // The context is installed and captured after the form is set up and before the
            // message loop starts; BackgroundApplicationUpdate later posts its work through this
            // captured main-thread context.
            Application.InitSynchronizationContext();
            SynchronizationContexts.MainThreadSynchronizationContext = SynchronizationContext.Current;
            
            Application.Run((MonoForm)mainForm);
        }

        protected override bool OnInit()
        {
            // Fixes the UI culture to Russian before any update dialogs or base start-up code can
            // format text.
            Application.CurrentCulture = new System.Globalization.CultureInfo("ru-RU", false);
            // The updater reports to the UI thread through the main-thread context, also when it runs
            // before the main window (update before start, «Обновить» in the login settings).
            Application.InitSynchronizationContext();
            // The updater is configured before base.OnInit, so an UpdateBeforeStart run finishes
            // before sign-in and before the rest of start-up.
            InitUpdate();
            return base.OnInit();
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // Shows and logs the exception; the message text includes the exception's runtime type
            // name.
            ErrorHelper.ShowAndLogError("Необработанное исключение класса " + e.Exception.GetType(), e.Exception);
        }

        #region Инициализация визуальных стилей

        protected override void SetDefaultVisualStyles()
        {
            base.SetDefaultVisualStyles();

            try
            {
                // A styling failure is shown and logged but does not stop start-up; the base
                // styles set above stay in effect.
                MonoHostContainerStylist.SetDefaultStyles();
            }
            catch (Exception ex)
            {
                ErrorHelper.ShowAndLogError("Ошибка инициализации стилей", ex);
            }
        }

        #endregion

        #region Регистрация фоновых обработчиков

        protected override void RegisterBGHandlers()
        {
            base.RegisterBGHandlers();

            // Adds the Alert background handler after the base handlers have been registered.
            MTManager.RegisterBGHandler<BackgroundHandlerInAlert>(BGHandlerTypes.Alert);            
        }

        #endregion

        protected override void RegisterFrameTypes()
        {
            base.RegisterFrameTypes();

            // Both Modeless and Form frame requests are served by ModelessFrame.
            FrameProvider.RegisterFrameType<ModelessFrame>(FrameType.Modeless);
            FrameProvider.RegisterFrameType<ModelessFrame>(FrameType.Form);
            FrameProvider.RegisterFrameType<MDIFrame>(FrameType.Mdi);
            FrameProvider.RegisterFrameType<ModalFrame>(FrameType.Modal);
            FrameProvider.RegisterFrameType<GroupFrame>(FrameType.Group);
        }
        
        protected override void RegisterStartUpPresenters()
        {
            // Регистрация расширителей простого презентера
            DomainProvider.RegisterSimplePresenterExtender((presenter) => new WinSimplePresenterExtender(presenter));

            // Регистрация расширителей презентера
            PresenterProvider.RegisterPresenterExtender((presenter) => new WinPresenterExtender(presenter));

            // Регистрация делегата метода получения информации о форме
            FrameProvider.RegisterGetViewFrameInfo(GetViewFrameInfo);

            // Регистрация форм
            FrameProvider.RegisterFrameInfo<SqlTracerView>();

            ViewProvider.RegisterView<IChangePasswordBySqlEngineView, UI.Password.ChangePasswordBySqlEngineView>();
            ViewProvider.RegisterView<IChooseComplexView, ChooseComplexView>();
            ViewProvider.RegisterView<IChangePasswordView, UI.Password.ChangePasswordView>();
            ViewProvider.RegisterView<IActivationView, ActivationView>();
            // the error log the main menu opens (MainMenuTasks.ShowLog)
            PresenterProvider.RegisterPresenter<ErrorLogPresenter>();
            // The base registrations run last, after this class's views and presenters.
            base.RegisterStartUpPresenters();
        }

        #region Инициализация обновления(СДС)

        protected virtual void InitUpdate()
        {
            // AppUpdate is created outside the try, so it is non-null even when the configuration
            // below fails. A failure skips every later step, including the Authenticated
            // subscription.
            AppUpdate = new AppUpdate();
            try
            {
                AppUpdate.WorkingDir = PathHelper.ApplicationDataPath;
                AppUpdate.ZipDownload = true;
                // The reloader process is stopped before the saved parameters are read from the
                // update settings file in the application data folder.
                AppUpdate.KillReloader();
                AppUpdate.ReadParams(Path.Combine(PathHelper.ApplicationDataPath, AppUpdateConstants.DefaultUpdateSettingsFileName));
                if (((ApplicationContextState)ApplicationContext).AppVersionComparer != null)
                {
                    // The application's version comparer is used for both application and database
                    // versions. When the context supplies none, the updater keeps its own
                    // comparers.
                    AppUpdate.AppVersionComparer = ((ApplicationContextState)ApplicationContext).AppVersionComparer;
                    AppUpdate.DbVersionComparer = ((ApplicationContextState)ApplicationContext).AppVersionComparer;
                }

                // Set up application version info
                AppUpdate.AppInfo.BaseAppVersionParts = 1;
                // The base app version takes one version part and the base archive version takes
                // three; AppInfo.BaseVersion is set from the major.minor part of the running
                // version.
                AppUpdate.AppInfo.BaseArchiveVersionParts = 3;
                AppUpdate.AppInfo.Version = Allabex.Core.ApplicationContext.Current.ApplicationVersion;
                AppUpdate.AppInfo.BaseVersion = VersionUtils.GetMajorMinorVersion(Allabex.Core.ApplicationContext.Current.ApplicationVersion);
                // The updater's alias is the same configured user application name that
                // ApplicationName returns.
                AppUpdate.AppInfo.Alias = CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserApplicationName;
                AppUpdate.AppInfo.AppConfigFilePath = PlatformConfigurationManager.GetConfigurationPath();

                // Arguments to pass to updater to create app profile archive
                AppUpdate.ArchiveCommandArgs = String.Format(
                    "/{0}:{1}",
                    CommandLineParser.CommandLineArguments.BuildArchive.ToString().ToLower(),
                    "<ARCHIVE_PROFILE_PATH>");
                // With a proxy on, the updater either uses the system default web proxy or the
                // configured server with its login and password; local addresses are not exempt in
                // either case.
                AppUpdate.UpdateServer.UseProxy = CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseProxy;
                if (CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseProxy)
                {
                    AppUpdate.UpdateServer.Proxy = CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseDefaultProxy
                                             ? new ProxyConnectionParams { UseDefaultWebProxy = true, BypassProxyOnLocal = false }
                                             : new ProxyConnectionParams(CustomSettings<SystemSettings, PlatformConfigSection>.Config.ProxyServer)
                                             {
                                                 UseDefaultWebProxy = false,
                                                 BypassProxyOnLocal = false,
                                                 Login = CustomSettings<SystemSettings, PlatformConfigSection>.Config.ProxyLogin,
                                                 Password = CustomSettings<SystemSettings, PlatformConfigSection>.Config.ProxyPassword
                                             };
                }
                AppUpdate.AppDatabase.AdminSPName = CustomSettings<SystemSettings, PlatformConfigSection>.Config.UpdAdminSpName;
                // Database updating is enabled only when the program does not use an application
                // server and an admin stored procedure name is set. For example, UseAppServer
                // false with UpdAdminSpName "x" gives true, and UseAppServer true gives false
                // whatever the name.
                AppUpdate.DbEnabled = !(CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseAppServer
                                        || string.IsNullOrEmpty(CustomSettings<SystemSettings, PlatformConfigSection>.Config.UpdAdminSpName));

                // The settings are merged with the configuration update first, so the loader below
                // reads the merged values.
                CustomSettings<SystemSettings, PlatformConfigSection>.Instance.TryMergeWithConfigurationUpdate();

                //настраиваем процесс обновления на основе полей "Версия приложения" и "Версия БД" из конфига, 
                //а также режима обновления
				AppUpdateMixin.LoadConfigurationFrom(AppUpdate, CustomSettings<SystemSettings, PlatformConfigSection>.Config);

				// A start profile given at launch is applied after the general configuration, so
				// its update settings take precedence.
				if (!string.IsNullOrEmpty(ApplicationContext.InitialProfileName))
				{
					MonoConfigurationProfileManagerMixin.ApplyProfileToUpdateConfiguration(CustomSettings<SystemSettings, PlatformConfigSection>.Instance.ConfigurationProfileManager, ApplicationContext.InitialProfileName, CustomSettings<SystemSettings, PlatformConfigSection>.Config, AppUpdate);
				}

                // Only UpdateBeforeStart runs a synchronous update here; background mode waits for
                // sign-in.
                if (AppUpdate.Mode == UpdateMode2.UpdateBeforeStart)
                    AppUpdate.StartUpdate();
                // Later steps (background checks, download prompts, version-mismatch handling) are
                // wired up only once a user has signed in.
                Authenticated += Update_SmartApplication_Authenticated;
            }
            catch (Exception ex)
            {
                ErrorHelper.ShowAndLogError("Инициализация системы обновления", ex);
            }            
        }
        
        /// <summary>
        /// Runs on every successful sign-in. The -= before each += keeps exactly one subscription
        /// per handler when the user signs in more than once.
        /// </summary>
        protected virtual void Update_SmartApplication_Authenticated(object sender, EventArgs e)
        {
            AppUpdate.DownloadNotification -= appUpdate_DownloadNotification;
            AppUpdate.DownloadNotification += appUpdate_DownloadNotification;
            
            // Background checks start only in UpdateBackground mode; other modes wait for a manual
            // or forced run.
            if (AppUpdate.Mode == UpdateMode2.UpdateBackground)
                AppUpdate.StartUpdateAsync();

            DomainProxy.VersionMismatch -= DomainProxy_VersionMismatch;
            DomainProxy.VersionMismatch += DomainProxy_VersionMismatch;
        }

        private void appUpdate_DownloadNotification(object sender, DownloadNotificationEventArgs e)
        {
            // Before a download is applied the user is warned that unsaved data may be lost.
            // Cancel stops the update and closes the progress form.
            ChooseBoxDialogResult r = ChooseBox.Show(
                this.DataLossWarning,
                "Обновление",
                ChooseBoxButtons.OKCancel,
                Allabex.Core.Utils.ChooseIcons.Question);
            if (r != ChooseBoxDialogResult.OK)
            {
                e.Cancel = true;
                e.CloseForm = true;
            }
            else
            {
                // On OK, the application's closing handlers run as if it were closing. Any handler
                // that sets Cancel (for example, a form with unsaved work) also stops the update.
                var closingArgs = new ClosingEventArgs(false, false);
                FireAfterClosing(closingArgs);
                if (closingArgs.Cancel)
                {
                    e.Cancel = true;
                    e.CloseForm = true;
                }
            }
                
        }
        
        protected virtual void InitUpdateLogger(string name)
        {
            // The log goes to the update folder under the updater's working directory, so
            // WorkingDir must already be set, as InitUpdate does.
            AppUpdateLogFileName = Path.Combine(AppUpdate.WorkingDir,
                                               Path.Combine(AppUpdateConstants.UpdateFolderName,
                                                            AppUpdateConstants.DefaultUpdateLogFileName));
            Loggers.CreateLogger(name, AppUpdateLogFileName, NLog.LogLevel.Trace, 3);
            // Attaches the new NLog logger at Trace level to the updater and turns its logging on.
            AppUpdate.Logger = new NLogLogger(Loggers.GetLogger(name).NLogger);
            AppUpdate.LoggingOn = true;
        }

        private void DomainProxy_VersionMismatch(object sender, EventArgs e)
        {
            // A server version mismatch does not update at once; the work is queued for the main
            // thread.
            BackgroundApplicationUpdate();
        }

        public void BackgroundApplicationUpdate()
        {
            // Post returns at once; the update starts later on the UI thread. This needs the
            // main-thread context captured in RunMainForm.
            SynchronizationContexts.MainThreadSynchronizationContext.Post((state) => BackgroundApplicationUpdateInternal(), null);
        }

        private void BackgroundApplicationUpdateInternal()
        {
            // If the updater was never set up, nothing happens.
            if (AppUpdate == null)
                return;
            // The lock on the shared AppUpdate keeps the check, the flag clearing and the mode
            // switch together as one step.
            lock (AppUpdate)
            {
                // CheckServiceVersion acts as a one-shot switch: the first mismatch clears it, so
                // later mismatches do nothing until it is set to true again.
                if (!((ApplicationContextState)ApplicationContext).CheckServiceVersion)
                    return;
                ((ApplicationContextState)ApplicationContext).CheckServiceVersion = false;
                // A full update that is already running is left alone rather than restarted.
                if (AppUpdate.Mode == UpdateMode2.FullUpdate && AppUpdate.IsBusy)
                    return;

                try
                {
                    // The current run is stopped before the end handler is attached, so that
                    // handler fires only for the forced run started below.
                    AppUpdate.StopUpdate();
                    AppUpdate.UpdateEnd -= appUpdate_BackgroundUpdateEnd;
                    AppUpdate.UpdateEnd += appUpdate_BackgroundUpdateEnd;
                    // The current mode and auto-close flag are saved here and put back in
                    // appUpdate_BackgroundUpdateEnd. These fields are shared with
                    // ApplicationUpdate, which puts the saved values back first when it interrupts
                    // this run.
                    m_updateMode = AppUpdate.Mode;
                    m_updateAutoClose = AppUpdate.AutoCloseProgressForm;
                    m_backgroundUpdateActive = true;
                    // Forces a full update whose progress form stays open when done.
                    AppUpdate.Mode = UpdateMode2.FullUpdate;
                    AppUpdate.AutoCloseProgressForm = false;
                    AppUpdate.StartUpdateAsync();
                }
                catch (Exception ex)
                {
                    // A failure to start produces the same version warning as a failed run.
                    OnAppUpdateFailed(ex);
                }
            }
            
        }

        private void appUpdate_BackgroundUpdateEnd(object sender, UpdateCompletedEventArgs e)
        {
            // One-shot handler: it detaches itself and restores the saved mode and auto-close flag
            // before looking at the result.
            AppUpdate.UpdateEnd -= appUpdate_BackgroundUpdateEnd;
            m_backgroundUpdateActive = false;
            AppUpdate.Mode = m_updateMode;
            AppUpdate.AutoCloseProgressForm = m_updateAutoClose;
            // An error is logged and the user is warned; nothing restarts.
            if (e.Result.Error != null)
            {
                OnAppUpdateFailed(e.Result.Error);
                return;
            }
            switch (e.Result.Code)
            {
                case UpdateResultCode.OK:
                    // The mode tested here is the restored one, so background checks resume only
                    // if they were running before the forced update.
                    if (AppUpdate.Mode == UpdateMode2.UpdateBackground)
                        AppUpdate.StartUpdateAsync();
                    break;
                default:
                    // Any code other than OK warns the user without logging, because there is no
                    // exception to log.
                    OnAppUpdateFailed(null);
                    break;
            }
        }

        /// <summary>
        /// Shared failure path for forced updates: logs the error when there is one, then tells the
        /// user the program is older than the application server and points to the manual update
        /// check in the Help menu.
        /// </summary>
        private static void OnAppUpdateFailed(Exception error)
        {
            if (error != null)
                ErrorHelper.LogError("Ошибка при поиске обновлений", error);
            ChooseBox.Show(
                string.Format(
                    "Версия {0} младше версии сервера приложений.\r\n"
                    + "Рекомендуется запустить поиск обновлений, "
                    + "выбрав пункт \"Проверить наличие обновлений\" меню \"Справка\".",
                    CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserApplicationName),
                "Внимание",
                Allabex.Core.Utils.ChooseIcons.Information);
        }

        /// <summary>
        /// Manual update run, called from outside this class. It blocks until StartUpdate returns.
        /// restoreUpdateMode decides whether background checks restart afterwards.
        /// </summary>
        public void ApplicationUpdate(bool restoreUpdateMode)
        {
            if (AppUpdate == null)
                return;
            // Any run in progress is stopped first.
            AppUpdate.StopUpdate();
            // An unfinished forced background update is taken over: its end handler is removed and
            // the pre-run values are put back first. Otherwise the FullUpdate values it set would
            // be saved below and made permanent.
            if (m_backgroundUpdateActive)
            {
                AppUpdate.UpdateEnd -= appUpdate_BackgroundUpdateEnd;
                m_backgroundUpdateActive = false;
                AppUpdate.Mode = m_updateMode;
                AppUpdate.AutoCloseProgressForm = m_updateAutoClose;
            }
            m_updateMode = AppUpdate.Mode;
            m_updateAutoClose = AppUpdate.AutoCloseProgressForm;
            // Manual mode with the progress form kept open for this run only.
            AppUpdate.Mode = UpdateMode2.Manual;
            AppUpdate.AutoCloseProgressForm = false;
            try
            {
                AppUpdate.StartUpdate();
            }
            finally
            {
                // The finally block restores mode and flag even if StartUpdate throws. Background
                // checks restart only when requested and when the restored mode is
                // UpdateBackground.
                AppUpdate.Mode = m_updateMode;
                AppUpdate.AutoCloseProgressForm = m_updateAutoClose;
                if (restoreUpdateMode && AppUpdate.Mode == UpdateMode2.UpdateBackground)
                    AppUpdate.StartUpdateAsync();
            }
        }

        #endregion
        public override void Restart()
        {
            // The base restart runs first, then closing the main form ends the current session.
            base.Restart();
            MainForm.Close();
        }

        public override void InitModules()
        {
            // Views and tasks from this assembly are registered before the base modules load, so
            // the modules can rely on them.
            var executingAssembly = Assembly.GetExecutingAssembly();
            ViewProvider.RegisterViews(executingAssembly);

            TaskProvider.RegisterTasks(executingAssembly);

            base.InitModules();

            // Инициализация криптографии
            InitCryptoProvider();
        }

        /// <summary>Инициализация криптографии</summary>
        private static void InitCryptoProvider()
        {
            // Prepares the CryptoPro provider, guarded by a flag file in the application data
            // folder. The file is written before Prepare and removed afterwards. If it is still
            // present at start-up, for example because an earlier start ended during Prepare,
            // preparation is skipped. All errors are only logged.
            try
            {
                // Файл-флаг инициализации
                string fileFlagInit = System.IO.Path.Combine(PathHelper.ApplicationDataPath, "~chkcrypto");
                if (!File.Exists(fileFlagInit))
                {
                    File.WriteAllText(fileFlagInit, "Initialize CryptoProvider...");
                    try
                    {
                        using (ICryptoService cryptoService = CryptoProvider.Resolve(new CryptoSettings(CryptoSettings.Providers.CryptoPro)))
                        {
                            cryptoService.Prepare();
                        }
                    }
                    finally
                    {
                        // Deleting the flag has its own try, so a failed delete is logged
                        // separately and does not hide an error from Prepare.
                        try
                        {
                            File.Delete(fileFlagInit);
                        }
                        catch (Exception ex)
                        {
                            ErrorHelper.LogError("Ошибка при постинициализации криптопровайдера", ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHelper.LogError("Ошибка при инициализации криптопровайдера", ex);
            }
        }

        #region Главное меню

        /// <summary>
        /// Code of the application's main menu (menu_code of dbo.main_menu_items).
        /// </summary>
        protected const string MainMenuCode = "smart";

        /// <summary>
        /// Presenter for the main menu; null if loading failed, in which case OnMainFormShown skips
        /// the menu.
        /// </summary>
        private MainMenuPresenter m_mainMenuPresenter;
        /// <summary>
        /// Main menu items read in BuildGUI for the MainMenuCode menu.
        /// </summary>
        private MainMenuOutcome m_mainMenu;

        /// <summary>
        /// The main menu: its items are read from the main database (after sign-in) and drawn,
        /// with the main toolbar, on the main window when it shows. A failure is shown and logged,
        /// and the main window opens without the menu.
        /// </summary>
        public override void BuildGUI()
        {
            // The base GUI is built first. The menu and navigator are then read synchronously,
            // blocking on the async loads, while the main window is not yet shown.
            base.BuildGUI();
            try
            {
                var dataSource = ApplicationContext.MainDataSource;
                var adapter = new Allabex.Core.DomainObjects.Adapters.MainMenuAdapter(new Allabex.Core.DomainObjects.Adapters.AdapterContext(dataSource, new Allabex.DbClient.DbAccessProvider()));
                // Both loads use the main data source, so BuildGUI must run after sign-in has set
                // it.
                m_mainMenu = adapter.LoadOutcomeAsync(new CommandArguments(dataSource), new MainMenuIdentifier(MainMenuCode)).GetAwaiter().GetResult();
                m_mainMenuPresenter = new MainMenuPresenter(ViewProvider.ResolveView<IMainMenuView>());
                // Only the presenter is built here; it is opened in OnMainFormShown, once the
                // window exists.
                m_mainMenuPresenter.Opened += OnMainMenuOpened;
            }
            catch (Exception ex)
            {
                ErrorHelper.ShowAndLogError("Ошибка при загрузке главного меню", ex);
            }
            // The navigator is loaded in its own try, so a menu failure does not stop it, and a
            // navigator failure leaves m_navigator null.
            try
            {
                var dataSource = ApplicationContext.MainDataSource;
                var settings = ApplicationContext.ConnectionSettings;
                var adapter = new Allabex.Core.DomainObjects.Adapters.NavigatorAdapter(new Allabex.Core.DomainObjects.Adapters.AdapterContext(dataSource, new Allabex.DbClient.DbAccessProvider()));
                // The navigator tree is selected by the connection's complex mask and user name.
                m_navigator = adapter.LoadOutcomeAsync(new CommandArguments(dataSource), new NavigatorIdentifier(settings.ComplexMask, settings.UserName)).GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                ErrorHelper.ShowAndLogError("Ошибка при загрузке навигатора", ex);
            }
        }

        public override void InitMainForm(IMainForm mainForm)
        {
            base.InitMainForm(mainForm);
            // The Shown handler is attached before OnBeforeStartUp, so the window cannot show
            // before the menu and navigator are hooked up.
            mainForm.MainFormShown += OnMainFormShown;
            // the status bar and the explorer bar the navigator opens in
            mainForm.OnBeforeStartUp();
        }

        private void OnMainFormShown(object sender, EventArgs e)
        {
            // Each part opens only if BuildGUI loaded it.
            if (m_mainMenuPresenter != null)
                m_mainMenuPresenter.Open(new BaseViewableOutcomeInfo { Outcome = m_mainMenu });
            if (m_navigator != null)
                OpenNavigator();
        }

        #endregion

        #region Навигатор

        /// <summary>
        /// Navigator tree read in BuildGUI; null if loading failed.
        /// </summary>
        private Allabex.Core.DomainObjects.Nodes.NavigationTreeOutcome m_navigator;

        /// <summary>
        /// The navigator: the user's nodes, read from the main database after sign-in, in a group
        /// of the explorer bar; the add-ins are told when it opens and when it is read again. A failure is shown and logged.
        /// </summary>
        private void OpenNavigator()
        {
            // GetInstance returns a shared presenter. The Opening and Opened handlers are attached
            // only for this Open call and are removed in finally. Updated stays attached, and the
            // -=/+= keeps exactly one subscription.
            var presenter = NavigatorPresenter.GetInstance();
            presenter.Opening += OnNavigatorOpening;
            presenter.Opened += OnNavigatorOpened;
            presenter.Updated -= OnNavigatorUpdated;
            presenter.Updated += OnNavigatorUpdated;
            try
            {
                // Opens as a group of the main explorer bar, keyed by the navigator group name,
                // that the user cannot close.
                var frameContext = new Views.Abstract.ViewContext.FrameContext(FrameType.Group)
                {
                    FrameInfo = new GroupFrameInfo { Text = "Навигатор", Key = ExplorerBar.MainExplorerBar.GROUP_NAVIGATOR, Closable = false },
                    ViewShowMode = Views.Abstract.ViewContext.ViewShowMode.Show
                };
                presenter.Open(ViewProvider.ResolveView<INavigatorView>(), ApplicationContext.MainDataSource, m_navigator, frameContext);
            }
            catch (Exception ex)
            {
                ErrorHelper.ShowAndLogError("Ошибка при открытии навигатора", ex);
            }
            finally
            {
                presenter.Opening -= OnNavigatorOpening;
                presenter.Opened -= OnNavigatorOpened;
            }
        }

        #endregion

        protected override void OnMainMenuOpened(object sender, OutcomeEventArgs eventargs)
        {
          // Forwards to the base handler with nothing added.
          base.OnMainMenuOpened(sender, eventargs);
        }

        protected override void OnNavigatorOpened(object sender, OutcomeOpenedEventArgs e)
        {
            base.OnNavigatorOpened(sender, e);

            // After the navigator opens, a database size check runs unless the program is offline.
            if (!ApplicationState.IsOffline)
            {
                try
                {
                    var model = SimpleModelProvider.ResolveModel<ProjectClassModel>(null);
                    var outcomeIdentifier = new ProtocolIdentifier();
                    var bgContext = new Views.Abstract.ViewContext.ViewContext
                                        {
                                            BGHandlerType = BGHandlerTypes.Modal
                                        };
                    // The check runs as a background command in a modal handler context through a
                    // protocol presenter titled "Внимание". BeginOpen starts it without waiting
                    // here. Failures are only logged.
                    var presenter = DomainProvider.ResolvePresenter<ProtocolPresenter>(null, outcomeIdentifier, bgContext);
                    presenter.SimpleModel.Title = "Внимание";
                    presenter.SimpleModel.BackgroundCommand = new BackgroundCommand(model.CheckDbSize);
                    presenter.BeginOpen();
                }
                catch (Exception ex)
                {
                    ErrorHelper.LogError("Ошибка при проверке размера базы.", ex);
                }
            }
        }

        /// <summary>
        /// Инициализация места входа
        /// </summary>
        protected override string[] InitConfigurationProfile()
        {
            string[] arrProfilesCreated = base.InitConfigurationProfile();
            // The prompt appears only when the base call created new profiles. The same array is
            // returned whatever the user answers.
            if (arrProfilesCreated.Length > 0)
            {
                var result = ChooseBox.Show(
                           "Обнаружены новые профили настроек. Создать на рабочем столе ярлыки запуска с этими профилями?",
                           CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserApplicationName,
                           Allabex.Core.Utils.ChooseBoxButtons.OKCancel,
                           Allabex.Core.Utils.ChooseIcons.Question,
                           Allabex.Core.Utils.ChooseBoxDefaultButton.Button1);
                if (result == ChooseBoxDialogResult.OK)
                {
                    foreach (var v in arrProfilesCreated)
                    {
                        var profileName = System.IO.Path.GetFileNameWithoutExtension(v);
                    }
                }
            }
            return arrProfilesCreated;
        }
        #region Регистраторы View

        /// <summary>
        /// Делегат, формирующий данные о форме, на основе анализа класса этой формы
        /// </summary>
        /// <param name="viewType">Тип формы</param>
        /// <param name="frameKey">Ключ формы(содержит контекст, в котором вызывается форма)</param>
        /// <param name="applyProfile">Применить профиль?</param>
        /// <returns>Информация о форме</returns>
        public static FrameInfo GetViewFrameInfo(Type viewType, FrameKey frameKey, bool applyProfile)
        {
            // Only classes implementing IView are accepted; anything else throws.
            if (viewType == null) throw new ArgumentNullException("viewType");
            if (!viewType.IsClass || !typeof(IView).IsAssignableFrom(viewType))
            {
                throw new ArgumentException("Тип представления должен быть классом и наследоваться от интерфейса IView", "viewType");
            }

            // An instance is created only for MonoForm types, and the using block disposes it
            // after its info has been read. Other IView classes give null.
            using (var form = typeof(MonoForm).IsAssignableFrom(viewType) ? Activator.CreateInstance(viewType) as MonoForm : null)
            {
                if (form != null)
                {
                    FrameType frameType = FrameType.Unknown;
                    
                    // Определяем тип фрейма
                    var frameIdentifier = frameKey.ViewContextId as FrameContextIdentifier;
                    // The frame type is taken from the frame key's context when that context is a
                    // FrameContextIdentifier; otherwise it stays Unknown.
                    if (frameIdentifier != null)
                    {
                        frameType = frameIdentifier.FrameType;
                    }
                    // Создаем ключ профиля формы
                    var formWithPersonalize = form as IPersonalizedView;
                    // A personalized view builds its own profile key. Otherwise the key is the
                    // form name, with the frame type appended when it is known; for example, a
                    // form named "OrderForm" in a Modal frame gets "OrderForm.Modal".
                    string profileKey = formWithPersonalize == null
                                        ? (frameType == FrameType.Unknown
                                           ? form.Name
                                           : string.Format("{0}.{1}", form.Name, frameType))
                                        : formWithPersonalize.CreateProfileKey(frameKey);

                    // Применяем профиль 
                    if (applyProfile)
                    {
                        // The profile is loaded into the form before its frame info is read, so
                        // the info reflects the profile.
                        if (formWithPersonalize != null)
                        {
                            formWithPersonalize.LoadFrameProfile(profileKey);
                        }
                        else
                        {
                            FormUtils.LoadProfile(form, profileKey);
                        }
                    }

                    // Загружаем информацию о форме
                    var frameInfo = FormUtils.LoadFrameInfo(form, frameType);

                    // Устанавливаем всем типам форм ключ профиля
                    frameInfo.Key = profileKey;
                    // Every frame info returned carries the profile key, whether or not the
                    // profile was applied.
                    return frameInfo;
                }
            }

            return null;
        }

        #endregion

        #endregion

    }
}
