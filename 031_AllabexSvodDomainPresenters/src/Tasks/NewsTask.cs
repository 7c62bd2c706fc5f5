/*
 * Checks news for each data source and keeps a "CheckNewsByTimer" entry in the task scheduler's
 * user node in step with the NEWS_CHECK_INTERVAL option. CheckNewsAtStart runs one check per data
 * source, then removes, retunes or adds that timer task and saves the scheduler to XML after each
 * change. CheckNewsByTimer, the task behind that entry, runs the same check with onStart false.
 * CheckNews runs a modal background query through NewsModel and opens NewsPresenter only when it
 * reports news. The remaining tasks open the social news notifier and the news edit, copy and
 * export presenters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainControllers.Tasks.Triggers;
using Allabex.Core.Multithreading;
using Allabex.Core.Tasks;
using Allabex.Core.Tasks.Triggers;
using TaskScheduler = Allabex.Core.Tasks.TaskScheduler;
using TaskSchedulerAttribute = Allabex.Core.Tasks.TaskSchedulerAttribute;
using TaskState = Allabex.Core.Tasks.TaskState;
using ITrigger = Allabex.TaskSchedulerService.Common.Tasks.ITrigger;
using NodeData = Allabex.TaskSchedulerService.Common.Tasks.NodeData;
using IntervalTriggerSettings = Allabex.Core.DomainModels.Triggers.IntervalTriggerSettings;
using Allabex.Core.Tree;
using Allabex.Core.Utils;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.News;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.DomainObjects.ModelIdentifiers.News;
using Allabex.Svod.DomainPresenters.Presenters.EOD;
using Allabex.Svod.DomainPresenters.Presenters.News;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Constants;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainPresenters.Presenters;
using Allabex.Core.DomainControllers.Tasks.TaskSchedulerModels;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    /// <summary>
    /// Interval trigger type that identifies the news timer task; CheckNewsAtStart finds the
    /// existing task by looking for a trigger of this type.
    /// </summary>
    public class NewsCheckTrigger : IntervalTrigger
    {
        public NewsCheckTrigger()
            : base()
        {
        }

        /// <summary>
        /// Receives the already scaled and clamped interval computed in CheckNewsAtStart.
        /// </summary>
        public NewsCheckTrigger(int interval)
            : base(interval)
        {
        }

        public NewsCheckTrigger(bool remoteConnection)
            : base(remoteConnection)
        {
        }

        public override bool Equals(object obj)
        {
            // Equality needs the exact runtime type, so a subclass never equals a
            // NewsCheckTrigger, and then compares only the trigger settings.
            return obj != null
                && obj.GetType() == typeof(NewsCheckTrigger)
                && ((NewsCheckTrigger)obj).Settings.Equals(Settings);
        }

        public override int GetHashCode()
        {
            // A constant hash stays consistent with Equals whatever the settings hold, since equal
            // triggers always share it.
            return 0;
        }
    }

    /// <summary>
    /// Задачи для новостей
    /// </summary>
    public static class NewsTask
    {

        #region Методы

        /// <summary>
        /// Проверка новостей на актуальность при старте программы
        /// </summary>
        [TriggerAttribute(typeof(StartTrigger))]
        [TaskAttribute("CheckNewsAtStart", "Проверка новостей при старте программы", "Проверка новостей при старте программы")]
        public static void CheckNewsAtStart(IEnumerable<DataSource> dataSources)
        {
            foreach (DataSource dataSource in dataSources)
            {
                // Startup checks pass onStart true, which sets CheckOperative to false in the
                // identifier built by CheckNews.
                CheckNews(dataSource, true);
            }

            try
            {
                // Errors reading the option or changing the scheduler are logged by the catch
                // below, after the per-source checks have already been started.
                var interval = LoadDataModel2.GetNumericOption(null, "NEWS_CHECK_INTERVAL", null,
                    new LoadDataContext2(SvodApplication.CurrentUser.OriginalDataSource));
                // A missing option becomes -1, which the next check turns into the default of 5.
                var checkNewsInterval = interval.HasValue ? Convert.ToInt32(interval) : -1;
                if (checkNewsInterval < 0)
                    checkNewsInterval = 5;
                // Zero turns the timer off; a negative or missing value never reaches here because
                // it was replaced by 5.
                if (checkNewsInterval == 0)
                {
                    //Удаляем задачу из таск скедулера
                    foreach (var node in TaskScheduler.Instance.UserNode.Nodes)
                    {
                        var nodeData = node.Data as TaskNodeData;
                        // Only the first node whose TaskID is "CheckNewsByTimer" is removed; if
                        // none exists nothing is saved.
                        if (nodeData != null && nodeData.TaskID == "CheckNewsByTimer")
                        {
                            TaskScheduler.Instance.RemoveNode(node);
                            TaskSchedulerModel.SaveTaskSchedulerToXml();
                            // Returning right after RemoveNode ends the loop over the node
                            // collection it just changed.
                            return;
                        }
                    }
                }
                else
                {
                    // The option is scaled by 60 and capped, e.g. the default 5 gives 300, while
                    // 2000 gives 120000 and is cut to 100000.
                    checkNewsInterval *= 60;
                    if (checkNewsInterval > 100000) checkNewsInterval = 100000;
                    foreach (var node in TaskScheduler.Instance.UserNode.Nodes)
                    {
                        // Nodes that carry no task data or belong to another task are skipped.
                        if (!(node.Data is TaskNodeData) || ((TaskNodeData)node.Data).TaskID != "CheckNewsByTimer")
                            continue;

                        // A matching node with no NewsCheckTrigger is passed over, so the search
                        // continues and the task is added below if no other node qualifies.
                        var triggers = NodeHasIntervalTrigger(node);
                        if (triggers != null)
                        {
                            // Settings go through object so the cast to IntervalTriggerSettings
                            // compiles whatever their static type; the XML is rewritten only when
                            // the interval actually changes.
                            if (((IntervalTriggerSettings)(object)triggers.Settings).Interval != checkNewsInterval)
                            {
                                ((IntervalTriggerSettings)(object)triggers.Settings).Interval = checkNewsInterval;
                                TaskSchedulerModel.SaveTaskSchedulerToXml();
                            }
                            return;
                        }
                    }
                    //Не удалось найти таск. Добавляем.
                    TaskScheduler.Instance.AddTask("CheckNewsByTimer", TaskScheduler.Instance.UserNode, "Проверка новостей по таймеру", "Проверка новостей по таймеру",
                       new List<ITrigger> { new NewsCheckTrigger(checkNewsInterval) }, new List<ITrigger>() { });
                    TaskSchedulerModel.SaveTaskSchedulerToXml();
                }
            }
            catch (Exception e)
            {
                ErrorHelper.LogError(e.Message, e);
            }
        }

        /// <summary>
        /// The task ID here is the same string CheckNewsAtStart searches for and adds, which ties
        /// the scheduler entry to this method.
        /// </summary>
        [TaskSchedulerAttribute("CheckNewsByTimer", "Проверка новостей по таймеру", "Проверка новостей по таймеру", new Type[] { typeof(NewsCheckTrigger) }, new string[] { })]
        public static TaskState CheckNewsByTimer(IEnumerable<DataSource> dataSources)
        {
            foreach (DataSource dataSource in dataSources)
            {
                CheckNews(dataSource, false);
            }
            // The result is always Good, whether or not news was found or the check failed,
            // because CheckNews logs its own errors.
            return new TaskState
            {
                ResultType = TaskResultType.Good
            };
        }

        /// <summary>
        /// Проверка, есть ли у ноды тригер NewsCheckTrigger (естественно, среди всех его типов).
        /// </summary>
        private static NewsCheckTrigger NodeHasIntervalTrigger(INode<NodeData> node)
        {
            // Returns the first trigger of type NewsCheckTrigger among all the node's triggers, or
            // null when there is none.
            return node.Data.Triggers.OfType<NewsCheckTrigger>().FirstOrDefault();
        }

        /// <summary>
        /// Проверка новостей на актуальность
        /// </summary>
        /// <param name="onStart">Проверка при запуске програмы или по таймеру</param>
        private static void CheckNews(DataSource dataSource, bool onStart)
        {
            try
            {
                // CheckOperative is true only for timer runs; ClientType is 2 for a client-server
                // application and 1 otherwise.
                var identifier = new NewsIdentifier
                {
                    CheckOperative = !onStart,
                    ClientType = (byte)(ApplicationContext.Current.ApplicationType == ApplicationType.ClientServer ? 2 : 1),
                    UserLink = SvodApplication.CurrentUser.GetUserLink(dataSource),
                    CheckNewsExists = false,
                };

                // Captured by both lambdas: the background command sets it and the completion
                // handler reads it to decide whether to open the presenter.
                var newsExists = false;
                var handler = BghBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    // The model is resolved per run for this data source and identifier; its
                    // CheckNews result alone decides whether news is shown.
                    var newsModel = SimpleModelProvider.ResolveModel<NewsModel>(dataSource, identifier);
                    newsExists = newsModel.CheckNews();
                    result = null;
                    return true;
                })
                 .BGHandlerType(BGHandlerTypes.Modal)
                 .OnCompleted((s, e) =>
                 {
                     if (newsExists)
                     {
                         var context = new FrameContext(FrameType.Child);
                         // The same identifier used for the check is passed to the presenter,
                         // which opens in a child frame.
                         DomainProvider.ResolvePresenter<NewsPresenter>(dataSource, identifier, context).BeginOpen();
                     }
                 })
                 .Build(new ViewContext { BGHandlerType = BGHandlerTypes.Modal });
                // If the handler is not ready the check is silently skipped for this data source.
                if (handler.IsReady)
                    handler.ExecuteOperation("Проверка новостей...");
            }
            catch (Exception e)
            {
                // Errors raised while building or starting the operation are logged so the
                // caller's loop goes on with the next data source.
                ErrorHelper.LogError(e.Message, e);
            }
        }

        /// <summary>
        /// Проверка и ображение к серверу для новостей
        /// </summary>
        [TriggerAttribute(typeof(StartTrigger))]
        [TaskAttribute("CheckSocialNews", "Проверка новостей ленты", "Проверка новостей ленты")]
        public static void CheckSocialNewsAtStart(IEnumerable<DataSource> dataSources)
        {
            foreach (DataSource dataSource in dataSources)
            {
                //Запрос новостей при запуске приложения работает только если у приложения есть основная БД
                if (!dataSource.IsMain)
                {
                    // Sources other than the main one are skipped, so each main source gets its
                    // own notifier.
                    continue;
                }
                var newsNotifyPresenter = DomainProvider.ResolvePresenter<NewsNotifyPresenter>(dataSource);
                newsNotifyPresenter.Open();
            }
        }

        [TaskAttribute("Svod.CreateNews")]
        public static void CreateNews(DataSource dataSource)
        {
            // NewsLink comes from SvodConstants.GetFakeLink instead of a caller-supplied link, and
            // CopyOutcome is false, which sends the edit presenter a new, unsaved news item.
            var identifier = new DomainObjects.ModelIdentifiers.News.NewsEditIdentifier
                                {
                                    NewsLink = SvodConstants.GetFakeLink(),
                                    CopyOutcome = false
                                };
            var presenter = DomainProvider.ResolvePresenter<DomainPresenters.Presenters.News.NewsEditPresenter>(dataSource, identifier,
                                                new FrameContext(FrameType.Modal));
            presenter.BeginOpen();
        }

        [TaskAttribute("Svod.EditNews")]
        public static void EditNews(DataSource dataSource, int link, string name)
        {
            // Same identifier shape as CopyNews, differing only in CopyOutcome being false.
            var identifier = new NewsEditIdentifier
                                {
                                    NewsLink = link,
                                    CopyOutcome = false
                                };
            // Unlike CreateNews and CopyNews, the modal frame gets a caption built from the
            // supplied name.
            var presenter = DomainProvider.ResolvePresenter<DomainPresenters.Presenters.News.NewsEditPresenter>(dataSource, identifier,
                                    new FrameContext(FrameType.Modal)
                                    {
                                        FrameInfo = new FrameInfo() { Text = string.Format("Новость {0}", name) }
                                    }
                                               );
            presenter.BeginOpen();
        }

        [TaskAttribute("Svod.CopyNews")]
        public static void CopyNews(DataSource dataSource, int link)
        {
            // CopyOutcome true asks the edit presenter to start from the news item at link as a
            // copy.
            var identifier = new NewsEditIdentifier
                                {
                                    NewsLink = link,
                                    CopyOutcome = true
                                };
            var presenter = DomainProvider.ResolvePresenter<DomainPresenters.Presenters.News.NewsEditPresenter>(dataSource, identifier,
                                                new FrameContext(FrameType.Modal));
            presenter.BeginOpen();
        }

        [TaskAttribute("Svod.ExportNews")]
        public static void ExportNews(DataSource dataSource, List<int> links)
        {
            // The link list is passed as given, with no check for null or empty input.
            var identifier = new DictionaryNewsExportIdentifier() { Links = links };
            var presenter = DomainProvider.ResolvePresenter<DictionaryNewsExportPresenter>(dataSource, identifier,
                                                new FrameContext(FrameType.Child));
            presenter.BeginOpen();
        }

        #endregion

    }
}
