/*
 * Presents one universal dictionary item by wiring the IUniDictItemView's events to
 * UniDictItemModel operations, running most loads and rebuilds through BeginBackgroundCommand and
 * calling the view's After... callbacks when they finish. Handlers that can be reached from a
 * worker thread check IsInThread and then either call the model directly or start a background
 * command. Budgets, organizations per date and dictionaries per link are cached through time
 * stamps kept on the model, and are fetched again only when no stamp or no data is found.
 * Code-structure changes (composite, monolite, code item swap) discard pending edits, rebuild and
 * then save. OnSaved can ask the user to confirm flagged errors and then resave with ForceDelete
 * set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainObjects.OperationResults;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.ReportGenerator;
using Allabex.Core.ReportGenerator.Formula;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract;
using Allabex.Core.Views.Threading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainObjects;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
using Allabex.Svod.DomainObjects.OutcomeObjects.Dictionary;
using Allabex.Svod.DomainObjects.SaveResults;
using Allabex.Svod.DomainObjects.Utils;
using Allabex.Svod.DomainPresenters.Presenters.Tasks;
using Allabex.Svod.Utils;
using Allabex.Svod.Views;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.Frame;
using Allabex.Svod.Views.UI.Report.SavedForm;
using Allabex.Svod.Views.ViewStates;



namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary
{
    /// <summary>
    /// Presenter for a single universal dictionary item; the attributes bind it to IUniDictItemView
    /// and UniDictItemModel, and SimpleModel exposes the model's DataTables that the handlers read
    /// and edit.
    /// </summary>
    [KnownViewType(typeof(IUniDictItemView))]
    [KnownModelType(typeof(UniDictItemModel))]
    public class UniDictItemPresenter : BaseSvodSimplePresenter<IUniDictItemView, UniDictItemModel>
    {
        public UniDictItemPresenter(UniDictItemModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Attaches a handler to each view event this presenter serves; UnsubscribeFromViewEvents
        /// detaches the same set, so any new event must be added to both methods.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            // The base subscriptions are attached first, and the base unsubscribe runs last in
            // UnsubscribeFromViewEvents, so the two methods mirror each other.
            base.SubscribeToViewEvents();
            View.LoadUniDictRowsHierarchyList += View_LoadUniDictRowsHierarchyList;
            View.LoadUniDictRowsHierarchy += View_LoadUniDictRowsHierarchy;
            View.LoadBudgets += View_LoadBudgets;
            View.LoadOrganizations += View_LoadOrganizations;
            View.LoadBudgetHierarchyVersion += View_LoadBudgetHierarchyVersion;
            View.LoadUniDictRights += uniDictView_LoadUniDictRights;
            View.LoadExcelData += uniDictView_LoadExcelData;
            View.LoadUniDictPoint += uniDictView_LoadUniDictPoint;
            View.OpenUniDict += uniDictView_OpenUniDict;
            View.MakeCodesComposite += uniDictView_MakeCodesComposite;
            View.MakeCodesMonolite += uniDictViewOnMakeCodesMonolite;
            View.ChangeDictionCodeItem += UniDictViewChangeDictionCodeItem;
            View.UniDictRequest += View_UniDictRequest;
            View.UniDictListRequest += View_UniDictListRequest;
            View.SyncUniDict += View_SyncUniDict;
            View.GroupOperation += View_GroupOperation;
            View.CloneDictionRowHierarchy += View_CloneDictionRowHierarchy;
            View.Export += View_Export;
        }

        /// <summary>
        /// Detaches every handler attached in SubscribeToViewEvents, in a different order, which
        /// does not matter for event removal; the base call comes last so the base class's own
        /// handlers are removed after this class's.
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            View.LoadUniDictRowsHierarchyList -= View_LoadUniDictRowsHierarchyList;
            View.LoadUniDictRowsHierarchy -= View_LoadUniDictRowsHierarchy;
            View.MakeCodesComposite -= uniDictView_MakeCodesComposite;
            View.MakeCodesMonolite -= uniDictViewOnMakeCodesMonolite;
            View.LoadUniDictRights -= uniDictView_LoadUniDictRights;
            View.LoadExcelData -= uniDictView_LoadExcelData;
            View.LoadUniDictPoint -= uniDictView_LoadUniDictPoint;
            View.OpenUniDict -= uniDictView_OpenUniDict;
            View.ChangeDictionCodeItem -= UniDictViewChangeDictionCodeItem;
            View.LoadBudgetHierarchyVersion -= View_LoadBudgetHierarchyVersion;
            View.LoadBudgets -= View_LoadBudgets;
            View.LoadOrganizations -= View_LoadOrganizations;
            View.UniDictRequest -= View_UniDictRequest;
            View.UniDictListRequest -= View_UniDictListRequest;
            View.Export -= View_Export;
            View.SyncUniDict -= View_SyncUniDict;
            View.GroupOperation -= View_GroupOperation;
            View.CloneDictionRowHierarchy -= View_CloneDictionRowHierarchy;
            base.UnsubscribeFromViewEvents();
        }


        /// <summary>
        /// Chooses which presenter opens when the view asks to select a related value; RelationID
        /// decides the target and any other relation falls back to the dictionary tree.
        /// </summary>
        public override PresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewEventArgs)
        {
            switch (selectingViewEventArgs.RelationID)
            {
                case "UNIDICT_COLUMN_AUTOVALUE":
                    // Reads LINK_DICTION from the first TabDiction row, so the item table must
                    // already hold at least one row when a column auto-value is selected.
                    int dictionLink = (int)SimpleModel.TabDiction.Rows[0]["LINK_DICTION"];
                    // Current is unboxed straight to byte, so the view must pass the column order
                    // as a boxed byte; a boxed int here would throw InvalidCastException.
                    byte columnOrder = (byte)selectingViewEventArgs.Current;
                    return new PresenterKey(typeof(UniDictColumnAutoValuePresenter), @"UNIDICT_COLUMN_AUTOVALUE",
                        new UniDictColumnAutoValueIdentifier
                            {
                                UniDictItemLink = dictionLink,
                                DictionColOrder = columnOrder
                            }, null);
            }

            // Any RelationID other than UNIDICT_COLUMN_AUTOVALUE, including UNIDICT_TREE, opens a
            // UniDictTreePresenter with no identifier.
            return new PresenterKey(typeof(UniDictTreePresenter));
        }

        /// <summary>
        /// After the base open completes, the save-button and column handlers are attached to the
        /// model's tables.
        /// </summary>
        public override void OnOpened(Core.Views.ViewStates.IViewState viewState)
        {
            base.OnOpened(viewState);
            AddHandlers();
        }

        /// <summary>
        /// Reload runs the same AddHandlers step as open, so the tables the model exposes after a
        /// reload are wired in the same way.
        /// </summary>
        public override void OnReloaded(object sender, Core.DomainControllers.Abstract.Events.CompleteEventArgs.ReloadCompleteEventArgs args)
        {
            base.OnReloaded(sender, args);
            AddHandlers();
        }

        /// <summary>
        /// Hooks every model table that the item edits to the view's save button through
        /// BaseSvodPresenterUtils, and listens for row column changes so IS_COMPOSITE_CODE toggles
        /// can convert codes.
        /// </summary>
        private void AddHandlers()
        {
            var view = View;
            BaseSvodPresenterUtils.AddSaveButtonHandler(view, SimpleModel.TabDiction);
            BaseSvodPresenterUtils.AddSaveButtonHandler(view, SimpleModel.TabDictionCol);
            BaseSvodPresenterUtils.AddSaveButtonHandler(view, SimpleModel.TabDictionHierarchy);
            BaseSvodPresenterUtils.AddSaveButtonHandler(view, SimpleModel.TabDictionCode);
            BaseSvodPresenterUtils.AddSaveButtonHandler(view, SimpleModel.TabDictionRowHierarchy);
            BaseSvodPresenterUtils.AddSaveButtonHandler(view, SimpleModel.TabDictionRowHierarchyHistory);
            BaseSvodPresenterUtils.AddSaveButtonHandler(view, SimpleModel.TabDictionRow);
            BaseSvodPresenterUtils.AddSaveButtonHandler(view, SimpleModel.TabDictionRowHistory);
            BaseSvodPresenterUtils.AddSaveButtonHandler(view, SimpleModel.TabDictionCell);
            BaseSvodPresenterUtils.AddSaveButtonHandler(view, SimpleModel.TabDictionCodeRow);
            BaseSvodPresenterUtils.AddSaveButtonHandler(view, SimpleModel.TabDictionRowSetting);
            BaseSvodPresenterUtils.AddSaveButtonHandler(view, SimpleModel.TabDictionRowOption);
            BaseSvodPresenterUtils.AddSaveButtonHandler(view, SimpleModel.TabDictionRowFilter);

            // TabDictionRow_ColumnChanged is detached and reattached around bulk rebuilds
            // elsewhere in this class, so code that edits TabDictionRow in bulk should do the
            // same.
            SimpleModel.TabDictionRow.ColumnChanged += TabDictionRow_ColumnChanged;
        }

        /// <summary>
        /// Handles the result of a save: on success it reloads the tree presenter, and on listed
        /// errors it may ask for confirmation and save again with ForceDelete.
        /// </summary>
        public override void OnSaved(object sender, Core.DomainControllers.Abstract.Events.CompleteEventArgs.SaveCompleteEventArgs args)
        {
            // OutcomeInfo is expected to be this presenter's UniDictItemModel; ForceDelete is
            // cleared before anything else so a forced save never carries the flag into the next
            // save.
            var uniDictModel = ((UniDictItemModel)args.OutcomeInfo);
            uniDictModel.ForceDelete = false;
            base.OnSaved(sender, args);
            if (args.CompleteState == CompleteState.OK)
            {
                SvodSaveResult result = (SvodSaveResult)args.SaveResult;
                // ErrorID 0 is the success path; any other value goes on to inspect
                // ReportOutputTable for confirmable errors.
                if (result.ErrorID == 0)
                {
                    // Resolves the tree presenter so it can reload, but only when that presenter
                    // already has a model and outcome loaded.
                    UniDictTreePresenter presenter = this.ResolveSimplePresenter<UniDictTreePresenter>();
                    if (presenter.SimpleModel != null && presenter.SimpleModel.Outcome != null)
                    {
                        //после сохранения обновляем, чтобы получить все обновлённые поля типа 'Дата исполнения'
                        presenter.BeginReload(new ViewContext.OverrideProperties { ViewShowMode = ViewShowMode.SelectablePreferredFrame });
                    }

                }
                else
                {
                    // With no ReportOutputTable the save result is left as is and no prompt is
                    // shown.
                    if (result.ReportOutputTable != null)
                    {
                        //Если находим ошибки, которые требуют, чтобы администратор убедился, что данные не используются в отчете, то показываем окно-запрос
                        DataRow[] rows = result.ReportOutputTable.Select(@"[ERROR] = -104 OR [ERROR] = -101 OR [ERROR] = -105 OR [ERROR] = -106 OR [ERROR] = -107 OR [ERROR] = -108 OR [ERROR] = -1003");

                        // accept and cancel collect the user's answers across the two prompts. For
                        // example, an administrator with rows -104 and -1003 who answers Yes then
                        // Yes gets a forced resave, while a No to the first prompt sets cancel and
                        // skips the second prompt.
                        bool accept = false;
                        bool cancel = false;
                        // The first prompt, for any selected code other than -1003, appears only
                        // for administrators; non-administrators never set accept here.
                        if (rows.Length > 0 && SvodUserInfo.IsAdministrator)
                        {
                            //Если есть удаление строк, используемых в отчетах - выводим окно-запрос
                            if (rows.Any(r => (int)r[@"ERROR"] != -1003))
                            {
                                if (ChooseBox.Show(
                                        "Вы собираетесь удалить данные, использующиеся в отчетах. Продолжить?", "Внимание",
                                        ChooseBoxButtons.YesNo, ChooseIcons.Warning) == ChooseBoxDialogResult.Yes)
                                {
                                    accept = true;
                                }
                                else
                                {
                                    cancel = true;
                                }

                            }
                        }

                        // The second prompt, for -1003 rows, has no administrator check, so any
                        // user who has -1003 rows and has not cancelled sees it.
                        if (cancel == false)
                        {
                            if (rows.Length > 0)
                            {
                                //Если есть попытка добавить данные, которые уже есть на верхнем уровне - выводим окно-запрос
                                if (rows.Any(r => (int)r[@"ERROR"] == -1003))
                                {
                                    if (ChooseBox.Show(
                                        "Вы собираетесь добавить данные, которые уже есть в справочниках. Продолжить?", "Внимание",
                                        ChooseBoxButtons.YesNo, ChooseIcons.Warning) == ChooseBoxDialogResult.Yes)
                                    {
                                        accept = true;
                                    }
                                    else
                                    {
                                        cancel = true;
                                    }
                                }
                            }
                        }

                        // Only an accepted and uncancelled prompt leads to a second save;
                        // BeginSave starts it and the early return keeps ForceDelete set until the
                        // next OnSaved clears it.
                        if (accept && cancel == false)
                        {
                            //Если администратор согласен удалить используемые данные, описанные в окне-запросе, то опять сохраняем
                            uniDictModel.ForceDelete = true;
                            BeginSave();
                            return;
                        }
                        else
                        {
                            // Any other outcome, such as a cancel or a non-administrator with only
                            // non-1003 rows, leaves ForceDelete false and does not resave.
                            uniDictModel.ForceDelete = false;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Handles a failed build of the item: an IndexOutOfRangeException is reported as a
        /// dictionary that could not be fetched (possibly deleted), and every other error shows its
        /// own message.
        /// </summary>
        protected override void OnBuildFailed(object sender, Exception error)
        {
            if (error is IndexOutOfRangeException)
            {
                ErrorHelper.ShowAndLogError("Ошибка получения справочника. Возможно справочник был удален", error);

                // The view context is closed only when the failure came from a
                // BackgroundHandlerInViewContext that carries a context and the model exists;
                // otherwise the message is shown and the view stays open.
                BackgroundHandlerInViewContext handler = sender as BackgroundHandlerInViewContext;

                if (handler != null && SimpleModel != null && handler.ViewContext != null)
                    handler.ViewContext.Close();

            }
            else
                ErrorHelper.ShowAndLogError(error.Message, error);
        }


        /// <summary>
        /// Receives values chosen in a selection presenter; UNIDICT_TREE is ignored, and
        /// UNIDICT_COLUMN_AUTOVALUE adds a composite code part built from the first selected
        /// dictionary.
        /// </summary>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            bool callSelected = false;

            // callSelected stays false for UNIDICT_TREE and for any unmatched relation, so the
            // view's Selected callback runs only for the auto-value case.
            switch (modifyingContext.RelationID)
            {
                case "UNIDICT_TREE":
                    break;
                case "UNIDICT_COLUMN_AUTOVALUE":
                    BeginBackgroundCommand("Обновление кода...",
                        new BackgroundHandlerInViewContextBuilder(
                            delegate(IBackgroundHandler bgHandler, out object result, object[] args)
                            {
                                result = null;
                                // Only the first selected value is used, even if several were
                                // returned.
                                SerializableDictionary<string> selectedValue = selectedValues[0];

                                int dictionLink = Convert.ToInt32(selectedValue[@"LINK_DICTION"]);

                                // Loads the chosen dictionary into the model's Dictionaries cache
                                // before the code row that refers to it is created.
                                UniDictModel.LoadDictionary(DataSource, SimpleModel.Dictionaries, dictionLink);
                                // Adds a code row with a new fake link, tied to this item's link
                                // and the chosen dictionary; its order is the current row count,
                                // so with two code rows already present the new one gets order 2.
                                DataRow newCode = SimpleModel.ModifyTabDictionCode(SvodConstants.GetFakeLink(), ((UniDictItemIdentifier)OutcomeIdentifier).Link, dictionLink, Convert.ToByte(SimpleModel.TabDictionCode.Rows.Count));

                                // PARENT and CHILD are filled as "[CODE] NAME_SHORT" of this item
                                // and of the selected dictionary respectively, e.g. "[A1] Short"
                                // when CODE is A1.
                                OutcomeUtils.ModifyCell(newCode, @"PARENT", string.Format(@"[{0}] {1}", SimpleModel.TabDiction.Rows[0]["CODE"], SimpleModel.TabDiction.Rows[0]["NAME_SHORT"]));
                                OutcomeUtils.ModifyCell(newCode, @"CHILD", string.Format(@"[{0}] {1}", selectedValue[@"CODE"], selectedValue[@"NAME_SHORT"]));

                                // EndEdit commits the new row's pending edits so they show up in
                                // the table.
                                newCode.EndEdit();
                                return true;
                            }).OnCompleted(
                            (s, e) =>
                            {
                                // The view refreshes its composite-code display only after the
                                // background work completes.
                                View.AfterCompositeCodeChange();
                            }).
                                OnFailed((sender2, e2) => ErrorHelper.ShowAndLogError(e2.Message, e2)));

                    callSelected = true;
                    break;
            }

            // Selected is called right after the background command is started, not from its
            // completion callback.
            if (callSelected)
                ((ISelectedView)View).Selected(sender, selectedValues, modifyingContext, SimpleModel);
        }

        /// <summary>
        /// Opens the synchronisation options for this dictionary in the right frame; a non-null
        /// args sets ExecuteOnClose, and a null args opens the options without it.
        /// </summary>
        private void View_SyncUniDict(IUniDictItemView sender, Core.Views.Events.ViewEventArgs args)
        {
            var presenter = this.ResolveSimplePresenter<SyncOptionsPresenter>(
                outcomeIdentifier: new SyncOptionsIdentifier
                {
                    ObjectLink = SimpleModel.Identifier.Link,
                    ObjectType = 0,
                    ExecuteOnClose = args != null
                },
                viewContext: new FrameContext(FrameType.RightFrame));

            presenter.BeginOpen();
        }

        /// <summary>
        /// Public hook that other presenters can call after a sync so the view refreshes itself.
        /// </summary>
        public void AfterSync()
        {
            View.AfterSync();
        }

        /// <summary>
        /// Loads the list of row hierarchies for the dictionary, either directly when already on a
        /// worker thread or through a background command.
        /// </summary>
        private void View_LoadUniDictRowsHierarchyList(IUniDictItemView sender, Core.Views.Events.ViewEventArgs args)
        {
            // HaveChanges is read before loading, so the edit state is reset to not-edited only
            // when the user had no unsaved edits beforehand; loading must not hide earlier pending
            // edits.
            bool hasChanges = sender.HaveChanges;

            if (IsInThread)
            {
                SimpleModel.LoadUniDictRowsHierarchyList();
                if (!hasChanges)
                {
                    sender.SetEditState(false);
                }
                sender.AfterLoadUniDictRowsHierarchyList();

            }
            else
                BeginBackgroundCommand("Загрузка набора иерархий строк справочника",
                                       new BackgroundHandlerInViewContextBuilder(
                                           (IBackgroundHandler bgHandler, out object result, object[] arguments) =>
                                           {
                                               result = null;
                                               SimpleModel.LoadUniDictRowsHierarchyList();
                                               return true;
                                           })
                                           .
                                           OnCompleted((s, e) =>
                                           {
                                               if (!hasChanges)
                                               {
                                                   sender.SetEditState(false);
                                               }
                                               sender.AfterLoadUniDictRowsHierarchyList();
                                           })
                                           .
                                           OnFailed((s, e) =>
                                           ErrorHelper.ShowAndLogError(e.Message, e)));
        }

        /// <summary>
        /// Loads the row hierarchy for one history link and date, with the same in-thread or
        /// background split and edit-state rule as the hierarchy list loader.
        /// </summary>
        private void View_LoadUniDictRowsHierarchy(IUniDictItemView sender, LoadUniDictHierarchyEventArgs args)
        {
            DateTime date = args.Date;
            int historyLink = args.HistoryLink;
            bool hasChanges = sender.HaveChanges;

            if (IsInThread)
            {
                SimpleModel.LoadRowsHierarchy(historyLink, date);
                if (!hasChanges)
                {
                    View.SetEditState(false);
                }
                // The false flag passed to AfterLoadUniDictRowsHierarchy marks a normal load; the
                // clone handler passes true for a freshly copied hierarchy.
                sender.AfterLoadUniDictRowsHierarchy(historyLink, date, false);

            }
            else
                BeginBackgroundCommand(string.Format("Загрузка иерархии строк на дату {0}", date.ToShortDateString()),
                                       new BackgroundHandlerInViewContextBuilder(
                                           (IBackgroundHandler bgHandler, out object result, object[] arguments) =>
                                           {
                                               result = null;
                                               SimpleModel.LoadRowsHierarchy(historyLink, date);
                                               return true;
                                           })
                                           .
                                           OnCompleted((s, e) =>
                                           {
                                               if (!hasChanges)
                                               {
                                                   View.SetEditState(false);
                                               }
                                               sender.AfterLoadUniDictRowsHierarchy(historyLink, date, false);
                                           })
                                           .
                                           OnFailed((s, e) =>
                                           ErrorHelper.ShowAndLogError(e.Message, e)));
        }

        /// <summary>
        /// Loads dictionary rights and read-only rights once; when DictionAccess is already set the
        /// handler does nothing.
        /// </summary>
        private void uniDictView_LoadUniDictRights(IUniDictItemView sender, Core.Views.Events.ViewEventArgs args)
        {
            UniDictItemModel uniDictIteInfo = (UniDictItemModel)args.OutcomeInfo;
            if (uniDictIteInfo.DictionAccess == null)
            {
                BeginBackgroundCommand("Загрузка прав на справочник...",
                                       new BackgroundHandlerInViewContextBuilder(
                                           delegate(IBackgroundHandler bgHandler, out object result, object[] args2)
                                           {
                                               result = null;
                                               SimpleModel.LoadDictionaryRights();
                                               SimpleModel.LoadUniDictReadOnlyRights();
                                               return true;
                                           }).OnCompleted(
                                               (sender2, e2) =>
                                               {
                                                   sender.AfterLoadUniDictRights();

                                                   //подписываемся на событие изменения свойства редактирования справочника по его правам (для переключения доступа к функциональности)
                                                   if (uniDictIteInfo.DictionAccess != null)
                                                       uniDictIteInfo.DictionAccess.
                                                           ColumnChanging += (sender3, e3) =>
                                                           {
                                                               string columnName = e3.Column.ColumnName;

                                                               // Any change to a rights column whose name does not
                                                               // contain READ_ONLY enables the save button;
                                                               // read-only columns are skipped.
                                                               if (!columnName.Contains("READ_ONLY"))

                                                                   sender.ActivateSaveButton();
                                                           };
                                               }));
            }
        }

        /// <summary>
        /// Pastes rows from Excel data into the model in the background with progress reporting,
        /// then warns if values were cut to fit column lengths.
        /// </summary>
        private void uniDictView_LoadExcelData(IUniDictItemView sender, LoadUniDictExcelDataEventArgs args)
        {
            var excelData = args.ExcelData;
            // isCut is captured by both lambdas: the worker sets it and the completion callback
            // reads it, after the worker has finished.
            bool isCut = false;
            BeginBackgroundCommand("Вставка строк...",
                                   new BackgroundHandlerInViewContextBuilder(
                                       (IBackgroundHandler bgHandler, out object result, object[] args2) =>
                                       {
                                           isCut = SimpleModel.LoadDataFromExcel(excelData, args.Options, bgHandler);
                                           result = null;
                                           return true;
                                       })
                                       .OnCompleted(
                                           (sender2, e2) =>
                                           {
                                               if (isCut)
                                               {
                                                   ChooseBox.Show("Данные были усечены в соответствии с длиной колонок",
                                                                  "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning);
                                               }
                                               sender.AfterLoadExcelData();
                                           })
                                       .OnFailed((sender3, e3) =>
                                       ErrorHelper.ShowAndLogError(e3.Message, e3))
                                       .OnProgress(OnProgress));
        }

        /// <summary>
        /// Loads the dictionary data for one budget and organization pair, at most once per pair.
        /// </summary>
        private void uniDictView_LoadUniDictPoint(IUniDictItemView sender, LoadUniDictPointEventArgs args)
        {
            UniDictItemModel uniDictItemInfo = (UniDictItemModel)args.OutcomeInfo;
            int budgetLink = args.BudgetLink;
            int organizationLink = args.OrganizationLink;

            // DictionaryPoints is keyed by a (budget, organization) pair, so a pair that has
            // already been loaded returns without work.
            if (uniDictItemInfo.DictionaryPoints.ContainsKey(new KeyValuePair<int, int>(budgetLink, organizationLink)))
            {
                return;
            }

            // A pair with both links zero is not loaded; a pair with only one zero link still is.
            if (budgetLink == 0 && organizationLink == 0) return;


            BeginBackgroundCommand("Загрузка данных...",
                                   new BackgroundHandlerInViewContextBuilder(
                                       (IBackgroundHandler bgHandler, out object result, object[] arguments) =>
                                       {
                                           result = null;
                                           SimpleModel.LoadUniDictPoint(budgetLink, organizationLink);
                                           return true;
                                       })
                                       .OnCompleted(
                                           (s, e) =>
                                           {
                                               sender.AfterLoadUniDictPoint();
                                           })
                                       .OnFailed((s3, e3) =>
                                       ErrorHelper.ShowAndLogError(e3.Message, e3))
                                       );

        }

        /// <summary>
        /// Forwards the view's open request to the static OpenDictionary using this presenter's
        /// DataSource.
        /// </summary>
        private void uniDictView_OpenUniDict(IUniDictItemView sender, OpenUniDictDictionaryEventArgs args)
        {
            OpenDictionary(DataSource, args.DictionLink, args.SelfLink, args.Order, args.ShortName, args.CopyLink, args.OpenMode);
        }
        /// <summary>
        /// Opens a dictionary item in the main frame by resolving a UniDictItemPresenter for the
        /// given link and mode; being static, it needs only a DataSource.
        /// </summary>
        public static void OpenDictionary(DataSource dataSource, int dictionLink, int? selfLink, int? order, string dictionName, int? copyLink, UniDictIdentifierOpenMode mode)
        {
            DataSource ds = dataSource;
            // SelfLink, CopyLink and Mode go into the identifier that the resolved presenter
            // receives; order is not part of it.
            UniDictItemIdentifier identifier = new UniDictItemIdentifier
                {
                    Link = dictionLink,
                    SelfLink = selfLink,
                    CopyLink = copyLink,
                    Mode = mode
                };
            // The frame title falls back to "Справочник" when dictionName is null or empty.
            var presenter = ds.ResolvePresenter<UniDictItemPresenter>(identifier, new FrameContext(FrameType.MainFrame)
                                                                            {
                                                                                FrameInfo = new FrameInfo { Text = string.IsNullOrEmpty(dictionName) ? @"Справочник" : dictionName }
                                                                            });
            // SelfLink and Order are also passed as the opening view state, so the view gets the
            // starting row and order when it opens.
            presenter.BeginOpen(new UniDictItemViewState
            {
                SelfLink = selfLink,
                Order = order
            });

        }

        /// <summary>
        /// Converts all dictionary rows to composite codes in the background, shows the protocol
        /// text, then saves.
        /// </summary>
        private void uniDictView_MakeCodesComposite(IUniDictItemView sender, Core.Views.Events.ViewEventArgs args)
        {
            StringBuilder builder = null;
            // The IS_COMPOSITE_CODE handler is detached before the bulk rebuild so changes made by
            // MakeCodesComposite do not trigger a per-row conversion.
            SimpleModel.TabDictionRow.ColumnChanged -= TabDictionRow_ColumnChanged;
            BeginBackgroundCommand("Перестройка справочника...",
                                   new BackgroundHandlerInViewContextBuilder(
                                       delegate(IBackgroundHandler bgHandler, out object result, object[] arguments)
                                       {
                                           result = null;
                                           // RejectChanges discards unsaved edits, so the rebuild
                                           // starts from the last loaded state and the save that
                                           // follows contains only the rebuild.
                                           SimpleModel.RejectChanges();

                                           // Collects LINK_DICTION_ROW from every row; each value
                                           // must be a non-null int, or the cast throws.
                                           var links = SimpleModel.TabDictionRow.Rows.Cast<DataRow>().Select(dr => (int)dr[@"LINK_DICTION_ROW"]).ToList();

                                           builder = SimpleModel.MakeCodesComposite(View.UniDict, bgHandler, links);

                                           return true;
                                       })
                                       .OnCompleted(
                                           (s, e) =>
                                           {
                                               // Removing before adding makes sure the handler ends
                                               // up attached exactly once, whatever state it was
                                               // in.
                                               SimpleModel.TabDictionRow.ColumnChanged -= TabDictionRow_ColumnChanged;
                                               SimpleModel.TabDictionRow.ColumnChanged += TabDictionRow_ColumnChanged;
                                               if (builder != null)
                                                   sender.ShowProtocol(builder.ToString());

                                               // The rebuilt codes are saved straight away; OnSaved
                                               // then handles any errors.
                                               BeginSave();
                                           })
                                       .OnFailed((s3, e3) =>
                                                 {
                                                     // On failure the handler is reattached in the same
                                                     // way so later IS_COMPOSITE_CODE edits still convert
                                                     // codes.
                                                     SimpleModel.TabDictionRow.ColumnChanged -= TabDictionRow_ColumnChanged;
                                                     SimpleModel.TabDictionRow.ColumnChanged += TabDictionRow_ColumnChanged;
                                                     ErrorHelper.ShowAndLogError(e3.Message, e3);
                                                 })
                                            .OnProgress(OnProgress));
        }
        /// <summary>
        /// Converts all dictionary rows to single (monolite) codes in the background after
        /// discarding unsaved edits, then saves.
        /// </summary>
        private void uniDictViewOnMakeCodesMonolite(IUniDictItemView sender, Core.Views.Events.ViewEventArgs args)
        {
            BeginBackgroundCommand("Перестройка справочника...",
                                   new BackgroundHandlerInViewContextBuilder(
                                       delegate(IBackgroundHandler bgHandler, out object result, object[] arguments)
                                       {
                                           result = null;
                                       // Pending edits are rejected before the row links are
                                       // collected, as in the composite conversion.
                                       SimpleModel.RejectChanges();

                                           var links = SimpleModel.TabDictionRow.Rows.Cast<DataRow>().Select(dr => (int)dr[@"LINK_DICTION_ROW"]).ToList();

                                           SimpleModel.MakeCodesMonolite(bgHandler, links);

                                           return true;
                                       })
                                       .OnCompleted(
                                           (s, e) =>
                                           {
                                               
                                               BeginSave();
                                           })
                                       .OnFailed((s3, e3) =>
                                                 ErrorHelper.ShowAndLogError(e3.Message, e3))
                                       .OnProgress(OnProgress));
        }
        /// <summary>
        /// Replaces one composite code item with another, using LinkFrom and LinkTo from the view,
        /// in the background, then saves.
        /// </summary>
        private void UniDictViewChangeDictionCodeItem(IUniDictItemView sender, ChangeDictionCodeItemEventArgs args)
        {
            BeginBackgroundCommand(@"Перестройка справочника",
                                   new BackgroundHandlerInViewContextBuilder(
                                       (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                                        {
                                            result = null;
                                            SimpleModel.ChangeCompositeCodeItem(args.LinkFrom, args.LinkTo);
                                            return true;
                                        })
                                       .OnProgress(OnProgress)
                                       .OnCompleted((s2, e2) => BeginSave())
                                       .OnFailed((s3, e3) => ErrorHelper.ShowAndLogError(e3.Message, e3)));
        }


        /// <summary>
        /// Builds the budget tree for a hierarchy version from the view's budgets and the
        /// organizations for args.Date.
        /// </summary>
        private void View_LoadBudgetHierarchyVersion(IUniDictItemView sender, LoadBudgetHierarchyVersionEventArgs args)
        {
            if (IsInThread)
            {
                // GetOrganizations is called with the request date, so the organizations used
                // match the version being loaded.
                SimpleModel.LoadBudgetTree(args, View.Budgets, View.GetOrganizations(args.Date));
                View.AfterLoadBudgetTree();
            }
            else
                BeginBackgroundCommand("Загрузка справочника...",
                                       new BackgroundHandlerInViewContextBuilder(
                                           (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                                           {
                                               result = null;
                                               SimpleModel.LoadBudgetTree(args, View.Budgets, View.GetOrganizations(args.Date));
                                               return true;
                                           })
                                           .OnCompleted((s3, e3) => View.AfterLoadBudgetTree())
                                           .OnFailed(
                                               (sender2, e2) => ErrorHelper.ShowAndLogError(e2.Message, e2)));

        }

        /// <summary>
        /// Fills args.Organizations for a date, using the model's time stamp for that date when one
        /// exists and otherwise loading and recording a new stamp.
        /// </summary>
        private void View_LoadOrganizations(IUniDictItemView sender, LoadOrganizationsDictionaryEventArgs args)
        {
            DataTable organizations = null;
            string timeStamp = string.Empty;
            // OrganizationTimeStamps maps a date to a stamp; a missing date or an empty stamp
            // falls through to a fresh load.
            if (SimpleModel.OrganizationTimeStamps.ContainsKey(args.Date))
            {
                timeStamp = SimpleModel.OrganizationTimeStamps[args.Date];
                if (!string.IsNullOrEmpty(timeStamp))
                {
                    var loadedOrganizationDataPair =  LoadDataModel.GetOrganizationsDictionary(
                        DataSource,
                        timeStamp,
                        args.Date);

                    // The pair's Key is a time stamp and its Value is the organizations table;
                    // when reusing a stamp only the table is taken.
                    organizations = loadedOrganizationDataPair.Value;
                }
            }

            // A null table from the cached call also leads to the fresh load below.
            if (organizations != null)
            {
                args.Organizations = organizations;
            }
            else
            {
                if (IsInThread)
                {
                    var loadedOrganizationDataPair = LoadDataModel.GetOrganizationsDictionary(
                        DataSource,
                        timeStamp,
                        args.Date);
                    // The stamp returned by the fresh load is saved for this date so the next
                    // request for the same date can reuse it.
                    SimpleModel.AddTimeStamp(args.Date, loadedOrganizationDataPair.Key);
                    args.Organizations = loadedOrganizationDataPair.Value;
                }
                else
                BeginBackgroundCommand("Загрузка справочника организаций...",
                                       new BackgroundHandlerInViewContextBuilder(
                                           (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                                           {
                                               result = null;
                                               var loadedOrganizationDataPair = LoadDataModel.GetOrganizationsDictionary(
                                                   DataSource,
                                                   timeStamp,
                                                   args.Date);
                                               SimpleModel.AddTimeStamp(args.Date, loadedOrganizationDataPair.Key);
                                               // In the background path args.Organizations is
                                               // assigned on the worker, after this handler has
                                               // already returned to the view.
                                               args.Organizations = loadedOrganizationDataPair.Value;
                                               return true;
                                           })
                                       .OnFailed(
                                           (sender2, e2) => ErrorHelper.ShowAndLogError(e2.Message, e2)));
            }
        }

        /// <summary>
        /// Fills args.Budgets, reusing the single BudgetTimeStamp when it is set and otherwise
        /// loading and storing a new stamp.
        /// </summary>
        private void View_LoadBudgets(IUniDictItemView sender, LoadBudgetsDictionaryEventArgs args)
        {
            DataTable budgets = null;
            
            // Budgets have one stamp for the whole model, unlike organizations, which are stamped
            // per date.
            if (!string.IsNullOrEmpty(SimpleModel.BudgetTimeStamp))
            {
                var loadedBudgetDataPair = LoadDataModel.GetBudgetsDictionary(DataSource, SimpleModel.BudgetTimeStamp);
                budgets = loadedBudgetDataPair.Value;
            }

            if (budgets != null)
            {
                args.Budgets = budgets;
            }
            else
            {
                if (IsInThread)
                {
                    var loadedBudgetDataPair = LoadDataModel.GetBudgetsDictionary(DataSource, SimpleModel.BudgetTimeStamp);
                    // The returned Key replaces BudgetTimeStamp so the next request takes the
                    // cached branch.
                    SimpleModel.BudgetTimeStamp = loadedBudgetDataPair.Key;
                    args.Budgets = loadedBudgetDataPair.Value;
                }
                else
                BeginBackgroundCommand("Загрузка справочника бюджетов...",
                                       new BackgroundHandlerInViewContextBuilder(
                                           (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                                           {
                                               result = null;
                                               var loadedBudgetDataPair = LoadDataModel.GetBudgetsDictionary(DataSource, SimpleModel.BudgetTimeStamp);
                                               SimpleModel.BudgetTimeStamp = loadedBudgetDataPair.Key;
                                               args.Budgets = loadedBudgetDataPair.Value;
                                               return true;
                                           })
                                           .OnFailed(
                                               (sender2, e2) => ErrorHelper.ShowAndLogError(e2.Message, e2)));
            }
        }

        /// <summary>
        /// Fills args.UniDict for a dictionary link, using the model's Dictionaries cache of stamps
        /// when a stamp is present.
        /// </summary>
        private void View_UniDictRequest(IUniDictItemView sender, UniDictRequestEventArgs args)
        {
            DataSet uniDict = null;
            string dictionTimeStamp = string.Empty;
            // Dictionaries maps a dictionary link to its time stamp; the stamp stays empty when
            // the link is absent.
            if (SimpleModel.Dictionaries.ContainsKey(args.DictionLink))
            {
                dictionTimeStamp = SimpleModel.Dictionaries[args.DictionLink];
            }
            // The cached load passes no date; only the fresh loads below pass args.Date.
            if (!string.IsNullOrEmpty(dictionTimeStamp))
                uniDict = UniDictModel.LoadDictionary(
                    DataSource,
                    SimpleModel.Dictionaries,
                    args.DictionLink);

            // When the cached load returns null, the code falls through to a fresh load.
            if (uniDict != null)
            {
                args.UniDict = uniDict;
            }
            else
            {
                // The in-thread load and the background load both pass args.Date.
                if (IsInThread)
                {
                    args.UniDict = UniDictModel.LoadDictionary(
                    DataSource,
                    SimpleModel.Dictionaries,
                    args.DictionLink,
                    args.Date);
                }
                else
                BeginBackgroundCommand("Загрузка справочника...",
                                       new BackgroundHandlerInViewContextBuilder(
                                           (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                                           {
                                               result = null;
                                               args.UniDict = UniDictModel.LoadDictionary(
                                                   DataSource,
                                                   SimpleModel.Dictionaries,
                                                   args.DictionLink,
                                                   args.Date);
                                               // A null result is turned into an exception so that
                                               // OnFailed shows it instead of the view receiving
                                               // nothing silently.
                                               if (args.UniDict == null)
                                               {
                                                   throw new Exception(@"Ошибка при получении справочника...");
                                               }

                                               return true;
                                           })
                                           .OnFailed(
                                               (sender2, e2) => ErrorHelper.ShowAndLogError(e2.Message, e2)));
            }
        }

        /// <summary>
        /// Fills args.Data with the list of universal dictionaries, directly on a worker thread or
        /// through a background command.
        /// </summary>
        private void View_UniDictListRequest(IUniDictItemView sender, LoadDataTableEventArgs args)
        {
            if (IsInThread)
            {
                args.Data = LoadDataModel.GetUniDictList(DataSource);
            }
            else
            BeginBackgroundCommand("Загрузка универсального справочника...",
                                   new BackgroundHandlerInViewContextBuilder(
                                       (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                                       {
                                           result = null;
                                           args.Data = LoadDataModel.GetUniDictList(DataSource);
                                           return true;
                                       })
                                       .OnFailed(
                                           (sender2, e2) => ErrorHelper.
                                           ShowAndLogError(e2.Message, e2)));
        }

        /// <summary>
        /// Opens the export presenter in the right frame for the checked dictionary items and the
        /// rows selected in the view.
        /// </summary>
        private void View_Export(IUniDictItemView sender, UniDictExportEventArgs args)
        {
            var checkedItems = args.CheckedItems;
            var selectedRows = args.SelectedRows;

            DataSource ds = DataSource;

            UniDictExportPresenter presenter = ds.ResolvePresenter<UniDictExportPresenter>(
                new UniDictExportIdentifier
                {
                    Links = checkedItems,
                    SelectedRows = selectedRows
                },
                new FrameContext(FrameType.RightFrame));

            presenter.BeginOpen();

        }

        /// <summary>
        /// Reacts to row column changes; only IS_COMPOSITE_CODE is handled, and it switches that
        /// row between composite and single code.
        /// </summary>
        private void TabDictionRow_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            switch (e.Column.ColumnName)
            {
                case @"IS_COMPOSITE_CODE":
                    // ProposedValue is the value being set; true starts a composite conversion
                    // that can fail, and false always switches the row back to one code.
                    bool isComposite = Convert.ToBoolean(e.ProposedValue);
                    if (isComposite)
                    {
                        if (IsInThread)
                        {
                            ConvertCompositeCodeResult result = SimpleModel.SwitchToCompositeCode(SimpleModel.UniDict, e.Row);
                            // When conversion fails, the handler is detached while SwitchToOneCode
                            // reverts the row so that the revert does not re-enter this handler,
                            // then the message is shown and the handler is reattached.
                            if (result.Result == false)
                            {
                                SimpleModel.TabDictionRow.ColumnChanged -= TabDictionRow_ColumnChanged;
                                SimpleModel.SwitchToOneCode(e.Row);

                                ChooseBox.Show(result.Message, "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Error);

                                SimpleModel.TabDictionRow.ColumnChanged += TabDictionRow_ColumnChanged;
                            }
                        }
                        else
                            BeginBackgroundCommand("Обновление кода...",
                                           new BackgroundHandlerInViewContextBuilder(
                                               delegate(IBackgroundHandler bgHandler, out object result,
                                                        object[] parameters)
                                               {
                                                   result = null;
                                                   ConvertCompositeCodeResult convertResult = SimpleModel.SwitchToCompositeCode(SimpleModel.UniDict, e.Row);
                                                   if (convertResult.Result == false)
                                                   {
                                                       SimpleModel.TabDictionRow.ColumnChanged -= TabDictionRow_ColumnChanged;
                                                       SimpleModel.SwitchToOneCode(e.Row);

                                                       ChooseBox.Show(convertResult.Message, "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Error);

                                                       SimpleModel.TabDictionRow.ColumnChanged += TabDictionRow_ColumnChanged;
                                                   }
                                                   return true;
                                               })
                                               .OnCompleted((s, e3) => View.AfterSwitchToCompositeCode())
                                               .OnFailed((sender2, e2) => {
                                                   View.AfterSwitchToCompositeCode();
                                                   ErrorHelper.ShowAndLogError(e2.Message, e2);
                                               }));
                    }
                    else
                    {
                        // Switching back to one code also runs with the handler detached, because
                        // SwitchToOneCode may change columns of the same row.
                        SimpleModel.TabDictionRow.ColumnChanged -= TabDictionRow_ColumnChanged;
                        SimpleModel.SwitchToOneCode(e.Row);
                        SimpleModel.TabDictionRow.ColumnChanged += TabDictionRow_ColumnChanged;
                    }

                    break;
            }
        }

        /// <summary>
        /// Runs a bulk operation chosen by OperationCode in the background, bracketed by
        /// BeforeGroupOperation and AfterGroupOperation on the view.
        /// </summary>
        private void View_GroupOperation(IUniDictItemView sender, UniDictOperationEventArgs args)
        {
            // The view is prepared before the command starts; completion, failure and termination
            // each call AfterGroupOperation so the view is always restored.
            View.BeforeGroupOperation(args.OperationCode);
            BeginBackgroundCommand("Выполнение операции...",
                new BackgroundHandlerInViewContextBuilder(
                    delegate(IBackgroundHandler bgHandler, out object result, object[] parameters)
                    {
                        result = null;
                        // Each known code reads the row links from EventArgs["LINK_DICTION_ROW"]
                        // as a List<int>; an unknown code does nothing here but still reaches the
                        // completion callback.
                        switch (args.OperationCode)
                        {
                            case @"ROWS_DELETE":
                                DeleteUniDictRows(bgHandler, args);
                                break;
                            case "CLEAR_HISTORY":
                                ClearHistoryRows(bgHandler, args);
                                break;
                            case @"SET_MONOLITE":
                                var monoliteLinks = (List<int>)args.EventArgs[@"LINK_DICTION_ROW"];
                                SimpleModel.MakeCodesMonolite(bgHandler, monoliteLinks);
                                break;
                            case @"SET_COMPOSITE":
                                var compositeLinks = (List<int>)args.EventArgs[@"LINK_DICTION_ROW"];
                                SimpleModel.MakeCodesComposite(View.UniDict, bgHandler, compositeLinks);
                                break;
                            case @"SAVED_FORM_DATA":
                                var selectedRows = (List<int>)args.EventArgs[@"LINK_DICTION_ROW"];
                                // SAVED_FORM_DATA stores its report list in result, and the
                                // completion callback looks for it as a DataTable in the handler's
                                // Result.
                                result = LoadDataModel.GetReportsByDictionRowLinks(DataSource, selectedRows);
                                break;
                        }

                        return true;
                    })
                    .OnCompleted((s2, e2) =>
                                     {
                                         // The callbacks run only when the sender is an
                                         // IBackgroundHandler; otherwise nothing on the view is
                                         // updated.
                                         var handler = s2 as IBackgroundHandler;

                                         if (handler != null)
                                         {
                                             switch (args.OperationCode)
                                             {
                                                 case @"SAVED_FORM_DATA":
                                                     var dataTable = handler.Result as DataTable;
                                                     if (dataTable != null)
                                                     {
                                                         // Reports are shown in a table laid out with the
                                                         // TASKS visual schema, and AfterGroupOperation is
                                                         // not called on this branch.
                                                         View.ShowTable(dataTable,
                                                                        SvodVisualSchema.GetVisualSchema(
                                                                            new EntityIdentifier(@"TASKS")), @"Отчеты");
                                                     }
                                                     break;
                                                 // Every other code changed model rows, so after the
                                                 // view is told the operation finished it is put into
                                                 // edit state to allow saving.
                                                 default:
                                                     View.AfterGroupOperation(args.OperationCode);
                                                     View.SetEditState(true);
                                                     break;

                                             }
                                         }
                                     })
                   .OnFailed((sender2, e2) =>
                                 {
                                     ErrorHelper.ShowAndLogError(e2.Message, e2);
                                     View.AfterGroupOperation(args.OperationCode);
                                 })
                  .OnTerminate(v =>
                    {
                    // Termination restores the view like a finished operation; the false return
                    // value goes back to the background handler.
                    View.AfterGroupOperation(args.OperationCode);
                    return false;
                    })
                   .OnProgress(OnProgress));
        }

        /// <summary>
        /// Deletes each listed row from TabDictionRow, reporting progress before each row.
        /// </summary>
        private void DeleteUniDictRows(IBackgroundHandler bgHandler, UniDictOperationEventArgs args)
        {
            var dictionRowLinks = (List<int>)args.EventArgs[@"LINK_DICTION_ROW"];
            for (int i = 0; i < dictionRowLinks.Count; i++)
            {
                // Progress is i * 100 / Count in integer math, so for 4 rows it shows 0, 25, 50
                // and 75 and never 100; an empty list skips the loop and the division.
                ModelUtils.ShowBgState(bgHandler, 0, string.Format(@"Обработано {0}% строк...", i * 100 / dictionRowLinks.Count));
                UniDictModel.DeleteTabDictionRow(SimpleModel.TabDictionRow, dictionRowLinks[i]);
            }
        }

        /// <summary>
        /// Clears the history of each listed row, with the same progress formula as row deletion.
        /// </summary>
        private void ClearHistoryRows(IBackgroundHandler bgHandler, UniDictOperationEventArgs args)
        {
            var dictionRowLinks = (List<int>)args.EventArgs[@"LINK_DICTION_ROW"];
            for (var i = 0; i < dictionRowLinks.Count; i++)
            {
                ModelUtils.ShowBgState(bgHandler, 0, string.Format(@"Обработано {0}% строк...", i * 100 / dictionRowLinks.Count));
                SimpleModel.ClearHistory(dictionRowLinks[i]);
            }
        }

        /// <summary>
        /// Copies the row hierarchy of one history entry into a new hierarchy under a fresh fake
        /// link, then opens the copy in the view at the source entry's date.
        /// </summary>
        private void View_CloneDictionRowHierarchy(object sender, CloneDictionHierarchyEventArgs args)
        {
            // The new link is taken before the background work so the completion callback refers
            // to the same link the copy used.
            int newHistoryLink = SvodConstants.GetFakeLink();
            //получаем дату
            var dataArray = SimpleModel.TabDictionRowHierarchyHistory.Select(String.Format(@"[{0}] = {1}", @"LINK_HISTORY", args.HistoryLink));
            // If no history row matches the link, the handler returns without copying and without
            // telling the view.
            if (dataArray.Length == 0) return;

            // Only the first matching history row is used for the date, and its DATE column must
            // hold a non-null DateTime.
            DateTime date = (DateTime)dataArray[0][@"DATE"];

            BeginBackgroundCommand("Копирование иерархии строк...", 
                new BackgroundHandlerInViewContextBuilder(
                    delegate(IBackgroundHandler bgHandler, out object result, object[] parameters)
                    {
                        SimpleModel.CloneRowsHierarchy(args.HistoryLink, newHistoryLink);
                        result = null;
                        return true;
                    })
                    .OnCompleted((s3, e3) =>
                                     {
                                         // The true flag marks this as a freshly cloned hierarchy,
                                         // unlike the false passed by normal hierarchy loads.
                                         View.AfterLoadUniDictRowsHierarchy(newHistoryLink, date, true);
                                     })
                   .OnFailed((sender2, e2) => ErrorHelper.ShowAndLogError(e2.Message, e2))
                   );
        }
    }
}
