/*
 * Exposes two BFT imports, dictionaries and the budget registry, each in two forms: an interactive
 * command that opens an import presenter in the main frame, and a scheduled task. A scheduled task
 * checks its settings and builds a database source from them. It then runs the import inside a
 * background handler that shows a progress bar. Completion and failure callbacks write into the
 * same TaskState object that the task method returns. Both scheduled tasks read
 * BFTDictImportSettings, so they share connection and proxy fields.
 */
using Allabex.Core;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Svod.DomainModels.EOD.BFT;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Utils;
using System.Linq;
using Allabex.Svod.Views.UI.EOD.BFT;
using System;
using Allabex.Core.Multithreading;
using Allabex.Core.Tasks;
using Allabex.Svod.DomainPresenters.Presenters.EOD.BFT;
using Allabex.Core.ResourceProvider;
using Allabex.Svod.Utils.Settings.BFT;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using System.Data;
using Allabex.Core.Data;
using System.Threading.Tasks;
using Allabex.Svod.DomainModels.Abstract;
using System.Net;
using Allabex.Core.DomainControllers.Tasks.Triggers;
using Allabex.Svod.DomainPresenters.Presenters.BFT;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    /// <summary>
    /// Holds only static entry points and keeps no instance state.
    /// </summary>
    public class BFTTasks
    {
        #region ImportDicts
        /// <summary>
        /// Interactive entry point. It opens the import presenter against the current user's
        /// original data source, with no settings check.
        /// </summary>
        [Task("Svod.ImportBFTDicts")]
        public static void ImportBFTDicts()
        {
            var presenter =
                      DomainProvider.ResolvePresenter<BFTDictImportPresenter>(SvodApplication.CurrentUser.OriginalDataSource, new FrameContext(FrameType.Main)
                      {
                          FrameInfo = new Allabex.Core.Views.Abstract.Frame.FrameInfo.FrameInfo
                          {
                              Text = "Импорт справочников",
                              Icon = ResourceProvider.LoadIconFromImage("dict")
                          }
                      });
            presenter.BeginOpen();
        }
        /// <summary>
        /// Runs only from a ScheduledTrigger. Its settings are edited through
        /// BFTDictImportSettingsPresentable.
        /// </summary>
        [TaskScheduler("ImportBFTDicts", "Импорт справочников", "Импорт справочников", new Type[] { typeof(ScheduledTrigger) }, typeof(BFTDictImportSettingsPresentable))]
        public static TaskState ImportBFTDictsTask(ICustomTaskSettings settings)
        {
            var taskState = new TaskState();
            var loadSettings = settings as BFTDictImportSettings;
            // Returns Error at once in standard mode, or when the settings are null or not
            // BFTDictImportSettings. No data source is created in that case.
            if (ApplicationContext.Current.IsStandardMode || loadSettings == null)
            {
                taskState.ResultType = TaskResultType.Error;
                taskState.ResultText = "Не определены параметры запуска задачи";
                return taskState;
            }
            // The background command must assign its out result and return true to report that it
            // ran.
            var handler = BghBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
            {
                // One id is shared by every dictionary imported in this run, so all the per-row
                // imports carry the same import id.
                Guid importId = Guid.NewGuid();

                // The connection comes from the stored task settings, not from the current user's
                // data source.
                var dataSource = DataUtils.CreateDataSource(SvodConstants.GetFakeLink(), "dataSource", connectionStringParams: loadSettings.ConnectionSettings.Server, dataBase: loadSettings.ConnectionSettings.DataBase, userName: loadSettings.ConnectionSettings.UserName, decryptedPassword: loadSettings.DecryptedPassword);

                var loadContext = new LoadDataContext2(dataSource, false);
                // Each row of the returned table names one dictionary and its date range. CODE,
                // BEGIN_DATE2 and END_DATE2 are read from each row below.
                var d = LoadDataModel2.GetDictBFTDictions(bgHandler, loadContext);

                // Select() with no filter returns all rows, and ToList snapshots them. The rows
                // are then imported concurrently, sharing dataSource, importId and loadSettings.
                // If any row throws, Parallel.ForEach rethrows after the loop as an
                // AggregateException.
                Parallel.ForEach(d.Select().ToList(), (row) =>
                {
                                var context = new BFTDictImportModel.BFTImportContext() { 
                                    DataSource = dataSource,
                                    Id = importId,
                                    DictCode = row["CODE"].ToString(),
                                    StartDate = Convert.ToDateTime(row["BEGIN_DATE2"]),
                                    EndDate = Convert.ToDateTime(row["END_DATE2"]),

                                    ServiceUrl = loadSettings.ServiceUrl,

                                    DictCheckCount = loadSettings.DictCheckCount,
                                    DictCheckInterval = loadSettings.DictCheckInterval
                                };

                                // Without UseProxy, context.Proxy is left unset.
                                if (loadSettings.UseProxy)
                                {
                                    context.Proxy = new WebProxy(loadSettings.ProxyServer, loadSettings.ProxyServerPort);
                                    if (!string.IsNullOrEmpty(loadSettings.ProxyLogin))
                                    {
                                        // A login such as "CORP\ivanov" splits into domain "CORP"
                                        // and user "ivanov". "\ivanov" (index 0) or "CORP\"
                                        // (backslash last) gives a null domain, and then the whole
                                        // login string is used as the user name.
                                        var index = loadSettings.ProxyLogin.IndexOf('\\');
                                        var domain = index > 0 && index < loadSettings.ProxyLogin.Length - 1 ? loadSettings.ProxyLogin.Substring(0, index) : null;
                                        context.Proxy.Credentials = (domain == null ? new NetworkCredential(loadSettings.ProxyLogin, loadSettings.ProxyPassword) : new NetworkCredential(loadSettings.ProxyLogin.Substring(index + 1), loadSettings.ProxyPassword, domain));
                                    }
                                    else
                                    {
                                        // With an empty login, the proxy authenticates with the
                                        // credentials of the running process.
                                        context.Proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                                    }
                                }
                                // Unlike the budget registry import, no background handler is
                                // passed here.
                                BFTDictImportModel.ImportDiction(null, context);

                });
                // The command produces no result value.
                result = null;
                return true;
            }, new object[] { }
            ).BGHandlerType(BGHandlerTypes.WithProgressBar)
            .OnCompleted((s2, e2) =>
            {
                // Only Completed and Canceled are mapped. Any other state leaves ResultType as the
                // new TaskState set it.
                if (e2 == CompleteState.Completed)
                {
                    taskState.ResultType = TaskResultType.Success;
                }
                else if (e2 == CompleteState.Canceled)
                {
                    taskState.ResultType = TaskResultType.Undone;
                }
            })
            .OnFailed((s3, e3) =>
            {
                // The exception message becomes the task's result text.
                taskState.ResultType = TaskResultType.Error;
                taskState.ResultText = e3.Message;
            })
            .Build(new ViewContext() { BGHandlerType = BGHandlerTypes.WithProgressBar });
            
            // If the handler is not ready, the operation is never started and taskState is
            // returned with its initial values.
            if (handler.IsReady)
            {
                handler.ExecuteOperation("Импорт справочников...");
            }
            return taskState;
        }
        #endregion

        #region ImportBFTBudgetRegistry
        /// <summary>
        /// Same pattern as ImportBFTDicts, but it opens the budget registry import presenter.
        /// </summary>
        [Task("Svod.ImportBFTBudgetRegistry")]
        public static void ImportBFTBudgetRegistry()
        {
            var presenter =
                      DomainProvider.ResolvePresenter<BFTBudgetRegistryImportPresenter>(SvodApplication.CurrentUser.OriginalDataSource, new FrameContext(FrameType.Main)
                      {
                          FrameInfo = new Allabex.Core.Views.Abstract.Frame.FrameInfo.FrameInfo
                          {
                              Text = "Импорт бюджетной росписи",
                              Icon = ResourceProvider.LoadIconFromImage("document")
                          }
                      });
            presenter.BeginOpen();
        }
        /// <summary>
        /// Uses the dictionary settings type and presentable, so connection and proxy configuration
        /// match the dictionary task.
        /// </summary>
        [TaskScheduler("ImportBFTBudgetRegistryTask", "Импорт бюджетной росписи", "Импорт бюджетной росписи", new Type[] { typeof(ScheduledTrigger) }, typeof(BFTDictImportSettingsPresentable))]
        public static TaskState ImportBFTBudgetRegistryTask(ICustomTaskSettings settings)
        {
            var taskState = new TaskState();
            var loadSettings = settings as BFTDictImportSettings;
            // Same guard as the dictionary task: standard mode or missing settings ends with Error
            // before any work.
            if (ApplicationContext.Current.IsStandardMode || loadSettings == null)
            {
                taskState.ResultType = TaskResultType.Error;
                taskState.ResultText = "Не определены параметры запуска задачи";
                return taskState;
            }
            var handler = BghBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
            {
                Guid importId = Guid.NewGuid();
                var dataSource = DataUtils.CreateDataSource(SvodConstants.GetFakeLink(), "dataSource", connectionStringParams: loadSettings.ConnectionSettings.Server, dataBase: loadSettings.ConnectionSettings.DataBase, userName: loadSettings.ConnectionSettings.UserName, decryptedPassword: loadSettings.DecryptedPassword);

                // A single context covers the whole run, so there is no per-row loop here.
                var context = new BFTBudgetRegistryImportModel.BFTImportContext()
                {
                    DataSource = dataSource,
                    Id = importId,
                    Year = DateTime.Now.Year

                };


                // Same proxy and credential parsing as the dictionary import, applied once to the
                // single context.
                if (loadSettings.UseProxy)
                {
                    context.Proxy = new WebProxy(loadSettings.ProxyServer, loadSettings.ProxyServerPort);
                    if (!string.IsNullOrEmpty(loadSettings.ProxyLogin))
                    {
                        var index = loadSettings.ProxyLogin.IndexOf('\\');
                        var domain = index > 0 && index < loadSettings.ProxyLogin.Length - 1 ? loadSettings.ProxyLogin.Substring(0, index) : null;
                        context.Proxy.Credentials = (domain == null ? new NetworkCredential(loadSettings.ProxyLogin, loadSettings.ProxyPassword) : new NetworkCredential(loadSettings.ProxyLogin.Substring(index + 1), loadSettings.ProxyPassword, domain));
                    }
                    else
                    {
                        context.Proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                    }
                }
                // bgHandler is passed through here, unlike the null handler in the dictionary
                // import.
                BFTBudgetRegistryImportModel.ImportBudgetRegistry(bgHandler, context);

                result = null;
                return true;
            }, new object[] { }
            ).BGHandlerType(BGHandlerTypes.WithProgressBar)
            .OnCompleted((s2, e2) =>
            {
                // Mapping matches the dictionary task: Completed gives Success, Canceled gives
                // Undone, and other states leave ResultType unchanged.
                if (e2 == CompleteState.Completed)
                {
                    taskState.ResultType = TaskResultType.Success;
                }
                else if (e2 == CompleteState.Canceled)
                {
                    taskState.ResultType = TaskResultType.Undone;
                }
            })
            .OnFailed((s3, e3) =>
            {
                taskState.ResultType = TaskResultType.Error;
                taskState.ResultText = e3.Message;
            })
            .Build(new ViewContext() { BGHandlerType = BGHandlerTypes.WithProgressBar });

            // Without a ready handler, the returned state keeps its initial values.
            if (handler.IsReady)
            {
                handler.ExecuteOperation("Импорт бюджетной росписи...");
            }
            return taskState;
        }
        #endregion
    }
}
