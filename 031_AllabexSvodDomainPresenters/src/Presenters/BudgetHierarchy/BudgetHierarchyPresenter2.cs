/*
 * Connects the budget hierarchy view to its model by subscribing handlers to the view's events and
 * turning each into a model call, usually run as a background command whose completion refreshes
 * the view. Table 0 of the model's outcome lists versions, keyed by LINK_HISTORY with a DATE.
 * Table 1 holds the tree rows of each version already loaded. Several handlers check table 1
 * before loading a version, so a version is fetched only once. While a save runs, a timer shows
 * server progress every five seconds. It is created in OnSaving and disposed when the save
 * finishes, fails or the presenter closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Timers;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.BudgetHierarchy;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.DomainObjects.SelectContexts;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.EOD;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.BudgetHierarchy;
using Allabex.Svod.Views;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.EOD;
using Allabex.Svod.Views.ViewStates;
using Timer = System.Timers.Timer;

namespace Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy
{
    /// <summary>
    /// Presenter for the second budget hierarchy screen. It works through the view interface
    /// IBudgetHierarchyView2 and the model BudgetHierarchyModel2, and takes part in the save and
    /// close lifecycle of the simple presenter base.
    /// </summary>
    public class BudgetHierarchyPresenter2 :
        BaseSvodSimplePresenter<IBudgetHierarchyView2, BudgetHierarchyModel2>
    {

        /// <summary>
        /// Progress timer of the current save. It is null until the first OnSaving, and
        /// DisposeTimer accepts the null.
        /// </summary>
        private Timer Timer { get; set; }

        public override void SubscribeToViewEvents()
        {
            // The base subscribes first, so its own handlers are attached before the ones for this
            // screen.
            base.SubscribeToViewEvents();
            View.LoadBudgetHierarchyVersion += View_LoadBudgetHierarchyVersion;
            View.LoadOrganizations += View_LoadOrganizations;
            View.Export += View_Export;
            View.Import += View_Import;
            View.CopyVersion += View_CopyVersion;
            View.OpenBudgetView += View_OpenBudgetView;
            View.OpenOrganizationsView += View_OpenOrganizationsView;
            View.OpenOrganization += View_OpenOrganization;
            View.LoadExcelData += View_LoadExcelData;
            View.LoadOrgTypes += OnLoadOrgTypes;
            View.SaveOrganizations += OnSaveOrganizations;
            View.TestExportToBars += View_TestExportToBars;
            View.ViewExportToBars += View_ViewExportToBars;
            View.ExportBudgetTreeNodes += View_ExportBudgetTreeNodes;
            View.OpenUsersList += View_OpenUsersList;
            View.AutoBuild += View_AutoBuild;
        }

        public override void UnsubscribeFromViewEvents()
        {
            // Each handler attached in SubscribeToViewEvents is removed here with the same method
            // reference; one left out would keep the view holding this presenter.
            View.LoadBudgetHierarchyVersion -= View_LoadBudgetHierarchyVersion;
            View.LoadOrganizations -= View_LoadOrganizations;
            View.Export -= View_Export;
            View.Import -= View_Import;
            View.CopyVersion -= View_CopyVersion;
            View.OpenBudgetView -= View_OpenBudgetView;
            View.OpenOrganizationsView -= View_OpenOrganizationsView;
            View.OpenOrganization -= View_OpenOrganization;
            View.LoadExcelData -= View_LoadExcelData;
            View.LoadOrgTypes -= OnLoadOrgTypes;
            View.SaveOrganizations -= OnSaveOrganizations;
            View.TestExportToBars -= View_TestExportToBars;
            View.ViewExportToBars -= View_ViewExportToBars;
            View.ExportBudgetTreeNodes -= View_ExportBudgetTreeNodes;
            View.OpenUsersList -= View_OpenUsersList;
            View.AutoBuild -= View_AutoBuild;

            // The base unsubscribes last, mirroring the order used when subscribing.
            base.UnsubscribeFromViewEvents();
        }

        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            // Only the organization dictionary relation is handled here; every other RelationID
            // goes to the base implementation.
            switch (selectingViewArgs.RelationID)
            {
                // Opens a single organization dialog on a new fake link. When the current cell
                // holds a value, it becomes CopyLink, so a current value of 17 pre-fills the new
                // entry from organization 17; an empty or DBNull value gives a null CopyLink.
                case "DICTIONARY_UCHR":
                    return
                        new SelectablePresenterKey(typeof(OrganizationPresenter),
                            "DICTIONARY_UCHR",
                            new OrganizationIdentifier
                            {
                                Link = SvodConstants.GetFakeLink(),
                                CopyLink = selectingViewArgs.Current.IsNullOrDBNullOrEmpty()
                                    ? (int?) null
                                    : Convert.ToInt32(selectingViewArgs.Current)
                            },
                            new FrameContext(FrameType.DialogFormSingle));
            }
            return base.GetSelectablePresenterKey(selectingViewArgs);
        }

        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            // The progress timer is stopped before the base handling, so no progress message
            // arrives after the save has ended.
            DisposeTimer(Timer);
            base.OnSaved(sender, args);
            // The tree is reloaded only for a local administrator who is not a full administrator,
            // and only when the save reports ErrorID 0.
            if (!SvodApplication.CurrentUser.IsAdministrator && SvodApplication.CurrentUser.IsLocalAdmin)
            {
                var result = args.SaveResult as SvodSaveResult;
                if (result != null && result.ErrorID == 0)
                {
                    BeginReload();
                }
            }
        }


        private void View_LoadBudgetHierarchyVersion(IBudgetHierarchyView2 sender,
            LoadBudgetHierarchyVersionEventArgs args)
        {
            // Table 1 exists only after a version has been loaded, so the count is checked first.
            // For VersionLink 5 the filter is "[LINK_HISTORY] = 5"; any matching row means the
            // version is already in memory, and the view is refreshed without a server call.
            if (
                SimpleModel.Outcome.Data.Tables.Count > 1 &&
                SimpleModel.Outcome.Data.Tables[1].Select(string.Format("[{0}] = {1}",
                    "LINK_HISTORY",
                    args.VersionLink)).Any())
            {
                View.AfterLoadVersion(args.VersionLink, args.Date);
            }
            else
            {
                // Otherwise the version is loaded in the background. The view is refreshed only
                // when the command completes without error; a failure is logged and shown instead.
                BeginBackgroundCommand(
                    String.Format("Загрузка дерева организаций и бюджетов на {0}", args.Date.ToShortDateString()),
                    BghInViewContextBuilder.FromBackgroundCommand((BackgroundCommand) ((IBackgroundHandler bghandler, out object result, object[] parameters) =>
                    {
                        SimpleModel.LoadVersion(bghandler, args.VersionLink);
                        result = null;
                        return true;
                    })).OnCompleted(
                            (s2, e2) =>
                            {
                                if (e2 == CompleteState.CompleteWithoutError)
                                {
                                    View.AfterLoadVersion(args.VersionLink, args.Date);
                                }
                            }).OnFailed((OnFailedCommand) ((s3, e3) => DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при загрузке дерева организаций и бюджетов", e3))));
            }
        }

        private void View_LoadOrganizations(IBudgetHierarchyView2 sender, LoadOrganizationsDictionaryEventArgs args)
        {
            // When already on a worker thread, the dictionary is loaded at once with no background
            // handler, so args.Organizations is filled before the handler returns.
            if (IsInThread)
            {
                args.Organizations =
                    LoadDataModel2.GetDictOrganizations((IBackgroundHandler)null,
                        new int?(), new DateTime?(args.Date),
                        new LoadDataContext2(DataSource, false));
            }
            else
            {
                // From the UI thread the load becomes a background command. args.Organizations is
                // then set later, on the worker, and the caller must not expect it filled when the
                // event returns.
                BeginBackgroundCommand("Загрузка справочника организаций...",
                    BghInViewContextBuilder.
                        FromBackgroundCommand((IBackgroundHandler bghandler, out object result, object[] parameters) =>
                        {
                            var table = LoadDataModel2.GetDictOrganizations(bghandler,
                                new int?(), new DateTime?(args.Date),
                                new LoadDataContext2(DataSource, false));


                            args.Organizations = table;

                            result = null; return true;
                        }).OnFailed((OnFailedCommand)((sender2, e2) => DomainModels.Tasks.Tasks.SaveAndShowSvodError(e2.Message, e2)))
                    );

            }
        }

        /// <summary>
        /// Opens the export dialog for the versions checked in the view.
        /// </summary>
        void View_Export(IBaseExportView sender, BaseSvodExportEventArgs args)
        {

            var links = args.CheckedItems;

            this.ResolveSimplePresenter<BudgetHierarchyExportPresenter>(new BudgetHierarchyExportIdentifier { Links = links }, new FrameContext(FrameType.DialogFormSingle)).BeginOpen();
        }

        /// <summary>
        /// Opens the import dialog; nothing from the event arguments is passed to it.
        /// </summary>
        void View_Import(IBaseImportView sender, BaseSvodImportEventArgs args)
        {
            this.ResolveSimplePresenter<BudgetHierarchyImportPresenter>(new FrameContext(FrameType.DialogFormSingle)).BeginOpen();
        }

        void View_CopyVersion(IBudgetHierarchyView2 sender, CopyBudgetHierarchyVersionEventArgs args)
        {

            // The source version's date is read from table 0. If the source version is not listed,
            // the copy is silently skipped.
            var rows = SimpleModel.Outcome.Data.Tables[0].Select(string.Format("[{0}] = {1}",
                    "LINK_HISTORY",
                    args.VersionIn));
            if (rows.Length == 0)
            {
                return;
            }
            var date = (DateTime)rows[0]["DATE"];

            BeginBackgroundCommand("Копирование дерева организаций и бюджетов",
              BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object result, object[] parameters) =>
              {
                  // The source version's rows must be in table 1 before they can be copied. They
                  // are loaded if table 1 does not exist yet or holds no row for VersionIn.
                  if (SimpleModel.Outcome.Data.Tables.Count < 2)
                  {
                      SimpleModel.LoadVersion(bghandler, args.VersionIn);
                  }
                  else if (SimpleModel.Outcome.Data.Tables[1].Select(string.Format("[{0}] = {1}",
                                                                                   "LINK_HISTORY",
                                                                                   args.VersionIn)).Length == 0)
                  {
                      SimpleModel.LoadVersion(bghandler, args.VersionIn);
                  }

                  // The query is run again because LoadVersion may have just added the rows.
                  var delta = SimpleModel.Outcome.Data.Tables[1].Select(string.Format("[{0}] = {1}",
                                                                             "LINK_HISTORY",
                                                                             args.VersionIn));

                  if (delta.Length != 0)
                  {
                      // CopyToDataTable detaches the copies from table 1, so changing them leaves
                      // the source version's rows as they are.
                      var table = delta.CopyToDataTable();
                      // Moves the copies to the target version, so a row with LINK_HISTORY 3
                      // copied to version 8 now carries 8.
                      Allabex.Svod.Utils.Utils.DataSetUtils.UpdateField(table, "LINK_HISTORY",
                                        args.VersionIn, args.VersionOut);
                      foreach (DataRow tableRow in table.Rows)
                      {
                          // Both keys are negated together, 42 becoming -42. A copy whose
                          // LINK_SELF matched another row's LINK_BUDGET_HIERARCHY still matches
                          // after the copy, and positive source keys stay apart from the copies'
                          // keys.
                          tableRow["LINK_BUDGET_HIERARCHY"] =
                              -((int)tableRow["LINK_BUDGET_HIERARCHY"]);
                          if (!tableRow["LINK_SELF"].IsNullOrDBNullOrEmpty())
                              tableRow["LINK_SELF"] =
                                  -((int)tableRow["LINK_SELF"]);
                      }
                      // AcceptChanges clears the Added state that CopyToDataTable gave the rows.
                      // SetModified then sets the state the merged rows carry into table 1.
                      table.AcceptChanges();
                      Allabex.Svod.Utils.Utils.DataSetUtils.SetModified(table);

                      // preserveChanges is true, so edits already pending in table 1 are kept.
                      // Columns of the copy missing from table 1 are dropped instead of added.
                      SimpleModel.Outcome.Data.Tables[1].Merge(table, true, MissingSchemaAction.Ignore);
                  }

                  result = null;
                  return true;
              }).OnCompleted(
                  (s2, e2) =>
                  {
                      // This runs on any completion, with no check of the state. The target
                      // version's date is used if table 0 lists it; otherwise the source date read
                      // earlier is kept.
                      rows = SimpleModel.Outcome.Data.Tables[0].Select(string.Format("[{0}] = {1}",
                                                                                 "LINK_HISTORY",
                                                                                 args.VersionOut));
                      date = rows.Length > 0 ? (DateTime) rows[0]["DATE"] : date;
                      View.AfterLoadVersion(args.VersionOut, date);
                  })
              .OnFailed((OnFailedCommand)((s3, e3) => DomainModels.Tasks.Tasks.SaveAndShowSvodError(e3.Message, e3))));
        }

        private void View_OpenOrganizationsView(IBudgetHierarchyView2 sender, OpenOrganizationsDictionaryEventArgs args)
        {
            // The organizations dictionary opens inside the container given by the view, in
            // workspace mode, for the date the view requested.
            var presenter = DomainProvider.ResolvePresenter<OrganizationsDictionaryPresenter>(DataSource,
                "DICTIONARY_UCHR",
                new BaseDictionaryIdentifier()
                {
                    Date = args.Date,
                    OpenMode = BaseDictionaryOpenMode.Workspace
                },
                new HostContainerContext(args.Container)
                );

            // The tag passes the organization links of the chosen history version to the
            // dictionary, and single selection is used unless the view asks otherwise.
            var viewState = new SelectViewState(new SelectFindContext()
            {
                MultiSelect = args.MultiSelect ?? false,
                Tag = new BaseDictionaryViewStateTag(SimpleModel.GetOrganizationsLinks(args.HistoryLink))
            });
            presenter.BeginOpen(viewState);
        }

        private void View_OpenBudgetView(IBudgetHierarchyView2 sender, OpenBaseDictionaryEventArgs args)
        {
            // The budgets dictionary is opened in the view's container with a default identifier.
            // The view state makes the requested link active.
            var presenter = DomainProvider.ResolvePresenter<BudgetsDictionaryPresenter>(DataSource,
                "DICTIONARY_BUDG",
                new BaseDictionaryIdentifier(),
                new HostContainerContext(args.Container)
                );
            var viewState = new BaseDictionaryViewState
            {
                ActiveLink = args.ActivateLink,
                FindContext = new SelectFindContext { MultiSelect = args.MultiSelect ?? false }
            };
            presenter.BeginOpen(viewState);
        }

        void View_OpenOrganization(IBudgetHierarchyView2 sender, EditBaseDictionaryEntityArgs args)
        {
            // Opening an organization's card is left to a shared task helper, with this presenter
            // as the owner.
            SystemDictionsTasks.OpenOrganization(this, DataSource, args.Link);
        }

        private void View_LoadExcelData(IBudgetHierarchyView2 sender, LoadExcelDataEventArgs args)
        {
            // The event must supply an int LINK_HISTORY in Additional; a missing key or another
            // type throws here, before any work starts.
            var historyLink = (int)args.Additional["LINK_HISTORY"];

            var rows = SimpleModel.Outcome.Data.Tables[0].Select(string.Format("[{0}] = {1}",
                                                                                 "LINK_HISTORY",
                                                                                 historyLink));
            if (rows.Length == 0)
            {
                return;
            }
            var date = (DateTime)rows[0]["DATE"];

            // Captured by both lambdas. The worker sets it and the completion handler reads it, so
            // it stays null if the import produced no protocol.
            StringBuilder builder = null;
            BeginBackgroundCommand("Загрузка данных",
                BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object result, object[] parameters) =>
                {
                    result = null;
                    // The budgets and organizations for the version's date are looked up before
                    // the Excel rows are merged in, since AddExcelData receives both.
                    var budgets = SimpleModel.GetBudgets(bghandler);
                    var organizations = SimpleModel.GetOrganizations(bghandler, date);
                    builder = SimpleModel.AddExcelData(bghandler, args.Data, args.Additional, budgets, organizations);

                    return true;
                }).OnCompleted((s2, e2) =>
                                   {
                                       // The view is refreshed whether or not a protocol was
                                       // produced, and the protocol is shown as HTML afterwards.
                                       View.AfterLoadVersion(historyLink, date);
                                       if (builder != null)
                                       {
                                           View.ShowHtmlProtocol(builder.ToString());
                                       }
                                   }).OnFailed((OnFailedCommand)((s3, e3) => DomainModels.Tasks.Tasks.SaveAndShowSvodError(e3.Message, e3))).OnTerminate(s4 =>
                                   {
                                       // When termination is requested, the view is refreshed, but
                                       // NotTerminate is returned, so the command does not stop.
                                       View.AfterLoadVersion(historyLink, date);
                                       return TerminationType.NotTerminate;
                                   }).OnProgress(OnProgress));

        }


        /// <summary>
        /// Loads the organization types dictionary into args.Budgets. It follows the same rule as
        /// View_LoadOrganizations: synchronous on a worker thread, a background command otherwise.
        /// </summary>
        private void OnLoadOrgTypes(IBudgetHierarchyView2 sender, LoadBudgetsDictionaryEventArgs args)
        {
            if (IsInThread)
            {
                DataTable table = LoadDataModel2.GetDictOrgTypes(null, null, new LoadDataContext2(DataSource, false));
                args.Budgets = table;
            }
            else
            {
                BeginBackgroundCommand("Загрузка справочника типов организаций...",
                    BghInViewContextBuilder.
                        FromBackgroundCommand((IBackgroundHandler bghandler, out object result, object[] parameters) =>
                        {
                            var table =
                                     LoadDataModel2.GetDictOrgTypes(bghandler, null, new LoadDataContext2(DataSource, false));
                            args.Budgets = table;
                            result = null; return true;
                        }).OnFailed((OnFailedCommand)((sender2, e2) => DomainModels.Tasks.Tasks.SaveAndShowSvodError(e2.Message, e2)))
                    );
            }
        }

        private void OnSaveOrganizations(IBudgetHierarchyView2 sender, SaveOrganizationEventArgs args)
        {
            // Captured so the completion handler can hand the worker's result to the view.
            SvodSaveResult saveResult = null;
            BeginBackgroundCommand("Сохранение организаций...",
                BghInViewContextBuilder.FromAction(() =>
                {
                    // The model receives a null background handler here, because an action, unlike
                    // a background command, gets none.
                    saveResult = SimpleModel.SaveOrganizations(null, args.Rows, args.Description);
                }).OnCompleted((s3, e3) =>
                                   {
                                       // With no pending changes left in the outcome, the
                                       // organization save result is reported directly. Otherwise
                                       // a full save is started to send the remaining changes.
                                       if (SimpleModel.Outcome.Data.GetChanges() == null)
                                       {
                                           View.OnOutcomeSaved(saveResult);
                                       }
                                       else
                                       {
                                           BeginSave();
                                       }
                                   }).OnFailed((OnFailedCommand)((sender2, e2) => DomainModels.Tasks.Tasks.SaveAndShowSvodError(e2.Message, e2))));
        }


        private void View_TestExportToBars(IBudgetHierarchyView2 sender, TestExportToBarsEventArgs args)
        {
        }

        private void View_ViewExportToBars(IBudgetHierarchyView2 sender, TestExportToBarsEventArgs args)
        {
        }

        private void View_ExportBudgetTreeNodes(IBudgetHierarchyView2 sender, ExportBudgetTreeNodesEventArgs args)
        {
            // Exports only the tree nodes chosen in the view, for the one version given.
            var identifier = new BudgetHierarchyExportIdentifier()
            {
                Links = new List<int> { args.VersionLink },
                SelectedRows = args.BudgetHierarchyLinks
            };
            this.ResolveSimplePresenter<BudgetHierarchyExportPresenter>(identifier, new FrameContext(FrameType.DialogFormSingle)).BeginOpen();
        }

        private void View_OpenUsersList(IBudgetHierarchyView2 sender, OpenUsersListEventArgs args)
        {
            // Delegates to the static helper, so other presenters can show the same list.
            GetUsersListForOrganization(DataSource, this, args);
        }

        /// <summary>
        /// Loads the users tied to the given tree links and version on the presenter's background
        /// thread and shows them as a table. The presenter's view must implement IBaseSvodView, or
        /// the cast in the completion handler throws.
        /// </summary>
        public static void GetUsersListForOrganization(DataSource dataSource, ISimplePresenter presenter,
            OpenUsersListEventArgs args)
        {
            // Maps result columns to the captions shown in the table; the captions are user-facing
            // text.
            var visualSchema = new Dictionary<string, string>
            {
                {"LOGINAME", "Имя пользователя"},
                {"FIO", "ФИО"},
                {"NOTE", "Примечание"},
                {"ORGANIZATION_CODE", "Код организации"},
                {"ORGANIZATION_NAME", "Наименование организации"},
                {"BUDGET_CODE", "Код бюджета"},
                {"BUDGET_NAME", "Наименование бюджета"}
            };

            // Stays null if the query throws, so the completion handler shows nothing in that
            // case.
            DataTable users = null;
            presenter.BeginBackgroundCommand("Получение списка пользователей...",
                BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bghandler, out object result, object[] parameters) =>
                {
                    result = null;
                    users = LoadFormDataModel.GetUsersList(bghandler, dataSource, args.Mode, args.Date, args.TreeLinks,
                        args.VersionLink, new LoadDataContext(), 0);
                    return true;
                }).OnCompleted((s2, e2) =>
                {
                    if (users != null)
                    {
                        ((IBaseSvodView)presenter.View).ShowTable(users, visualSchema, "Пользователи организации");
                    }
                })
                    .OnFailed(
                        (s3, e3) => DomainModels.Tasks.Tasks.SaveAndShowSvodError(e3.Message, e3)));
        }

        private void View_AutoBuild(IBudgetHierarchyView2 sender, LoadBudgetHierarchyVersionEventArgs args)
        {
            // Starting with an empty string means that if no protocol text is produced, the check
            // below skips showing it.
            var protocol = "";
            this.BeginBackgroundCommand("Получение данных...",
                                        BghInViewContextBuilder.
                                            FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                                            {
                                                result = null;
                                                // The model tries to build the budget tree of the
                                                // version and returns an HTML protocol of the
                                                // result.
                                                protocol = SimpleModel.TryImportBudgetTree(bgHandler, args.VersionLink);

                                                return true;
                                            }).
                                            OnCompleted((s2, e2) =>
                                            {
                                                if (!protocol.IsDBNullOrEmpty())
                                                {
                                                    View.ShowHtmlProtocol(protocol,
                                                                          "Протокол получения данных");
                                                }
                                                // The view enters edit state before it is refreshed,
                                                // so the built tree can be reviewed and changed
                                                // before it is saved.
                                                View.SetEditState(true);

                                                View.AfterLoadVersion(args.VersionLink, args.Date);
                                            }).
                                            OnFailed((s3, e3) => DomainModels.Tasks.Tasks.SaveAndShowSvodError(e3.Message, e3)));
        }

        #region Реализация отложенного сообщения
        /// <summary>
        /// The timer starts before the base save starts, so progress is shown from the beginning of
        /// the save.
        /// </summary>
        public override Boolean OnSaving()
        {
            Timer = CreateTimer();
            return base.OnSaving();
        }

        protected override void OnSaveFailed(Object sender, Exception error)
        {
            // Failure disposes the timer in the same way success does in OnSaved.
            DisposeTimer(Timer);
            base.OnSaveFailed(sender, error);
        }

        public override void OnClosing()
        {
            // Closing stops the timer, so Elapsed no longer reaches a presenter that is being
            // closed.
            DisposeTimer(Timer);
            base.OnClosing();
        }

        /// <summary>
        /// Returns a started System.Timers.Timer whose Elapsed is raised on a thread-pool thread
        /// every 5000 ms, repeating until DisposeTimer stops it.
        /// </summary>
        public Timer CreateTimer()
        {
            var timer = new Timer { Interval = 5000 };
            timer.Elapsed += OnTimerElapsed;
            timer.Start();
            return timer;
        }

        public void OnTimerElapsed(Object sender, ElapsedEventArgs e)
        {
            // The timer that raised the event is used rather than the Timer property, so an older
            // timer can still dispose itself.
            var timer = (Timer)sender;

            // Если были утрачены ссылки на элементы, после которых было создано событие
            // останавливаем его и заканчиваем выполнение события
            if (SimpleModel == null || SimpleModel.EntityID == null || ViewContext.BackgroundHandler == null)
            {
                DisposeTimer(timer);
                return;
            }

            // DisposeTimer is passed as a callback, so the helper can stop this timer itself; the
            // model's Guid identifies the operation whose progress is read.
            BaseSvodPresenterUtils.ShowProgressMessageByTimer(timer, this, SimpleModel.ProgressDataSource,
                                                              DisposeTimer, SimpleModel.Guid);
        }

        /// <summary>
        /// Null-safe. The handler is detached before Dispose, so a tick already queued cannot be
        /// routed back through this subscription.
        /// </summary>
        protected void DisposeTimer(Timer timer)
        {
            if (timer != null)
            {
                timer.Stop();
                timer.Elapsed -= OnTimerElapsed;
                timer.Dispose();
            }
        }

        #endregion
    }
}
