/*
 * Handles main menu commands, each registered through a Task attribute and called with arguments
 * the task framework supplies. The handlers close the main window, show help, open the options and
 * configuration-update dialogs, start an application update, act on MDI child windows, open the
 * error-log viewer with the file paths it needs, and start SQL tracing. Dialogs are shown modally
 * with CommonUI.MainForm as owner and are disposed afterwards. Application-wide services are
 * reached by casting SmartApplication.Instance to IMonoApplication.
 */
using System;
using System.IO;
using Allabex.Core.Configuration;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.Logging;
using Allabex.Core.Tasks;
using Allabex.Core.MonoViews.DebugTools;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.DomainControllers.Presenters;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Views.UI;
using Allabex.Core.Views;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels;
using Allabex.Core.MonoControls;

namespace Allabex.Core.MonoViews.Tasks
{
    public class MainMenuTasks
    {
        [Task("Core.Exit", new[] {Commands.ExitApp})]
        public static void Exit()
        {
            CommonUI.MainForm.Close();
        }

        [Task("Core.Help", new[] {Commands.Help})]
        public static void Help()
        {
            HelpManager.ShowHelp(CommonUI.MainForm);
        }

        [Task("Core.Options", new[] { Commands.Options, Commands.OptionsPlugin })]
        public static void Options()
        {
            // A new FormConfigurationEdit is built for every Options command, and the using block
            // disposes it once ShowDialog returns.
            using (var configurationEdit = new FormConfigurationEdit())
            {
                configurationEdit.ShowDialog(CommonUI.MainForm);
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException if the running application does not implement
        /// IMonoApplication; ShowLog relies on the same cast.
        /// </summary>
        [Task("Core.AppUpdate", new[] { Commands.UpdatePlugin })]
        public static void AppUpdate()
        {
            ((IMonoApplication)SmartApplication.Instance).ApplicationUpdate(true);
        }

        [Task(Commands.WinCascade)]
        public static void WinCascade(MainMenuPresenter presenter, MainForm mainForm)
        {
            if (mainForm == null) return;
        }

        [Task(Commands.WinMosaic)]
        public static void WinMosaic(MainMenuPresenter presenter, MainForm mainForm)
        {
            if (mainForm == null) return;
        }

        [Task(Commands.WinTabsEnable)]
        public static void WinTabsEnable(MainMenuPresenter presenter, MainForm mainForm, string code, bool state)
        {
            if (mainForm == null) return;
        }

        [Task(Commands.CloseWindow)]
        public static void CloseWindow(MonoForm form)
        {
            // A null form is ignored; otherwise only that one form is closed.
            if (form == null) return;
            form.Close();
        }

        [Task(Commands.WinNewHorGroup)]
        public static void WinNewHorGroup(MainForm mainForm)
        {
            if (mainForm == null) return;
        }

        [Task(Commands.WinNewVertGroup)]
        public static void WinNewVertGroup(MainForm mainForm)
        {
            if (mainForm == null) return;
        }

        [Task(Commands.WinCloseAll)]
        public static void WinCloseAll(MainForm mainForm)
        {
            if (mainForm == null) return;
            // The method returns early when there are no MDI children; otherwise each child is
            // closed in turn.
            if (mainForm.MdiChildren.Length < 1) return;

            foreach (var frm in mainForm.MdiChildren)
            {
                frm.Close();
            }
        }

        [Task(Commands.WinActivateChild)]
        public static void WinActivateChild(MainMenuPresenter presenter, string toolCode)
        {
            // The tool code must carry the window-list prefix. For example, "MENU_WINDOWS_WIN__3"
            // passes, leaves "3", parses to 3 and activates child 3, while a missing prefix or a
            // non-numeric suffix such as "x" does nothing.
            if (string.IsNullOrEmpty(toolCode) || !toolCode.StartsWith("MENU_WINDOWS_WIN__"))
                return;

            var strWinIndex = toolCode.Substring("MENU_WINDOWS_WIN__".Length);
            int winIndex;
            if (!int.TryParse(strWinIndex, out winIndex))
                return;

            // The parsed index goes to the presenter unchanged; this method does not compare it
            // with the number of open windows.
            presenter.ActivateChild(winIndex);
        }

        [Task(Commands.ShowWinList)]
        public static void ShowWinList()
        {
        }

        [Task("Core.ShowLog", new[] { Commands.ShowLog })]
        public static void ShowLog(string message)
        {
            // The application log name is the configured log file pattern followed by today's date
            // as yyyyMMdd and ".txt".
            var sFileName = string.Format("{0}{1}.txt", Loggers.LogFilePattern, DateTime.Now.ToString("yyyyMMdd"));
            var updateLogFile = ((IMonoApplication)SmartApplication.Instance).AppUpdateLogFileName;

            var tempDir = Path.GetTempPath();
            // The zip name also includes hours and minutes, so two calls within the same minute
            // produce the same temp path.
            var tempFile = Path.Combine(tempDir, "log" + DateTime.Now.ToString("yyyyMMdd_HHmm") + ".zip");

            var updateConfigPath = ((IMonoApplication)SmartApplication.Instance).AppUpdate.ConfigFile;
            // The config copy is named by date only, so every call on the same day uses the same
            // path.
            var tempConfigApp = Path.Combine(tempDir, "app" + DateTime.Now.ToString("yyyyMMdd") + ".config");

            ErrorLogViewState errorLogViewState = new ErrorLogViewState
                                                  {
                                                      LogApp = sFileName,
                                                      LogUpdate = updateLogFile,
                                                      LogFile = tempFile,
                                                      ConfigUpdate = updateConfigPath,
                                                      ConfigApp = tempConfigApp,
                                                      Message = message
                                                  };

            // The presenter is resolved without a data source and disposed as soon as Open
            // returns.
            using (ErrorLogPresenter logPresenter = PresenterProvider.ResolvePresenter<ErrorLogPresenter>(null))
            {
                logPresenter.Open(new FrameContext(FrameType.Default), errorLogViewState);
            }
        }

        [Task("Core.MakeConfigUpdate", new[] { "Allabex.Budget.Plugins.MakeConfigUpdatePlugin" })]
        public static void MakeConfigUpdate()
        {
            using (FormUpdateConfig mClass = new FormUpdateConfig())
            {
                mClass.ShowDialog(CommonUI.MainForm);
            }
        }

        [Task("Core.SqlTrace")]
        public static void ShowSqlTracer()
        {
            DebuggingTools.ShowSqlTracer();
        }

        [Task("Core.SqlTrace2File")]
        [SupportOffline(false, "Трассировка событий сервера")]
        public static void SqlTrace2File(DataSource dataSource)
        {
            SqlTraceFileIdentifier sqlTraceFileIdentifier = new SqlTraceFileIdentifier();

            var presenter = DomainProvider.ResolvePresenter<SqlTraceFilePresenter>(dataSource, sqlTraceFileIdentifier);
            // The presenter is only asked to BeginOpen and is not disposed here, unlike
            // ErrorLogPresenter in ShowLog.
            presenter.BeginOpen();
        }
    }
}
