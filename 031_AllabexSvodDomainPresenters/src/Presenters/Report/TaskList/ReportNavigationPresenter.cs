/*
 * Acts as the dockable report-navigation panel. It loads a budget and organization tree, the list
 * of that tree's versions, and a tree of form groups (or of selections) in the background, then
 * hands them to its view. When the view raises OpenTaskList, it opens or refreshes a separate
 * report-list presenter chosen by the panel's navigation mode: task list, electronic archive,
 * statistics or compare. Those companion presenters are looked up each time through ModelSeeker by
 * model type and an entity-id string, then resolved through DomainProvider; only the compare
 * presenter is held in a property. Handlers are attached in SubscribeToViewEvents and detached in
 * UnsubscribeFromViewEvents. OnOpened and OnReloaded start a full build on non-web clients, and
 * OnClosed closes the companion view for the current mode.
 */
using System;
using System.Collections.Generic;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Storage;
using Allabex.Core.Tree;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.BudgetHierarchy;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.DomainObjects.ModelIdentifiers.RouteAgreement;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Selection;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.Selection;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.BudgetHierarchy;
using Allabex.Svod.Utils.Structures.Dictionary.SystemDictions;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.Views.ViewStates.Selection;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using System.Data;
using System.Linq;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainObjects;
using Allabex.Svod.DomainObjects.Items;


namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
    /// <summary> Представитель навигации по отчетам </summary>
    [KnownViewContext(FrameType.KeyDockable)]
    public class ReportNavigationPresenter : BaseSvodSimplePresenter<IReportNavigationView, ReportNavigationModel>
    {
        #region Конструкторы и методы инициализации

        #region Препроцессинг

        /// <summary> Получить экземпляр представителя для указанного движка данных </summary>
        /// <param name="dataSource"> Движок данных </param>
        /// <param name="mode"> Режим работы навигации </param>
        public static ReportNavigationPresenter GetInstance(DataSource dataSource, ReportNavigationMode mode)
        {
            // Compare mode does not resolve a navigation presenter of its own: it searches for a
            // CompareReportModel whose outcome identifier is in Compare mode and returns that
            // compare presenter's NavigationPresenter. When no such model is found, the method
            // returns null. Every other mode resolves a presenter keyed by a
            // ReportNavigationIdentifier that carries only the mode, in a KeyDockable frame.
            switch (mode)
            {
                case ReportNavigationMode.Compare:
                    {
                        // The predicate casts each candidate key's OutcomeID to
                        // ReportTaskListIdentifier and accepts it only when that identifier's
                        // NavigationMode is Compare.
                        var model = ModelSeeker.FindModelKey<CompareReportModel>(key => ((ReportTaskListIdentifier)key.OutcomeID).NavigationMode == ReportNavigationMode.Compare, "CompareReportModel");
                        if (model == null) return null;
                        else return DomainProvider.ResolvePresenter<CompareReportPresenter>(model.DataSource, model.OutcomeID).NavigationPresenter;
                    }
                default:
                    {
                        // The passed dataSource is used here, whereas the Compare branch takes the
                        // data source from the found model key instead.
                        return DomainProvider.ResolvePresenter<ReportNavigationPresenter>(dataSource, new ReportNavigationIdentifier { Mode = mode }, new FrameContext(FrameType.KeyDockable));
                    }
            }
        }

        /// <summary> Получить переопределённые свойства для контекста представления </summary>
        /// <param name="viewContextID"> Идентификатор контекста представления </param>
        /// <param name="presenterCommandType"> Тип выполняемой команды </param>
        /// <returns> Переопределённые свойста контекста представления </returns>
        public override ViewContext.OverrideProperties GetViewContextOverride(ViewContextIdentifier viewContextID,
            Core.DomainControllers.Abstract.Presenters.PresenterCommandType presenterCommandType)
        {
            // The base override properties are returned as they are, except for the dock tab icon.
            // The icon is changed only when the frame info is a DxDockFrameInfo and the command is
            // Open, so other commands and other frame kinds keep the base result untouched.
            ViewContext.OverrideProperties result = base.GetViewContextOverride(viewContextID, presenterCommandType);
            //  получение свойства иконки DxDockFrameInfo  
            DxDockFrameInfo dxDockInfo = result.FrameInfo as DxDockFrameInfo;

            if (dxDockInfo != null && presenterCommandType == Core.DomainControllers.Abstract.Presenters.PresenterCommandType.Open)
            {
                // Task and Compare share one icon. A mode value with no case here leaves whatever
                // icon the base result already had.
                switch (SimpleModel.OutcomeIdentifier.Mode)
                {
                    case ReportNavigationMode.Task:
                        {
                            dxDockInfo.TabHeaderIcon = ResourceProvider.LoadImage("table_search24");
                            break;
                        }
                    case ReportNavigationMode.Compare:
                        {
                            dxDockInfo.TabHeaderIcon = ResourceProvider.LoadImage("table_search24");
                            break;
                        }
                    case ReportNavigationMode.Statistics:
                        {
                            dxDockInfo.TabHeaderIcon = ResourceProvider.LoadImage("diagram");
                            break;
                        }
                    case ReportNavigationMode.Selection:
                        {
                            dxDockInfo.TabHeaderIcon = ResourceProvider.LoadImage("comission");
                            break;
                        }
                    case ReportNavigationMode.EArc:
                        {
                            dxDockInfo.TabHeaderIcon = ResourceProvider.LoadImage("archive");
                            break;
                        }
                }
            }

            return result;
        }

        /// <summary>
        /// Подпишись на события представления
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            // The base subscription runs first. Every handler added here has a matching removal in
            // UnsubscribeFromViewEvents, so a new view event needs an entry in both lists.
            base.SubscribeToViewEvents();
            View.LoadBudgetTree += OnLoadBudgetTree;
            View.OpenTaskList += OnOpenTaskList;
            View.LoadGroupsTree += OnLoadGroupsTree;
            View.OpenOrganization += OnOpenOrganization;
            View.BuildView += OnBuildView;
            View.OpenSelection += OnOpenSelection;
            View.OpenOrganizationRouteList += OnOpenOrganizationRouteList;
            View.OpenUsersList += OnOpenUsersList;
            View.LoadOrganizations += OnLoadOrganizations;
        }

        /// <summary>
        /// Отпишись от событий представления
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            // Handlers are detached before the base call, the reverse of the subscribe order,
            // where the base runs first.
            View.LoadBudgetTree -= OnLoadBudgetTree;
            View.OpenTaskList -= OnOpenTaskList;
            View.LoadGroupsTree -= OnLoadGroupsTree;
            View.OpenOrganization -= OnOpenOrganization;
            View.BuildView -= OnBuildView;
            View.OpenSelection -= OnOpenSelection;
            View.OpenOrganizationRouteList -= OnOpenOrganizationRouteList;
            View.OpenUsersList -= OnOpenUsersList;
            View.LoadOrganizations -= OnLoadOrganizations;
            base.UnsubscribeFromViewEvents();
        }

        /// <summary> Обработчик события обновления данных вида </summary>
        /// <param name="viewState"> Состояние представления после обновления </param>
        public override void OnOpened(IViewState viewState)
        {
            // On the web client nothing is loaded here. On desktop, all three data sets are
            // requested, using the settings stored in the view's profile, because OnBuildView
            // reads the period end date from them.
            base.OnOpened(viewState);

            if (!SvodApplication.IsWebClient)
            {
                OnBuildView(View, new InitializeReportNavigationEventArgs
                {
                    ProfileSettings = View.SettingsFromProfile,
                    LoadBudgetTree = true,
                    LoadBudgetHistoryList = true,
                    LoadFormsTree = true
                });
            }
        }

        /// <summary> Обработчик события обновления данных вида </summary>
        /// <param name="sender"> Источник события </param>
        /// <param name="args"> Параметры события </param>
        public override void OnReloaded(object sender, Core.DomainControllers.Abstract.Events.CompleteEventArgs.ReloadCompleteEventArgs args)
        {
            // Performs the same full rebuild as OnOpened, so a reload refreshes the version list,
            // the forms tree and the budget tree together.
            base.OnReloaded(sender, args);

            if (!SvodApplication.IsWebClient)
            {
                OnBuildView(View, new InitializeReportNavigationEventArgs
                {
                    ProfileSettings = View.SettingsFromProfile,
                    LoadBudgetTree = true,
                    LoadBudgetHistoryList = true,
                    LoadFormsTree = true
                });
            }
        }

        /// <summary> Подготовиться к закрытию </summary>
        public override void OnClosed()
        {
            // The base close runs before the companion views are closed.
            base.OnClosed();

            //  закрытие панели отчетов
            switch (SimpleModel.OutcomeIdentifier.Mode)
            {
                // Only the Task, Statistics and EArc modes close a companion view; Compare and
                // Selection have no case and leave other windows as they are. Each view is looked
                // up afresh through its property, which yields null when no matching presenter is
                // open, and the web client never closes it here.
                case ReportNavigationMode.Task:
                    {
                        var taskListView = TaskListView;

                        if (taskListView != null && !SvodApplication.IsWebClient)
                        {
                            taskListView.CloseView();
                        }
                        break;
                    }
                case ReportNavigationMode.Statistics:
                    {
                        var statisticsView = ReportStatisticsView;

                        if (statisticsView != null && !SvodApplication.IsWebClient)
                        {
                            statisticsView.CloseView();
                        }
                        break;
                    }
                case ReportNavigationMode.EArc:
                    {
                        var earcView = EArcView;

                        if (earcView != null && !SvodApplication.IsWebClient)
                        {
                            earcView.CloseView();
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Выполняет инициализацию представления
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="args">Параметры запроса</param>
        private void OnBuildView(IReportNavigationView sender, InitializeReportNavigationEventArgs args)
        {
            // The three results are captured locals. The background delegate fills them, and the
            // completion delegate passes them to the view. Any flag left false in args leaves its
            // result null when AfterBuildView receives it.
            DataTable budgetHistoryList = null;
            ITree<INavigationItem> budgetTree = null;
            ITree<INavigationItem> formsTree = null;
            // The background command gets a fixed status caption; progress messages from each
            // loading step are shown through ShowBgState and forwarded by OnProgress.
            BeginBackgroundCommand("Настройка отображения...", BghInViewContextBuilder.FromBackgroundCommand(delegate(IBackgroundHandler bgHandler, out object result, object[] parameters)
            {
                result = null;

                // Each of the three parts is loaded only when its flag is set in args, and they
                // run one after another in this order: versions, forms tree, budget tree.
                if (args.LoadBudgetHistoryList)
                {
                    ModelUtils.ShowBgState(bgHandler, 0, "Загрузка списка версий дерева организаций и бюджетов");
                    budgetHistoryList = LoadDataModel2.GetBudgetTreeVersionsList(bgHandler,
                        new LoadDataContext2(DataSource, false));
                }

                if (args.LoadFormsTree)
                {
                    // In Selection mode, the formsTree slot holds the tree of saved selections
                    // instead of form groups. The view receives either one through the same
                    // AfterBuildView parameter.
                    ReportNavigationMode mode = SimpleModel.OutcomeIdentifier.Mode;

                    if (mode == ReportNavigationMode.Selection)
                    {
                        ModelUtils.ShowBgState(bgHandler, 0, "Загрузка списка выборок");

                        //  загрузка дерева выборок
                        formsTree = SimpleModel.LoadSelections(bgHandler);
                    }
                    else
                    {
                        // The forms tree is assembled from four separately loaded tables: form
                        // groups, group-to-form links, forms, and the current user's actual rights
                        // on forms, which are looked up by that user's link in this data source.
                        // Each table is read with its own LoadDataContext2 for the same
                        // DataSource, and ShowForms is set in the build context.
                        ModelUtils.ShowBgState(bgHandler, 0, "Загрузка списка форм");

                        //  загрузка дерева групп и форм
                        formsTree = ReportStructGroupsDictionaryModel.BuildFormsTree(bgHandler,
                            LoadDataModel2.GetDictFormGroups(bgHandler, new LoadDataContext2(DataSource, false)),
                            LoadDataModel2.GetDictFormGroupsLinks(bgHandler, new LoadDataContext2(DataSource, false)),
                            LoadDataModel2.GetDictForms(bgHandler, null, new LoadDataContext2(DataSource, false)),
                            LoadDataModel2.GetFormActualRights(bgHandler, SvodApplication.CurrentUser.GetUserLink(DataSource), null,
                                null, null, new LoadDataContext2(DataSource, false)),
                            new BuildTreeFormsContext
                            {
                                ShowForms = true
                            });
                    }
                }

                if (args.LoadBudgetTree)
                {
                    // The tree is built as of the end date of the period saved in the profile
                    // settings, with node settings taken from the model. InsertFormsTree is true
                    // only when the model's forms view mode is SimpleTree.
                    ModelUtils.ShowBgState(bgHandler, 0, "Загрузка дерева организаций и бюджетов");

                    //  загрузка дерева организаций и бюджетов
                    DateTime date = args.ProfileSettings.Settings.PeriodEnd.EndDate;
                    budgetTree = BudgetHierarchyModel.BuildBudgetTree(bgHandler, DataSource,
                        new BudgetTreeBuildContext
                        {
                            Date = date,
                            Settings = SimpleModel.Settings.TreeNodeSettings,
                            InsertFormsTree = SimpleModel.Settings.FormsTreeViewMode == SavedFormFormFilterViewMode.SimpleTree
                        });
                }

                // result stays null. The delegate returns true, and the data reaches the
                // completion delegate through the captured locals instead.
                return true;
            }).OnCompleted(delegate(object s2, CompleteState e2)
            {
                // The completion may run after the panel's context has been disposed; in that case
                // the loaded data is dropped instead of being passed to the view.
                if (!ViewContext.IsDisposed)
                {
                    View.AfterBuildView(args.ProfileSettings, budgetHistoryList, budgetTree, formsTree);
                }
            }).OnFailed(delegate(object s3, Exception e3)
            {
                // On failure, the error is saved and shown, and AfterBuildView is not called, so
                // the view keeps whatever it displayed before.
                DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при построении панели навигации по отчетам", e3);
            }).OnProgress(OnProgress));
        }

        #endregion

        #endregion

        #region Команды, сцепленные с шиной событий

        /// <summary>
        /// Открытие списка "Задачи"
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="Allabex.Svod.Views.UI.Report.TaskList.OpenTaskListEventArgs">OpenTaskListEventArgs</see> instance containing the event data.</param>
        public void OnOpenTaskList(IReportNavigationView sender, OpenTaskListEventArgs args)
        {
            // The view state carries the user's chosen periods, forms and organizations. What
            // happens next depends on this panel's own mode, and Selection mode, which has no
            // case, does nothing here.
            var viewState = args.ViewState;
            var currentMode = SimpleModel.OutcomeIdentifier.Mode;

            switch (currentMode)
            {
                case ReportNavigationMode.Task:
                    {
                        // Periods are deduplicated. Turning a filter off passes null for that
                        // dimension instead of a list: FilterGroupsOff clears the form codes and
                        // FilterOrgOff clears the tree links. LoadContexts is passed only in this
                        // mode.
                        var reportId = new ReportTaskListIdentifier
                        {
                            NavigationMode = SimpleModel.OutcomeIdentifier.Mode,
                            Periods = Period.GetDistinctPeriods(viewState.Periods),
                            FormsCodes = viewState.FilterGroupsOff ? null : viewState.GetFormCodes(),
                            TreeLinks = viewState.FilterOrgOff ? null : viewState.TreeLinks,
                            LoadContexts = viewState.LoadContexts
                        };

                        // The desktop frame reuses this panel's own frame caption when the panel
                        // sits in a FrameContext with frame info, and falls back to a fixed
                        // caption otherwise.
                        var frameContext = new FrameContext(FrameType.DesktopFrame)
                        {
                            FrameInfo = new FrameInfo
                            {
                                Icon = ResourceProvider.LoadIconFromImage("table_search"),
                                Text = base.ViewContext is FrameContext && ((FrameContext)base.ViewContext).FrameInfo != null ? ((FrameContext)base.ViewContext).FrameInfo.Text : "Работа с отчетностью"
                            }
                        };

                        // An already open task-list presenter, found by its TASK_LIST model key,
                        // is reused. A new child presenter is resolved with reportId and
                        // frameContext only when none exists, so for an existing one the new
                        // identifier takes effect only through ModifyOutcomeIdentifier below.
                        var taskListPresenter = TaskListPresenter ?? DomainResolvingMixin.ResolveSimplePresenter<ReportTaskListPresenter>(this,
                            reportId, frameContext);

                        // The web client always calls BeginOpen with the view state and skips the
                        // reuse-and-reload logic used on desktop.
                        if (SvodApplication.IsWebClient)
                        {
                            taskListPresenter.BeginOpen(viewState);
                        }
                        else
                        {
                            //  проверка на то - а существует ли данный открытый вид?
                            if (DomainProvider.IsModelPresented(taskListPresenter.SimpleModel.Key))
                            {
                                // When the model is presented but its view context is not yet
                                // initialized, nothing happens: the identifier is not modified, no
                                // reload starts and IsTaskListParamsChanged is left as it was.
                                if (taskListPresenter.ViewContext.IsInitialized)
                                {
                                    //  рассчитать авто обновление
                                    bool autoUpdate = SimpleModel.Settings.AutoUpdateReportList ?? true;
                                    // A null AutoUpdateReportList setting counts as true. The
                                    // outcome identifier is replaced before the reload so that the
                                    // reload runs with the new filters. With auto-update off, the
                                    // identifier still changes, but the list is not reloaded here.
                                    taskListPresenter.SimpleModel.ModifyOutcomeIdentifier(reportId);

                                    if (autoUpdate)
                                    {
                                        //  обновление перечня отчетов
                                        var reloadResult = taskListPresenter.BeginReload(viewState);

                                        // IsTaskListParamsChanged becomes true only when
                                        // BeginReload reports Canceled and false for any other
                                        // result. It is not touched when auto-update is off.
                                        if (reloadResult != CompleteState.Canceled)
                                        {
                                            View.IsTaskListParamsChanged = false;
                                        }
                                        else
                                        {
                                            View.IsTaskListParamsChanged = true;
                                        }
                                    }
                                }
                            }//  инициализация перечня отчетов
                            else
                            {
                                // A busy background handler on the task-list context is only
                                // logged; BeginOpen is still called straight afterwards.
                                if (taskListPresenter.ViewContext != null && taskListPresenter.ViewContext.BackgroundHandler != null
                                    && taskListPresenter.ViewContext.BackgroundHandler.IsBusy)
                                {
                                    ErrorHelper.LogError("Не удалось запустить обновление списка отчетов");
                                }
                                taskListPresenter.BeginOpen(viewState);
                            }
                        }
                        break;
                    }
                case ReportNavigationMode.EArc:
                    {
                        // Unlike Task mode, the archive identifier always carries the tree links,
                        // ignoring FilterOrgOff, and it carries no load contexts.
                        var eArcReportId = new ReportTaskListIdentifier
                        {
                            Periods = Period.GetDistinctPeriods(viewState.Periods),
                            TreeLinks = viewState.TreeLinks,
                            FormsCodes = viewState.FilterGroupsOff ? null : viewState.GetFormCodes(),
                            NavigationMode = SimpleModel.OutcomeIdentifier.Mode
                        };
                        // The archive frame always gets its own fixed caption and icon instead of
                        // reusing this panel's caption.
                        var earcFrameContext = new FrameContext(FrameType.DesktopFrame)
                        {
                            FrameInfo = new FrameInfo
                            {
                                Icon = ResourceProvider.LoadIconFromImage("archive"),
                                Text = "Электронный архив"
                            }
                        };
                        // An open archive presenter, found by its SVOD_EARC model key, is reused;
                        // otherwise a child presenter is resolved with eArcReportId and the
                        // archive frame.
                        var eArcpresenter = EArcPresenter ?? DomainResolvingMixin.ResolveSimplePresenter<SvodEArcPresenter>(this,
                            eArcReportId, earcFrameContext);

                        if (SvodApplication.IsWebClient)
                        {
                            eArcpresenter.BeginOpen(viewState);
                        }
                        else
                        {
                            //  проверка на то - а существует ли данный открытый вид?
                            if (eArcpresenter.SimpleModel != null && eArcpresenter.SimpleModel.Outcome != null)
                            {
                                //  рассчитать авто обновление
                                bool autoUpdate = SimpleModel.Settings.AutoUpdateReportList ?? true;
                                // Here, "already open" is judged by the model having an Outcome,
                                // not by DomainProvider.IsModelPresented, and there is no
                                // IsInitialized check. The auto-update rule and the
                                // IsTaskListParamsChanged update follow the Task branch.
                                eArcpresenter.SimpleModel.ModifyOutcomeIdentifier(eArcReportId);

                                if (autoUpdate)
                                {
                                    //  обновление перечня отчетов
                                    var reloadResult = eArcpresenter.BeginReload(viewState);

                                    if (reloadResult != CompleteState.Canceled)
                                    {
                                        View.IsTaskListParamsChanged = false;
                                    }
                                    else
                                    {
                                        View.IsTaskListParamsChanged = true;
                                    }
                                }
                            }//  инициализация перечня отчетов
                            else
                            {
                                // As in the Task branch, a busy handler is only logged before
                                // BeginOpen.
                                if (eArcpresenter.ViewContext != null && eArcpresenter.ViewContext.BackgroundHandler != null
                                    && eArcpresenter.ViewContext.BackgroundHandler.IsBusy)
                                {
                                    ErrorHelper.LogError("Не удалось запустить обновление списка отчетов");
                                }
                                eArcpresenter.BeginOpen(viewState);
                            }
                        }
                        break;
                    }
                case ReportNavigationMode.Statistics:
                    {
                        // The statistics identifier carries only the navigation mode. Periods,
                        // forms and organizations reach the statistics presenter only through the
                        // viewState passed to BeginOpen or BeginReload.
                        ReportStatisticsIdentifier statisticsReportId = new ReportStatisticsIdentifier
                        {
                            NavigationMode = SimpleModel.OutcomeIdentifier.Mode,
                        };

                        // The statistics presenter is reused when one with the REPORT_SBOR_STAT
                        // key exists; otherwise it is resolved as a child without a frame context.
                        var statisticsPresenter = ReportStatisticsPresenter ?? DomainResolvingMixin.ResolveSimplePresenter<ReportStatisticsPresenter>(this,
                            statisticsReportId);

                        // Statistics and Compare branch on the application type being Server,
                        // whereas Task and EArc branch on SvodApplication.IsWebClient.
                        if (Core.ApplicationContext.Current.ApplicationType == Core.ApplicationType.Server)
                        {
                            statisticsPresenter.BeginOpen(viewState);
                        }
                        else
                        {
                            if (statisticsPresenter.SimpleModel != null && statisticsPresenter.SimpleModel.Outcome != null)
                            {
                                // Statistics always reloads an existing presenter, regardless of
                                // AutoUpdateReportList, and does not update
                                // IsTaskListParamsChanged.
                                statisticsPresenter.SimpleModel.ModifyOutcomeIdentifier(statisticsReportId);
                                statisticsPresenter.BeginReload(viewState);
                            }
                            else
                            {
                                statisticsPresenter.BeginOpen(viewState);
                            }
                        }

                        break;
                    }
                case ReportNavigationMode.Compare:
                    {
                        // This identifier has the same shape as the archive one: tree links are
                        // always kept, and only the form filter can be turned off.
                        var compareReportId = new ReportTaskListIdentifier
                        {
                            Periods = Period.GetDistinctPeriods(viewState.Periods),
                            TreeLinks = viewState.TreeLinks,
                            FormsCodes = viewState.FilterGroupsOff ? null : viewState.GetFormCodes(),
                            NavigationMode = SimpleModel.OutcomeIdentifier.Mode

                        };

                        // Compare mode neither searches for nor resolves a presenter. It uses
                        // whatever was assigned to CompareTaskListPresenter, so that property must
                        // be set before this event arrives. compareReportId is applied only on the
                        // reload path, because BeginOpen receives only the view state.
                        ReportTaskListPresenter comparePresenter = CompareTaskListPresenter;

                        if (Core.ApplicationContext.Current.ApplicationType == Core.ApplicationType.Server)
                        {
                            comparePresenter.BeginOpen(viewState);
                        }
                        else
                        {

                            if (comparePresenter.SimpleModel != null && comparePresenter.SimpleModel.Outcome != null)
                            {
                                bool autoUpdate = SimpleModel.Settings.AutoUpdateReportList ?? true;
                                comparePresenter.SimpleModel.ModifyOutcomeIdentifier(compareReportId);

                                // With auto-update off, only the identifier changes.
                                // IsTaskListParamsChanged is never updated in this mode.
                                if (autoUpdate)
                                {
                                    comparePresenter.BeginReload(viewState);
                                }
                            }
                            else
                            {
                                if (comparePresenter.ViewContext != null && comparePresenter.ViewContext.BackgroundHandler != null
                                    && comparePresenter.ViewContext.BackgroundHandler.IsBusy)
                                {
                                    ErrorHelper.LogError("Не удалось запустить обновление списка отчетов");
                                }
                                comparePresenter.BeginOpen(viewState);
                            }
                        }


                        break;
                    }
            }
        }

        /// <summary>   Command: open organization. </summary>
        /// <param name="sender"> The sender. </param>
        /// <param name="args">   The arguments. </param>
        private void OnOpenOrganization(IReportNavigationView sender, EditBaseDictionaryEntityArgs args)
        {
            // Opening is delegated to SystemDictionsTasks with this presenter, the data source,
            // and the link and copy link supplied by the view.
            SystemDictionsTasks.OpenOrganization(this, DataSource, args.Link, args.CopyLink);
        }

        /// <summary>   Command: open selection. </summary>
        /// <param name="sender"> The sender. </param>
        /// <param name="args">   The arguments. </param>
        private void OnOpenSelection(IReportNavigationView sender, OpenSelectionEventArgs args)
        {
            // The navigation panel's report filter settings are forwarded to the selection editor
            // inside a desktop view state.
            DesktopSelectionViewState viewState = new DesktopSelectionViewState
            {
                ReportFilterSettings = args.Settings
            };

            SelectionEditPresenter.OpenSelection(DataSource, args.SelectionLink, null, viewState, false);
        }

        /// <summary>
        /// Command: open organization route list.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The instance containing the event data.</param>
        private void OnOpenOrganizationRouteList(IReportNavigationView sender, OpenOrganizationRouteListEventArgs args)
        {
            RouteAgreementList list = null;
            Period period;
            // The route list needs exactly one period. A null list or any count other than one
            // shows a notice and returns without loading anything.
            if (args.ViewState.Periods != null && args.ViewState.Periods.Count == 1)
            {
                period = args.ViewState.Periods[0];
            }
            else
            {
                ChooseBox.Show("Выберите один период", "Внимание", Core.Utils.ChooseBoxButtons.Ok, Core.Utils.ChooseIcons.Information);
                return;
            }

            // A period with no Type value is treated as a request for the whole year named in the
            // prompt. Loading goes on only if the user answers Yes, and any other answer returns.
            if (!period.Type.HasValue && ChooseBox.Show(String.Format("Вы собираетесь посмотреть все листы согласования за {0} год. Продолжить?",
                period.Year), "Внимание", Core.Utils.ChooseBoxButtons.YesNo, Core.Utils.ChooseIcons.Warning) != Core.Utils.ChooseBoxDialogResult.Yes)
                return;

            BeginBackgroundCommand("Получение листа согласования...", BghInViewContextBuilder.FromBackgroundCommand(delegate(IBackgroundHandler bgHandler, out object result, object[] parameters)
            {
                result = null;

                // SafeType, cast to int, and SafeNumber supply the type and number, so a typeless
                // whole-year period still yields arguments for the load. The selected organization
                // comes from the event args.
                list = LoadDataModel2.GetOrganizationSignList(bgHandler, args.OrganizationLink, period.Year, (int)period.SafeType, period.SafeNumber, new LoadDataContext2(DataSource, false));

                return true;
            }).OnCompleted(delegate(object s2, CompleteState e2)
            {
                // The route list is shown only when the load returned one; a null result shows
                // nothing and raises no error.
                if (list != null) { View.ShowRouteList(list); };
            }).OnFailed(delegate(object s3, Exception e3)
            {
                DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при открытии листа согласования", e3);
            }).OnProgress(OnProgress));
        }

        /// <summary>
        /// Loading the users of an organization is handled entirely by BudgetHierarchyPresenter2,
        /// which receives this presenter and the event args.
        /// </summary>
        private void OnOpenUsersList(IReportNavigationView sender, Svod.Views.UI.BudgetHierarchy.OpenUsersListEventArgs args)
        {
            BudgetHierarchyPresenter2.GetUsersListForOrganization(DataSource, this, args);
        }

        private void OnLoadOrganizations(IReportNavigationView sender, Svod.Views.UI.BudgetHierarchy.LoadOrganizationsDictionaryEventArgs args)
        {
            // The dictionary is filled on the background thread and read in the completion
            // delegate; it stays null if the load fails.
            Dictionary<Int32, DataRow> dictOrganizations = null;

            // This command uses the NonBlockingParallel handler type and, unlike the other
            // commands here, registers no OnProgress callback.
            BeginBackgroundCommand("Загрузка справочника организаций...",
                BghInViewContextBuilder.FromBackgroundCommand(delegate(IBackgroundHandler bghandler, out Object result, Object[] parameters)
                {
                    result = null;
                    // Organizations valid on args.Date are loaded and indexed by LINK_ORGANIZATION
                    // converted to Int32. A duplicate link makes ToDictionary throw, and the
                    // exception is then reported through OnFailed.
                    var dtOrganizations = LoadDataModel2.GetDictOrganizations(bghandler, null, args.Date, new LoadDataContext2(DataSource, false));
                    dictOrganizations = dtOrganizations.Select().ToDictionary(dr => System.Convert.ToInt32(dr["LINK_ORGANIZATION"]), dr => dr);
                    return true;
                }).BGHandlerType(BGHandlerTypes.NonBlockingParallel).OnCompleted(delegate(Object s2, CompleteState e2)
                {
                    if (dictOrganizations != null)
                    {
                        // The view receives the whole dictionary and applies it through
                        // TryCorrectionOrganizations.
                        View.TryCorrectionOrganizations(dictOrganizations);
                    }
                }).OnFailed(delegate(Object s3, Exception e3)
                {
                    // The shown error text is the exception's own message, not a fixed caption.
                    DomainModels.Tasks.Tasks.SaveAndShowSvodError(e3.Message, e3);
                }));
        }

        #region Версионирование дерева организаций и бюджетов

        /// <summary>   Загрузить дерево организаций и бюджетов. </summary>
        /// <param name="sender">   The sender. </param>
        /// <param name="args">     The arguments. </param>
        private void OnLoadBudgetTree(IReportNavigationView sender, LoadBudgetTreeEventArgs args)
        {
            //  дата загрузки
            DateTime date = args.Date;
            // tree stays null until a load succeeds, and both paths replace a null tree with a new
            // empty tree before handing it to args.
            ITree<BudgetHierarchyItem> tree = null;

            // When already running on a worker thread, the tree is loaded inline with the view
            // context's background handler, and args.Tree is set before the handler returns.
            // Otherwise the load is only started, and args.Tree is set later in the completion or
            // failure callback, so it is not available as soon as the event returns.
            if (IsInThread)
            {
                // GetTree receives the timestamp the model saved from the previous load and
                // returns a pair of a new timestamp and a tree. The new timestamp is written back
                // to the model so that the next call passes it in.
                var treeAndCurrentTimestamp = BudgetHierarchyModel.GetTree(ViewContext.BackgroundHandler, DataSource, args.Date, SimpleModel.BudgetTreeTimeStamp, new LoadDataContext(false), SimpleModel.Settings.TreeNodeSettings);

                tree = treeAndCurrentTimestamp.Value ?? NodeTree<BudgetHierarchyItem>.Provider.NewTree();
                SimpleModel.BudgetTreeTimeStamp = treeAndCurrentTimestamp.Key;
                args.Tree = tree;
            }
            else
            {
                BeginBackgroundCommand(
                    "Загрузка дерева организаций и бюджетов на " + date.ToShortDateString(),
                    BghInViewContextBuilder.FromBackgroundCommand(delegate(IBackgroundHandler bgHandler,
                        out object result, object[] parameters)
                    {
                        result = null;

                        //  дерево бюджетов (не может быть пустым)
                        var treeAndCurrentTimestamp = BudgetHierarchyModel.GetTree(bgHandler, DataSource, args.Date, SimpleModel.BudgetTreeTimeStamp, new LoadDataContext(false),
                            SimpleModel.Settings.TreeNodeSettings);

                        // The raw tree may be null here; the null-to-empty replacement happens in
                        // the completion delegate.
                        tree = treeAndCurrentTimestamp.Value;
                        SimpleModel.BudgetTreeTimeStamp = treeAndCurrentTimestamp.Key;
                        return true;
                    }).OnCompleted(delegate(object sender2,
                        CompleteState completeState)
                    {
                        // A null tree becomes an empty one, so the view gets a non-null tree on
                        // success as well as on failure.
                        args.Tree = tree ?? NodeTree<BudgetHierarchyItem>.Provider.NewTree();
                    }).OnFailed(delegate(object s3, Exception e3)
                    {
                        DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при загрузке дерева организаций и бюджетов", e3);
                        // After a failure, an empty tree is still assigned, so the view never
                        // waits on a null tree.
                        args.Tree = NodeTree<BudgetHierarchyItem>.Provider.NewTree();
                    }).OnProgress(OnProgress));
            }
        }
        #endregion

        /// <summary> Загрузить иерархию групп отчетов </summary>
        /// <param name="sender"> Источник события </param>
        /// <param name="args"> Параметры события </param>
        private void OnLoadGroupsTree(IReportNavigationView sender, LoadGroupsTreeEventArgs args)
        {
            // Follows the same inline-or-background pattern as OnLoadBudgetTree; the inline call
            // passes a null background handler to LoadGroupsTree.
            ITree<ReportGroup> tree = null;

            if (IsInThread)
            {
                tree = SimpleModel.LoadGroupsTree(null);
                // A null result is replaced with a new empty tree so that args.Tree is never null.
                args.Tree = tree ?? Core.Tree.NodeTree<ReportGroup>.Provider.NewTree();
            }
            else
            {
                BeginBackgroundCommand(
                    "Загрузка дерева групп...",
                    BghInViewContextBuilder.FromBackgroundCommand(delegate(IBackgroundHandler bgHandler, out object result, object[] parameters)
                    {
                        result = null;

                        tree = SimpleModel.LoadGroupsTree(bgHandler);

                        return true;
                    }).OnCompleted(delegate(object s3, CompleteState e3)
                    {
                        args.Tree = tree ?? Core.Tree.NodeTree<ReportGroup>.Provider.NewTree();
                    }).OnFailed(delegate(object sender2, Exception e2)
                    {
                        // The failure message refers to the forms list, and an empty tree is still
                        // assigned to args.
                        DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при загрузке списка форм", e2);
                        args.Tree = Core.Tree.NodeTree<ReportGroup>.Provider.NewTree();
                    }));
            }
        }

        #endregion
        #region Доступ к представителям

        /// <summary>
        /// Представитель списка отчетов
        /// </summary>
        /// <value>The task list presenter.</value>
        public ReportTaskListPresenter TaskListPresenter
        {
            get
            {
                // No reference is cached: every read performs a new model search and resolve.
                return FindTaskListPresenter();
            }
        }

        /// <summary>
        /// Находит представителя списка отчетов
        /// </summary>
        /// <returns>ReportTaskListPresenter.</returns>
        public static ReportTaskListPresenter FindTaskListPresenter()
        {
            // The model key must be a ReportTaskListModel whose EntityID, cast to StringWrapper,
            // equals TASK_LIST ignoring case. If no key matches, the method returns null instead
            // of creating a presenter.
            ModelKey modelKey = ModelSeeker.FindModelKey<ReportTaskListModel>(delegate(ModelKey key)
            {
                return String.Equals(((StringWrapper)key.EntityID).Value, "TASK_LIST", StringComparison.InvariantCultureIgnoreCase);
            });

            return modelKey != null ? DomainProvider.ResolvePresenter<ReportTaskListPresenter>(modelKey.DataSource, modelKey.OutcomeID) : null;
        }

        /// <summary>
        /// Находит представителя списка отчетов в проверке
        /// </summary>
        public static ReportTaskListCheckPresenter FindTaskListCheckPresenter()
        {
            // Follows the same lookup pattern as FindTaskListPresenter, for a
            // ReportTaskListCheckModel with its own entity id.
            ModelKey modelKey = ModelSeeker.FindModelKey<ReportTaskListCheckModel>(delegate(ModelKey key)
            {
                return String.Equals(((StringWrapper)key.EntityID).Value, "ID_REPORT_TASK_LIST_CHECK", StringComparison.InvariantCultureIgnoreCase);
            });

            return modelKey != null ? DomainProvider.ResolvePresenter<ReportTaskListCheckPresenter>(modelKey.DataSource, modelKey.OutcomeID) : null;
        }

        /// <summary>
        /// Вид списка отчетов
        /// </summary>
        /// <value>The task list view.</value>
        public IReportTaskListView TaskListView
        {
            get
            {
                var taskListPresenter = TaskListPresenter;
                // Yields null when no task-list presenter is open, and OnClosed relies on that
                // null check.
                return taskListPresenter != null ? taskListPresenter.View : null;
            }
        }

        /// <summary>
        /// Представитель статистики
        /// </summary>
        /// <value>The statistics presenter.</value>
        public ReportStatisticsPresenter ReportStatisticsPresenter
        {
            get
            {
                // The statistics model is matched by the REPORT_SBOR_STAT entity id. Unlike the
                // static finders, it is resolved as a child of this presenter from the outcome id
                // alone, without the found key's data source.
                ModelKey modelKey = ModelSeeker.FindModelKey<Svod.DomainModels.Report.ReportStatisticsModel>(delegate(ModelKey key)
                {
                    return String.Equals(((StringWrapper)key.EntityID).Value, "REPORT_SBOR_STAT", StringComparison.InvariantCultureIgnoreCase);
                });

                return modelKey != null ? this.ResolveSimplePresenter<ReportStatisticsPresenter>(modelKey.OutcomeID) : null;
            }
        }

        /// <summary>
        /// Вид статистики
        /// </summary>
        /// <value>Список статистики.</value>
        public Svod.Views.UI.Report.IReportStatisticsView ReportStatisticsView
        {
            get
            {
                var reportStatisticsPresenter = ReportStatisticsPresenter;
                // Yields null when no statistics presenter is open.
                return reportStatisticsPresenter != null ? reportStatisticsPresenter.View : null;
            }
        }

        /// <summary>
        /// Представитель списка отчетов сравнения
        /// </summary>
        /// <value>The compare task list presenter.</value>
        public ReportTaskListPresenter CompareTaskListPresenter { get; set; }

        /// <summary>
        /// Представитель электронного архива отчета
        /// </summary>
        /// <value>The electronic archive presenter.</value>
        public SvodEArcPresenter EArcPresenter
        {
            get
            {
                // Looked up anew on each read through GetSvodEArcPresenter.
                return GetSvodEArcPresenter();
            }
        }

        /// <summary>
        /// Находит представителя "Электронного архива"
        /// </summary>
        /// <returns>SvodEArcPresenter.</returns>
        public static SvodEArcPresenter GetSvodEArcPresenter()
        {
            // The archive model is matched by the SVOD_EARC entity id, ignoring case; if none is
            // open, the result is null.
            ModelKey modelKey = ModelSeeker.FindModelKey<SvodEArcModel>(delegate(ModelKey key)
            {
                return String.Equals(((StringWrapper)key.EntityID).Value, "SVOD_EARC", StringComparison.InvariantCultureIgnoreCase);
            });

            return modelKey != null ? DomainProvider.ResolvePresenter<SvodEArcPresenter>(modelKey.DataSource, modelKey.OutcomeID) : null;
        }

        /// <summary>
        /// Вид электронного архива
        /// </summary>
        /// <value>The electronic archive view.</value>
        public ISvodEArcView EArcView
        {
            get
            {
                // Yields null when no archive presenter is open; OnClosed checks for this before
                // closing the view.
                var earcPresenter = EArcPresenter;
                return earcPresenter != null ? earcPresenter.View : null;
            }
        }
        #endregion
    }
}
