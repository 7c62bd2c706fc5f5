/*
 * Presenter for the desktop report navigation window. It links the window's events to data loads
 * and to a child window whose kind depends on the mode in the presenter's identifier: a task list
 * in TaskList mode or statistics in Statistics mode. Each load handler runs synchronously when the
 * presenter is already on a background thread (IsInThread). Otherwise it starts a background
 * command and hands the result back to the view later, through the event args or
 * View.AfterBuildView. Every budget tree load reads SimpleModel.BudgetTreeTimeStamp and then
 * stores the new stamp there, so the loads share that value. The child presenter is found again on
 * each access by looking up its model key, so nothing here holds a reference to it.
 */
using System.Text;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.UI.Dictionary;
using System;
using System.Collections.Generic;
using Allabex.Core;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainModels.Report;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainObjects.Items;
using Allabex.Svod.DomainPresenters.Presenters.Selection;
using Allabex.Svod.Views.UI.Report;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.Views.ViewStates.Selection;
using System.Data;
using Allabex.Core.Tree;
using Allabex.Svod.DomainModels.BudgetHierarchy;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.Utils.Utils;

namespace Allabex.Svod.DomainPresenters.Presenters.Report
{
	/// <summary>
	/// Решает задачи взаимодействия IReportNavigationView с моделью ReportNavigationModel и презентерами дочерних окон списка листов согласования и статистики. 
	/// Зависимоть: от режима с которым открыто окно.
	/// </summary>
	[KnownViewContext(FrameType.Desktop)]
    public class ReportNavigationPresenter : BaseSvodSimplePresenter<Allabex.Svod.Views.UI.Report.IReportNavigationView, ReportNavigationModel>
    {
        /// <summary>
        /// Статический конструктор презентера.
        /// </summary>
        /// <param name="dataSource">Источник данных в котором будет открыт список листов согласования.</param>
        /// <param name="mode">Режим с которым будет работать окно.</param>
        /// <returns>Созданный презентер.</returns>
        public static ReportNavigationPresenter GetInstance(DataSource dataSource, ReportNavigationMode mode)
        {
            // The identifier carries only the mode. Later handlers read it back through
            // SimpleModel.Identifier.Mode to decide which child window to open and how to load the
            // forms tree.
            var outcomeIdentifier = new ReportNavigationIdentifier { Mode = mode };
            var frameContext = new FrameContext(FrameType.Desktop);
            // Resolved with a desktop frame context, which matches the KnownViewContext attribute
            // on the class.
            var result = DomainProvider.ResolvePresenter<ReportNavigationPresenter>(dataSource, outcomeIdentifier, frameContext);
            return result;
        }

        /// <summary>
        /// Подписка на события вида.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            // The base subscriptions are attached first. UnsubscribeFromViewEvents removes these
            // handlers before calling the base, so teardown runs in reverse order.
            base.SubscribeToViewEvents();
            // The explicit delegate construction is equivalent to the method-group form used on
            // the lines below. The removal in UnsubscribeFromViewEvents matches it because
            // delegates compare equal by target and method.
            this.View.LoadTree += new Core.Views.Events.ViewEventHandler<IReportNavigationView, LoadBudgetTreeEventArgs>(this.OnViewLoadTree);
            this.View.OpenTaskList += OnOpenTaskList;
            this.View.LoadBudgetHistory += OnLoadBudgetHistory;
            this.View.LoadGroupsTree += OnLoadGroupsTree;
            this.View.OpenOrganization += OnOpenOrganization;
            this.View.BuildView += OnBuildView;
            this.View.OpenSelection += OnOpenSelection;
            this.View.OpenOrganizationRouteList += OnOpenOrganizationRouteList;
        }

        /// <summary>
        /// Отписка от событий
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            // Every handler added in SubscribeToViewEvents must be removed here. A handler left
            // attached would keep this presenter reachable from the view and still react to its
            // events.
            this.View.LoadTree -= this.OnViewLoadTree;
            this.View.OpenTaskList -= OnOpenTaskList;
            this.View.LoadBudgetHistory -= OnLoadBudgetHistory;
            this.View.LoadGroupsTree -= OnLoadGroupsTree;
            this.View.OpenOrganization -= OnOpenOrganization;
            this.View.BuildView -= OnBuildView;
            this.View.OpenSelection -= OnOpenSelection;
            this.View.OpenOrganizationRouteList -= OnOpenOrganizationRouteList;

            base.UnsubscribeFromViewEvents();
        }

        /// <summary>
        /// Презентер списка листов согласования.
        /// </summary>
        public ReportTaskListPresenter TaskListPresenter
        {
            get
            {
                // Looks for an existing task-list model whose entity ID is "TASK_LIST", ignoring
                // case. When no such model exists yet, the getter returns null and creates
                // nothing.
                var taskListModelKey = SimpleModelProvider.FindModelKey<ReportTaskListModel>(key =>
                    string.Equals(key.EntityID.Value, "TASK_LIST", StringComparison.InvariantCultureIgnoreCase));

                if (taskListModelKey != null)
                {
                    // Resolving by the found key's OutcomeID returns the presenter bound to the
                    // model that already exists, not a new one.
                    return this.ResolveSimplePresenter<ReportTaskListPresenter>(taskListModelKey.OutcomeID);
                }

                return null;
            }
        }

        /// <summary>
        /// Вид списка листов согласования.
        /// </summary>
        public IReportTaskListView TaskListView
        {
            get
            {
                var presenter = TaskListPresenter;
                // Null when no task-list model is registered. Callers such as OnClosed must check
                // for this.
                return presenter != null ? presenter.View : null;
            }
        }

        /// <summary>
        /// Презентер статистики.
        /// </summary>
        public ReportStatisticsPresenter ReportStatisticsPresenter
        {
            get
            {
                // Same lookup as TaskListPresenter, but for a statistics model with the entity ID
                // "REPORT_SBOR_STAT".
                var modelKey = SimpleModelProvider.FindModelKey<ReportStatisticsModel>(key =>
                    string.Equals(key.EntityID.Value, "REPORT_SBOR_STAT", StringComparison.InvariantCultureIgnoreCase));

                if (modelKey != null)
                {
                    return this.ResolveSimplePresenter<ReportStatisticsPresenter>(modelKey.OutcomeID);
                }

                return null;
            }
        }

        /// <summary>
        /// Вид статистики.
        /// </summary>
        public IReportStatisticsView ReportStatisticsView
        {
            get
            {
                // Null when no statistics model is registered.
                var presenter = this.ReportStatisticsPresenter;
                return presenter != null ? presenter.View : null;
            }
        }

        /// <summary>
        /// По закрытию, модели, открывшей этот презентер необходимо передать параметры открытия(например, 
        /// модели списка листов согласования передают фильтра автообновления).
        /// </summary>
        public override void OnClosed()
        {
            // The base close logic runs before the child window is handled.
            base.OnClosed();

            // Only the child window that matches the mode is closed. Any other mode, such as
            // Selection, closes no child here.
            switch (this.SimpleModel.Identifier.Mode)
            {
                case ReportNavigationMode.TaskList:
                    var taskListView = this.TaskListView;
                    if (taskListView != null)
                    {
                        // In a web application the child view is not closed from here and stays
                        // open.
                        if (ApplicationContext.Current.ApplicationType != ApplicationType.WebApplication)
                        {
                            taskListView.CloseView();
                        }                        
                    }
                    break;
                case ReportNavigationMode.Statistics:
                    var statView = this.ReportStatisticsView;
                    if (statView != null)
                    {
                        // Same web-application exception as the task-list branch.
                        if (ApplicationContext.Current.ApplicationType != ApplicationType.WebApplication)
                        {
                            statView.CloseView();                            
                        }                        
                    }
                    break;
            }
        }

        // реакция на загрузку иерархии бюджетов и организаций.
        private void OnViewLoadTree(IReportNavigationView sender, LoadBudgetTreeEventArgs args)
        {
            // The date is read here only for the background command's caption. Both load paths
            // pass args.Date to GetTree directly.
            var date = args.Date;
            
            ITree<BudgetHierarchyItem> tree = null;

            // On a background thread the tree is loaded inline and args.Tree is filled before the
            // handler returns. No background command is started.
            if (this.IsInThread)
            {
                // GetTree receives the last stored timestamp and returns a pair: Key is the new
                // timestamp and Value is the tree.
                var result = BudgetHierarchyModel.GetTree(this.ViewContext.BackgroundHandler, this.DataSource, args.Date, this.SimpleModel.BudgetTreeTimeStamp,
                    new LoadDataContext(false, this.SimpleModel.InternalCacheMode));
                // A null tree is replaced by an empty one, so the view always receives a tree
                // object.
                tree = result.Value ?? NodeTree<BudgetHierarchyItem>.Provider.NewTree();
                
                // запоминаем timeData для случая, когда изменится только дата.
                this.SimpleModel.BudgetTreeTimeStamp = result.Key;
                
                args.Tree = tree;
            }
            else
            {
                // From the UI thread the load runs as a background command. args.Tree is assigned
                // only later in a callback, after this handler has already returned, so the view
                // has to accept a tree that arrives late.
                this.BeginBackgroundCommand("Загрузка дерева организаций и бюджетов на " + date.ToShortDateString(),
                    new BackgroundHandlerInViewContextBuilder(new BackgroundCommand(delegate (IBackgroundHandler bgHandler, out object result, object[] parameters)
                        {
                            result = null;
                            var r = BudgetHierarchyModel.GetTree(bgHandler, this.DataSource, args.Date, this.SimpleModel.BudgetTreeTimeStamp,
                                new LoadDataContext(false, this.SimpleModel.InternalCacheMode));

                            // The tree is captured in the closure variable and read back by the
                            // OnCompleted callback.
                            tree = r.Value;

                            // запоминаем timeData для случая, когда изменится только дата.
                            this.SimpleModel.BudgetTreeTimeStamp = r.Key;
                            return true;
                        }))
                        .OnCompleted(delegate(object sender2, CompleteState completeState)
                        {
                            // OnCompleted assigns a tree whatever the completion state, falling
                            // back to an empty tree. OnTreeLoaded runs only when the state is
                            // Success.
                            args.Tree = tree ?? NodeTree<BudgetHierarchyItem>.Provider.NewTree();
                          
                            if (completeState == CompleteState.Success)
                            {
                                this.OnTreeLoaded();
                            }
                        }).OnFailed(delegate(object s3, Exception e)
                        {
                            // On failure the error is shown and logged, and the view gets an empty
                            // tree so it has something to display.
                            ErrorHelper.ShowAndLogError(e.Message, e);
                            args.Tree = NodeTree<BudgetHierarchyItem>.Provider.NewTree();
                        })
                        .OnProgress(OnProgress));
            }
        }

        void OnOpenTaskList(IReportNavigationView sender, OpenTaskListEventArgs args)
        {
            // The view state from the event supplies the year, the period, the tree links and, in
            // Statistics mode, the form links.
            var flter = args.ViewState;
            // Only the TaskList and Statistics modes open a child window. Any other mode falls
            // through and does nothing.
            switch (this.SimpleModel.Identifier.Mode)
            { 
                // When FilterDateOff is set, PeriodType and PeriodNumber are both null, so the
                // identifier narrows only by Year and TreeLinks. When it is clear, both period
                // values come from the filter.
                case ReportNavigationMode.TaskList:
                    // подбираем идентификтор списка листов согласования списку листов согласования. 
                    var taskListOutcomeIdentifier = new ReportTaskListIdentifier
                    {
                        Year = flter.Year,
                        PeriodType = flter.FilterDateOff ? (int?)null: flter.PeriodType,
                        PeriodNumber = flter.FilterDateOff ? (int?)null : flter.PeriodNumber,
                        TreeLinks = flter.TreeLinks,
                        NavigationMode = this.SimpleModel.Identifier.Mode
                    };

                    // получаем презентер списка листов согласования
                    var taskListPresenter = this.TaskListPresenter ??
                        this.ResolveSimplePresenter<ReportTaskListPresenter>(taskListOutcomeIdentifier);

                    // разворачиваем так же список листов согласования, если он доступен
                    if (ApplicationContext.Current.ApplicationType == ApplicationType.WebApplication)
                    {
                        // The web application always calls BeginOpen, whether or not the child
                        // window already has data loaded.
                        taskListPresenter.BeginOpen(flter);
                    }
                    else
                    {
                        // The navigation view is frozen before the child window loads. Within this
                        // method, UnFreeze is called only in the branch where auto-reload is off.
                        sender.Freeze();

                        // A child model that already has an outcome is reused: its identifier is
                        // replaced and it is reloaded, instead of a second window being opened.
                        if (taskListPresenter.SimpleModel != null && taskListPresenter.SimpleModel.Outcome != null)
                        {
	                        // A missing AutoUpdateReportList setting counts as true, so the list
	                        // reloads unless the setting is explicitly false.
	                        var autoReload = this.SimpleModel.Settings.AutoUpdateReportList.GetValueOrDefault(true);
                            // The identifier is replaced even when no reload follows, so the next
                            // reload uses the new filter.
                            taskListPresenter.SimpleModel.ModifyOutcomeIdentifier(taskListOutcomeIdentifier);
                            if (autoReload)
                            {
                                taskListPresenter.BeginReload(flter);             
                            }
                            else
                            {
                                sender.UnFreeze();
                            }
                        }
                        else
                        {
                            // A busy background handler on the child presenter is only logged.
                            // BeginOpen is still called right after.
                            if (taskListPresenter.ViewContext != null && taskListPresenter.ViewContext.BackgroundHandler != null && taskListPresenter.ViewContext.BackgroundHandler.IsBusy)
                            {
                                ErrorHelper.LogError("Не удалось запустить обновление списка отчетов");
                            }

                            taskListPresenter.BeginOpen(flter);
                        }
                    }
                    break;
                case ReportNavigationMode.Statistics:
                    // подбираем идентификтор списка листов согласования списку листов согласования. 
                    var statisticsOutcomeIdentifier = new ReportStatisticsIdentifier
                    {
                        Year = flter.Year,
                        PeriodType = flter.FilterDateOff ? (int?)null : flter.PeriodType,
                        PeriodNumber = flter.FilterDateOff ? (int?)null : flter.PeriodNumber,
                        TreeLinks = flter.TreeLinks,
                        NavigationMode = this.SimpleModel.Identifier.Mode,
                        FormLinks = FormStatisticsContext.GetContext(flter.GetFormLinks())
                    };

                    // получаем презентер списка листов согласования
                    var statPresenter = this.ReportStatisticsPresenter ??
                        this.ResolveSimplePresenter<ReportStatisticsPresenter>(statisticsOutcomeIdentifier);

                    // разворачиваем так же список листов согласования, если он доступен
                    if (ApplicationContext.Current.ApplicationType == ApplicationType.WebApplication)
                    {
                        statPresenter.BeginOpen(flter);
                    }
                    else
                    {
                        // Unlike the task-list branch, statistics does not check the auto-update
                        // setting: an existing outcome is always reloaded, and UnFreeze is not
                        // called in this method.
                        sender.Freeze();
                        if (statPresenter.SimpleModel != null && statPresenter.SimpleModel.Outcome != null)
                        {
                            statPresenter.SimpleModel.ModifyOutcomeIdentifier(statisticsOutcomeIdentifier);
                            statPresenter.BeginReload(flter);
                        }
                        else
                        {
                            statPresenter.BeginOpen(flter);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Loads the list of budget tree versions and returns it to the view through args.Budgets.
        /// </summary>
        private void OnLoadBudgetHistory(IReportNavigationView sender, LoadBudgetsDictionaryEventArgs args)
        {
            DataTable budgetHistory = null;

            // On a background thread the version list is loaded inline, and args.Budgets is set
            // before the handler returns.
            if (this.IsInThread)
            {
                budgetHistory = LoadDataModel.GetBudgetTreeVersionsList(this.DataSource, new LoadDataContext(false, this.SimpleModel.InternalCacheMode));
                // A null result becomes an empty DataTable, so the view never receives null.
                args.Budgets = budgetHistory ?? new DataTable();
            }
            else
            {
                this.BeginBackgroundCommand("Загрузка версий...",
                     new BackgroundHandlerInViewContextBuilder(new BackgroundCommand(delegate (IBackgroundHandler bgHandler, out object result, object[] parameters)
                     {
                         result = null;
                         budgetHistory = LoadDataModel.GetBudgetTreeVersionsList(this.DataSource, new LoadDataContext(false, this.SimpleModel.InternalCacheMode));
                         return true;
                     })).OnCompleted(delegate(object sender2, CompleteState e)
                     {
                         // Runs for any completion state, falling back to an empty table. On
                         // failure the error is reported and the view still gets an empty table.
                         args.Budgets = budgetHistory ?? new DataTable();
                     }).OnFailed(delegate(object sender2, Exception e)
                     {
                         ErrorHelper.ShowAndLogError(e.Message, e);
                         args.Budgets = new DataTable();
                     }));
            }

        }

        /// <summary>
        /// Loads the report group tree from the model and returns it through args.Tree. It uses the
        /// same inline-or-background pattern as the other load handlers.
        /// </summary>
        private void OnLoadGroupsTree(IReportNavigationView sender, LoadGroupsTreeEventArgs args)
        {
            ITree<ReportGroup> tree = null;

            if (this.IsInThread)
            {
                tree = this.SimpleModel.LoadGroupsTree();
                // A null tree becomes an empty tree.
                args.Tree = tree ?? NodeTree<ReportGroup>.Provider.NewTree();
            }
            else
            {
                this.BeginBackgroundCommand("Загрузка дерева групп...",
                    new BackgroundHandlerInViewContextBuilder(new BackgroundCommand(delegate (IBackgroundHandler bgHandler, out object result, object[] parameters)
                    {
                        result = null;
                        tree = this.SimpleModel.LoadGroupsTree();
                        return true;
                    })).OnCompleted(delegate(object sender2, CompleteState e)
                    {
                        // Assigned whatever the completion state. The failure callback below
                        // assigns an empty tree after reporting the error.
                        args.Tree = tree ?? NodeTree<ReportGroup>.Provider.NewTree();
                    }).OnFailed(delegate(object sender2, Exception e)
                    {
                        ErrorHelper.ShowAndLogError(e.Message, e);
                        args.Tree = NodeTree<ReportGroup>.Provider.NewTree();
                    }));
            }
        }

        /// <summary>
        /// Loads up to three data sets in a single background command and passes them together to
        /// View.AfterBuildView.
        /// </summary>
        void OnBuildView(IReportNavigationView sender, InitializeReportNavigationEventArgs args)
        {
            // Each result stays null when its flag in args is false. AfterBuildView then receives
            // null for that part.
            DataTable budgetHistoryList = null;
            ITree<BudgetHierarchyItem> budgetTree = null;
            ITree<ReportGroup> formsTree = null;
            // Unlike the other load handlers, there is no IsInThread check: this work always runs
            // as a background command.
            this.BeginBackgroundCommand("Настройка отображения...", new BackgroundHandlerInViewContextBuilder(new BackgroundCommand(delegate (IBackgroundHandler bgHandler, out object result, object[] parameters)
            {
                result = null;

                if (args.LoadBudgetHistoryList)
                {
                    // Each step reports progress value 0 along with its own caption.
                    ModelUtils.ShowBgState(bgHandler, 0, "Загрузка списка версий дерева организаций и бюджетов");
                    budgetHistoryList = LoadDataModel.GetBudgetTreeVersionsList(this.DataSource, new LoadDataContext(false, this.SimpleModel.InternalCacheMode));
                }

                if (args.LoadBudgetTree)
                {
                    ModelUtils.ShowBgState(bgHandler, 0, "Загрузка дерева организаций и бюджетов");
                    // The tree date is the end of the period described by the profile settings'
                    // period type, number and year.
                    var date = args.ProfileSettings.Settings.PeriodType.GetPeriodEnd(args.ProfileSettings.Settings.PeriodNumber, args.ProfileSettings.Settings.Year);
                    // Reads and then updates the shared BudgetTreeTimeStamp, like the budget tree
                    // loads in OnViewLoadTree.
                    var r = BudgetHierarchyModel.GetTree(bgHandler, this.DataSource, date, this.SimpleModel.BudgetTreeTimeStamp, new LoadDataContext(false, this.SimpleModel.InternalCacheMode));
                    
                    budgetTree = r.Value;

                    // запоминаем timeData для случая, когда изменится только дата.
                    this.SimpleModel.BudgetTreeTimeStamp = r.Key;
                }

                if (args.LoadFormsTree)
                {
                    // In Selection mode the forms tree is filled with selections. In every other
                    // mode it holds the report groups.
                    switch (this.SimpleModel.Identifier.Mode)
                    {
                        case ReportNavigationMode.Selection:
                            ModelUtils.ShowBgState(bgHandler, 0, "Загрузка списка выборок");
                            formsTree = this.SimpleModel.LoadSelections();
                            break;
                        default:
                            ModelUtils.ShowBgState(bgHandler, 0, "Загрузка списка форм");
                            formsTree = this.SimpleModel.LoadGroupsTree();
                            break;
                    }
                }

                return true;
            })).OnCompleted(delegate(object s2, CompleteState e2)
            { 
                // Called for any completion state. Null results are passed on as they are, not
                // replaced with empty objects as the other handlers do.
                this.View.AfterBuildView(args.ProfileSettings, budgetHistoryList, budgetTree, formsTree);
            })
            .OnFailed(delegate(object s3, Exception e3)
            {
                // On failure the error is shown and logged, and AfterBuildView is not called.
                ErrorHelper.ShowAndLogError(e3.Message, e3);
            })
            .OnProgress(OnProgress));
        }

        /// <summary>
        /// Only DataLoading gets a custom caption. Every other message type uses the base
        /// presenter's text.
        /// </summary>
        public override string GetBackgroundMessage(BackgroundMessageType messageType, Exception error)
        {
            switch (messageType)
            {
                case BackgroundMessageType.DataLoading: return "Загрузка фильтров списка отчетов...";
                default: return base.GetBackgroundMessage(messageType, error);
            }
        }

        private void OnTreeLoaded()
        {
        }

        private void OnOpenOrganization(IReportNavigationView sender, EditBaseDictionaryEntityArgs args)
        {
            // The organization dictionary window is opened for the link and copy link carried by
            // the event.
            var outcomeIdentifier = new OrganizationIdentifier {Link = args.Link, CopyLink = args.CopyLink};
            var presenter = this.ResolveSimplePresenter<DomainPresenters.Presenters.Dictionary.OrganizationPresenter>(outcomeIdentifier);
            presenter.BeginOpen();
        }

        void OnOpenSelection(IReportNavigationView sender, OpenSelectionEventArgs args)
        {
            // Opens the selection editor for the chosen selection. Its desktop view state carries
            // the current report filter settings, and the third argument is passed as null.
            SelectionEditPresenter.OpenSelection(this.DataSource, args.SelectionLink, null, new DesktopSelectionViewState{ReportFilterSettings = args.Settings});
        }

        void OnOpenOrganizationRouteList(IReportNavigationView sender, OpenOrganizationRouteListEventArgs args)
        {
            var flter = args.ViewState;
            var periodYear = flter.Year;
            // With FilterDateOff set, both the period number and the period type become null.
            int? periodNumber = flter.FilterDateOff ? (int?) null : flter.PeriodNumber;
            int? periodType = flter.FilterDateOff ? (int?) null : flter.PeriodType;
            
            // No period type means the request covers the whole year. The user must confirm with
            // Ok, and any other answer cancels without loading.
            if (!periodType.HasValue)
            {
                if (
                    ChooseBox.Show(
                        String.Format(
                            "Вы собираетесь посмотреть все листы согласования за {0} год. Продолжить?",
                            periodYear), "Внимание", ChooseBoxButtons.OkCancel, ChooseIcons.Warning) !=
                    ChooseBoxDialogResult.Ok)
                {
                    return;
                }
            }

            StringBuilder list = null;
            this.BeginBackgroundCommand("Получение листа согласования...",
                                        new BackgroundHandlerInViewContextBuilder(new BackgroundCommand(
                                                                                      delegate(
                                                                                          IBackgroundHandler bgHandler,
                                                                                          out object result,
                                                                                          object[] parameters)
                                                                                          {
                                                                                              result = null;
                                                                                              // Null period values are passed as 0. This
                                                                                              // LoadDataContext is built without the model's
                                                                                              // InternalCacheMode, unlike the other loads.
                                                                                              list = LoadDataModel.GetOrganizationSignList(this.DataSource, args.OrganizationLink, periodYear, periodType.GetValueOrDefault(0), periodNumber.GetValueOrDefault(0), new LoadDataContext(false));
                                                                                              return true;
                                                                                          }))
                                            .OnCompleted(delegate(object s2, CompleteState e2)
                                                             { 
                                                                 // The protocol is shown only when a list was
                                                                 // returned. A null result shows nothing.
                                                                 if (list != null)
                                                                 {
                                                                     View.ShowProtocol(list.ToString());
                                                                 }
                                                             })
                                            .OnFailed(
                                                delegate(object s3, Exception e3)
                                                    {
                                                        // A failure is shown and logged, and no protocol is
                                                        // displayed.
                                                        ErrorHelper.ShowAndLogError(e3.Message, e3);
                                                    })
                                            .OnProgress(OnProgress));
        }
	}
}
