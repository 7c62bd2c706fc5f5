using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Allabex.ApplicationUpdate;
using Allabex.Core.DomainControllers;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.WinViews.Controls;

namespace Allabex.Core.WinViews
{
    /// <summary>
    /// A WinForms application of the "Smart" shell: WinForms dialogs for the standard messages, the
    /// main window run by Application.Run; once it is shown the modules are registered in the
    /// background and each registered start-up module is started.
    /// </summary>
    public class WinSmartApplicationContext : SmartApplicationContext
    {
        private const int REGISTER_MODULES = 1;
        private readonly AppUpdate m_appUpdate = new AppUpdate();

        /// <summary>
        /// The update component of the application.
        /// </summary>
        public AppUpdate AppUpdate
        {
            get { return m_appUpdate; }
        }

        /// <summary>
        /// The main window while it runs.
        /// </summary>
        public Form MainForm { get; private set; }

        public override bool OnInit()
        {
            Application.EnableVisualStyles();
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += OnThreadException;
            return base.OnInit();
        }

        protected override void InitStandardDialogs()
        {
            ChooseBox.InitChooseBox(new WinChooseBox());
        }

        protected override void RunMainForm<TMainForm>()
        {
            var form = (Form)(object)Activator.CreateInstance<TMainForm>();
            MainForm = form;
            WinViews.MainForm = form;
            form.Shown += (sender, e) => StartModules();
            Application.Run(form);
            MainForm = null;
        }

        public override void Exit()
        {
            var mainForm = MainForm ?? WinViews.MainForm;
            if (mainForm != null)
                mainForm.Close();
            else
                Application.Exit();
        }

        /// <summary>
        /// Registers the modules in the background, then starts the start-up modules.
        /// </summary>
        public void StartModules()
        {
            var handler = MTManager.GetBGHandler(BGHandlerTypes.Modal, this, REGISTER_MODULES,
                new BackgroundHelper(RegisterModules), ModulesRegistered, null);
            if (handler != null)
                handler.ExecuteOperation("Регистрация модулей");
        }

        private void ModulesRegistered(object sender, CompleteState state)
        {
            if (state != CompleteState.Success)
                return;
            foreach (KeyValuePair<Type, string> module in SmartApplication.Modules)
            {
                var startUpModule = (StartUpModule)Activator.CreateInstance(module.Key);
                startUpModule.PluginName = module.Value;
                startUpModule.StartUpMethod();
            }
        }

        private static void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            ErrorHelper.ShowError("Ошибка приложения", e.Exception);
        }
    }
}
