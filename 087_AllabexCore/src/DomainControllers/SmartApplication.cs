using System;
using System.Collections.Generic;
using System.IO;
using Allabex.Core.Addins;
using Allabex.Core.DomainModels.Events;
using Allabex.Core.Views.UI.MainForm;

namespace Allabex.Core.DomainControllers
{
    /// <summary>
    /// A desktop application of the framework: one per process (<see cref="Instance"/>), made by
    /// <see cref="Create{T}"/>, set up by <see cref="Init"/> and run by <see cref="Run{TMainForm}"/>.
    /// The steps are virtual so each kind of application (GTK, WinForms, service) supplies its own.
    /// </summary>
    public abstract class SmartApplication
    {
        private static SmartApplication s_instance;
        private static readonly Dictionary<Type, string> s_modules = new Dictionary<Type, string>();

        private EventHandler<ClosingEventArgs> m_afterClosing;

        /// <summary>
        /// The running application; null before <see cref="Create{T}"/>.
        /// </summary>
        public static SmartApplication Instance
        {
            get { return s_instance; }
        }

        /// <summary>
        /// Context of the running application.
        /// </summary>
        public static DesktopApplicationContext Context
        {
            get { return s_instance == null ? null : s_instance.ApplicationContext; }
        }

        /// <summary>
        /// Makes the application of type <typeparamref name="T"/> the running one.
        /// </summary>
        public static T Create<T>() where T : SmartApplication, new()
        {
            var application = new T();
            s_instance = application;
            return application;
        }

        /// <summary>
        /// Registers a start-up module given by type, with its plugin ("type@assembly").
        /// </summary>
        public static void RegisterModule(Type moduleType, string pluginName)
        {
            lock (s_modules)
                s_modules[moduleType] = pluginName;
        }

        public static void UnregisterModule(Type moduleType)
        {
            lock (s_modules)
                s_modules.Remove(moduleType);
        }

        /// <summary>
        /// The start-up modules registered, with their plugins.
        /// </summary>
        public static IDictionary<Type, string> Modules
        {
            get
            {
                lock (s_modules)
                    return new Dictionary<Type, string>(s_modules);
            }
        }

        /// <summary>
        /// Context of this application; made by <see cref="CreateApplicationContext"/> in <see cref="Init"/>.
        /// </summary>
        public DesktopApplicationContext ApplicationContext { get; protected set; }

        /// <summary>
        /// State of this application (kept on its context).
        /// </summary>
        protected ApplicationContextState ApplicationState
        {
            get { return ApplicationContext; }
        }

        /// <summary>
        /// Name of the application shown to the user.
        /// </summary>
        public virtual string ApplicationName
        {
            get { return ApplicationContext == null ? null : ApplicationContext.AppTitle; }
        }

        /// <summary>
        /// Name of the product complex the application belongs to; null for none.
        /// </summary>
        protected virtual string ComplexName
        {
            get { return null; }
        }

        /// <summary>
        /// Caption of the main window.
        /// </summary>
        protected virtual string MainFormText
        {
            get { return MakeMainFormText(ApplicationName); }
        }

        /// <summary>
        /// Warning given before work is interrupted (an update, a restart).
        /// </summary>
        public virtual string DataLossWarning
        {
            get { return "Все несохранённые данные будут потеряны. Продолжить?"; }
        }

        /// <summary>
        /// The main window, once it is made.
        /// </summary>
        public IMainForm MainForm { get; protected set; }

        /// <summary>
        /// The application is to start again after it ends.
        /// </summary>
        public bool IsRestarting { get; private set; }

        /// <summary>
        /// The main window is closing and nothing has vetoed it yet: windows with unsaved data may
        /// cancel.
        /// </summary>
        public event EventHandler<ClosingEventArgs> AfterClosing
        {
            add { m_afterClosing += value; }
            remove { m_afterClosing -= value; }
        }

        /// <summary>
        /// The user has signed in and the application is to run (the licence, where used, granted).
        /// </summary>
        public event EventHandler Authenticated;

        #region Start

        /// <summary>
        /// Sets the application up; false when it cannot start.
        /// </summary>
        public bool Init()
        {
            return InitInternal();
        }

        /// <summary>
        /// Logs in and runs the main window of type <typeparamref name="TMainForm"/> until it closes.
        /// </summary>
        public void Run<TMainForm>()
        {
            if (!PrepareRun())
                return;
            try
            {
                BuildGUI();
                RunMainForm<TMainForm>();
            }
            finally
            {
                ApplicationState.IsRunning = false;
            }
        }

        /// <summary>
        /// Logs in and runs the application's own main window (<see cref="RunMainForm()"/>).
        /// </summary>
        public void Run()
        {
            if (!PrepareRun())
                return;
            try
            {
                BuildGUI();
                RunMainForm();
            }
            finally
            {
                ApplicationState.IsRunning = false;
            }
        }

        private bool PrepareRun()
        {
            Authenticate();
            if (!ApplicationState.IsAuthenticated)
                return false;
            if (ApplicationState.UseLicensing && !CheckLicence())
                return false;
            ApplicationState.IsRunning = true;
            Authenticated?.Invoke(this, EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// The steps of setting up, in order: the context, settings, dialogs, resources, styles,
        /// registrations, the modules, then <see cref="OnInit"/>.
        /// </summary>
        protected virtual bool InitInternal()
        {
            ApplicationContext = CreateApplicationContext();
            Core.ApplicationContext.Current = ApplicationContext;
            ApplicationContext.ProjectNumber = GetProjectNumber();
            OnInitApplicationContext();
            ApplicationContext.AppTitle = ApplicationName;

            InitExceptionHandlers();
            InitSettings();
            InitStandardDialogs();
            InitResources();
            InitHelp();
            SetDefaultVisualStyles();
            RegisterDataAccesses();
            RegisterBGHandlers();
            RegisterFrameTypes();
            RegisterStartUpModels();
            RegisterStartUpPresenters();
            InitConfigurationProfile();
            InitModules();
            return OnInit();
        }

        /// <summary>
        /// Makes the context of the application.
        /// </summary>
        protected abstract DesktopApplicationContext CreateApplicationContext();

        /// <summary>
        /// Product number of the application.
        /// </summary>
        public virtual ApplicationContextState.ProjectNumbers GetProjectNumber()
        {
            return ApplicationContextState.ProjectNumbers.Unknown;
        }

        /// <summary>
        /// Fills the new context (version file, licensing, version comparer).
        /// </summary>
        protected virtual void OnInitApplicationContext()
        {
        }

        /// <summary>
        /// Loads the application's settings.
        /// </summary>
        protected virtual void InitSettings()
        {
        }

        protected virtual void InitExceptionHandlers()
        {
            AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
            {
                var exception = e.ExceptionObject as Exception;
                ShowCriticalError(exception == null ? Convert.ToString(e.ExceptionObject) : exception.Message, "Критическая ошибка");
            };
        }

        protected virtual void InitStandardDialogs()
        {
        }

        protected virtual void InitResources()
        {
        }

        protected virtual void InitHelp()
        {
        }

        protected virtual void SetDefaultVisualStyles()
        {
        }

        protected virtual void RegisterDataAccesses()
        {
        }

        protected virtual void RegisterBGHandlers()
        {
        }

        protected virtual void RegisterFrameTypes()
        {
        }

        protected virtual void RegisterStartUpModels()
        {
        }

        protected virtual void RegisterStartUpPresenters()
        {
        }

        /// <summary>
        /// Sets up the settings profiles; returns the profile files made on this run.
        /// </summary>
        protected virtual string[] InitConfigurationProfile()
        {
            return new string[0];
        }

        /// <summary>
        /// Starts the add-ins and runs the start-up module of each.
        /// </summary>
        public virtual void InitModules()
        {
            foreach (var extension in StartupExtensions)
                extension.InitModule();
        }

        /// <summary>
        /// Last step of setting up; false stops the start.
        /// </summary>
        protected virtual bool OnInit()
        {
            return true;
        }

        /// <summary>
        /// Folder of the add-in registry (the add-ins found in the application's folder).
        /// </summary>
        protected virtual string AddinRegistryPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Allabex", "addins"); }
        }

        /// <summary>
        /// The start-up modules of the application's add-ins.
        /// </summary>
        protected virtual IEnumerable<StartupExtension> StartupExtensions
        {
            get
            {
#if NETFRAMEWORK
                var folder = Core.ApplicationContext.Current.StartupPath;
                AddinManager.PlatformAddinManager.Initialize(AddinRegistryPath, folder);
                return AddinManager.PlatformAddinManager.StartupExtensions;
#else
                return new StartupExtension[0];
#endif
            }
        }

        #endregion

        #region Login and licence

        /// <summary>
        /// Logs the user in; sets <see cref="ApplicationContextState.IsAuthenticated"/> on success.
        /// </summary>
        protected virtual void Authenticate()
        {
        }

        /// <summary>
        /// Asks the licence server for a licence of the application's product; a refusal is shown
        /// and stops the start.
        /// </summary>
        protected virtual bool CheckLicence()
        {
            var reply = Security.LicenceClient.Check(ApplicationContext.ProjectNumber, ApplicationContext.ApplicationVersion);
            if (reply.Granted)
                return true;
            ShowCriticalError(reply.Message, MakeMainFormText("Лицензия"));
            return false;
        }

        #endregion

        #region Main window

        /// <summary>
        /// Builds the application's parts of the user interface before the main window runs.
        /// </summary>
        public virtual void BuildGUI()
        {
        }

        /// <summary>
        /// Makes and runs the main window of type <typeparamref name="TMainForm"/>.
        /// </summary>
        protected abstract void RunMainForm<TMainForm>();

        /// <summary>
        /// Runs the application's own main window.
        /// </summary>
        protected virtual void RunMainForm()
        {
            throw new InvalidOperationException("Приложение не задаёт главное окно: запустите его с типом главного окна.");
        }

        /// <summary>
        /// Attaches the application to its main window.
        /// </summary>
        public virtual void InitMainForm(IMainForm mainForm)
        {
            MainForm = mainForm;
            mainForm.Text = MainFormText;
            mainForm.MainFormClosing += OnMainFormClosing;
        }

        /// <summary>
        /// Caption "name" or "name - complex".
        /// </summary>
        protected string MakeMainFormText(string name)
        {
            return string.IsNullOrEmpty(ComplexName) ? name : string.Format("{0} - {1}", name, ComplexName);
        }

        /// <summary>
        /// The main window is closing: the open windows are asked (<see cref="AfterClosing"/>).
        /// </summary>
        protected virtual void OnMainFormClosing(object sender, ClosingEventArgs e)
        {
            if (ApplicationState.IsRunning && !e.Cancel)
                FireAfterClosing(e);
        }

        protected void FireAfterClosing(ClosingEventArgs e)
        {
            var handler = m_afterClosing;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// The main menu has opened: the modules are told.
        /// </summary>
        protected virtual void OnMainMenuOpened(object sender, OutcomeEventArgs eventargs)
        {
            foreach (var extension in StartupExtensions)
                extension.OnMainMenuOpened();
        }

        /// <summary>
        /// The navigator is opening: the modules are told.
        /// </summary>
        protected virtual void OnNavigatorOpening(object sender, EventArgs e)
        {
            foreach (var extension in StartupExtensions)
                extension.OnNavigatorOpening();
        }

        /// <summary>
        /// The navigator has opened: the modules are told.
        /// </summary>
        protected virtual void OnNavigatorOpened(object sender, OutcomeOpenedEventArgs e)
        {
            foreach (var extension in StartupExtensions)
                extension.OnNavigatorOpened();
        }

        /// <summary>
        /// The navigator has been refreshed: the modules are told.
        /// </summary>
        protected virtual void OnNavigatorUpdated(object sender, EventArgs e)
        {
            foreach (var extension in StartupExtensions)
                extension.OnNavigatorUpdated();
        }

        /// <summary>
        /// Ends the application to start it again.
        /// </summary>
        public virtual void Restart()
        {
            IsRestarting = true;
        }

        #endregion

        #region Messages

        protected virtual void ShowMessage(string message)
        {
            Console.WriteLine(message);
        }

        protected abstract void ShowCriticalError(string message, string caption);

        #endregion
    }
}
