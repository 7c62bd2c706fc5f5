/*
 * Runs news checks as scheduler tasks. CheckNewsByTimerTask builds a NewsIdentifier from the
 * connection's user link and its own settings, then resolves a NewsModel for it. It opens the news
 * presenter only when that model reports news to show. It then clears the AtStart flag, so only
 * the first run after it is set checks in non-operative mode. CheckSocialNewsAtStartTask is bound
 * to the start trigger and opens the news notify presenter without any check of its own.
 */
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainObjects;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.News;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.News;
using Allabex.Svod.DomainPresenters.Presenters;
using Allabex.Svod.DomainPresenters.Presenters.News;
using Allabex.TaskSchedulerService.Common.Tasks;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using TaskScheduler = Allabex.Core.DomainModels.TaskScheduler.TaskScheduler;
using Allabex.TaskSchedulerService.Common;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    public class NewsCustomTaskSettings : ICustomTaskSettings
    {
        /// <summary>
        /// XmlIgnore keeps these flags out of XML serialization, so they exist only on the
        /// in-memory instance.
        /// </summary>
        [XmlIgnore]
        public bool AtStart { get; set; }

        [XmlIgnore]
        public bool ManualStart { get; set; }

        [XmlIgnore]
        public IManualTaskSettings ManualTaskSettings { get; set; }

        /// <summary>
        /// Builds a new empty dictionary on each call, so this type exposes no settings unless a
        /// derived class overrides it.
        /// </summary>
        public virtual System.Collections.Generic.Dictionary<string, object> GetSettings()
        {
            return new System.Collections.Generic.Dictionary<string, object>();
        }
    }

    /// <summary>
    /// Registered with the interval trigger only, and not added to automation by default.
    /// </summary>
    [TaskSchedulerAttribute(
        "CheckNewsByTimer",
        "Проверка новостей (по таймеру)",
        "Проверка новостей (по таймеру)",
        new[]
        {
             typeof(Allabex.Core.DomainModels.Triggers.IntervalTrigger)
        },
        defaultAutomationAdd: false)]
    public class CheckNewsByTimerTask : SchedulerTask<NewsCustomTaskSettings>
    {
        public const string CHECK_NEWS_BY_TIMER = "Проверка новостей (по таймеру)";

        private readonly TaskScheduler m_taskScheduler;
        private readonly UiDataRunner<NewsPresenter> m_newsPresenterRunner;

        public CheckNewsByTimerTask
            (
            SchedulerTaskDeps<NewsCustomTaskSettings> deps,
            TaskScheduler taskScheduler,
            UiDataRunner<NewsPresenter> newsPresenterRunner
            )
            : base(deps)
        {
            this.m_taskScheduler = taskScheduler;
            this.m_newsPresenterRunner = newsPresenterRunner;
        }

        public override async Task RunAsync(CancellationToken cancellationToken)
        {
            try
            {
                int userLink = this.DataSource.Connection.UserLink;

                var ni = new NewsIdentifier()
                {
                    CheckOperative = !(this.TaskSettings is not null && this.TaskSettings.AtStart),
                    ClientType = 1,
                    UserLink = userLink,
                    CheckNewsExists = false
                };

                var NewsModel = await SvodStaticModelProvider.ResolveModelAsync<NewsModel>(this.DataSource, ni, cancellationToken);

                // The presenter is opened only when CheckNewsAsync returns true, and it is given
                // the same identifier used to resolve the model.
                if (await NewsModel.CheckNewsAsync(cancellationToken))
                {
                    await this.m_newsPresenterRunner.OpenAndBuildAsync(this.DataSource, null, ni, FrameType.ProcessOpenOrClose, null, null, null, null, default(LoadOutcomeMode?), null, cancellationToken);
                }
            }
            catch (Exception ex)
            {
                await TaskSchedulerUtils.ErrorInTaskSchedulerAsync(this.m_taskScheduler, DataSource, "CheckNewsByTimer", "Ошибка при проверке новостей", ex, cancellationToken);
            }

            // Cleared after every run, whether or not an error occurred, so later timer runs use
            // CheckOperative = true.
            if (TaskSettings is not null)
                this.TaskSettings.AtStart = false;

            // Success is set on every path, including after a reported error.
            this.TaskState.ResultType = TaskResultType.Success;
        }
    }

    [TaskSchedulerAttribute(
      "CheckSocialNews",
      "Проверка новостной ленты",
      "Проверка новостной ленты",
        new[]
        {
            typeof(Core.DomainModels.Triggers.StartTrigger),
        }, uiItem:true)]
    public class CheckSocialNewsAtStartTask : SchedulerTask<TaskSchedulerServiceSettings>
    {
        private const string CHECK_NEWS_FEED = "Проверка новостной ленты";

        private readonly UiRunner<Presenters.News.NewsNotifyPresenter> m_newsNotifyPresenterRunner;

        public CheckSocialNewsAtStartTask(SchedulerTaskDeps<TaskSchedulerServiceSettings> deps, UiRunner<Presenters.News.NewsNotifyPresenter> newsNotifyPresenterRunner) : base(deps)
        {
            this.m_newsNotifyPresenterRunner = newsNotifyPresenterRunner;
        }

        public override async Task RunAsync(CancellationToken cancellationToken)
        {
            // Opens the notify presenter with the default FrameType and no identifier.
            await this.m_newsNotifyPresenterRunner.OpenAsync(DataSource, null, null, default(Allabex.Core.Views.Abstract.Frame.FrameType), null, null, null, null, cancellationToken);

        }
    }
}
