/*
 * Drives the editing screen for one universal dictionary item, connecting view events to work on
 * the model and then reporting back to the view. Almost every handler follows the same pattern: it
 * captures values on the calling thread, runs the model call inside a background command with a
 * progress caption, then calls the view's matching After* method or the shared error display.
 * Save-button handlers attached to the model's tables are shared state: AddHandlers and
 * RemoveHandlers are paired around opening, reloading, closing, Excel import and bulk sync. Saving
 * can trigger a second save with ForceDelete set, or a reload of the dictionary tree presenter.
 * Selection relations are mapped to child presenters and their results are applied back into the
 * model.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers.Abstract.Events;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Multithreading;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.UniDict;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Html;
using Allabex.Svod.Utils.Reports;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Utils.Validation;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.UniDict;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict
{
    using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;

    /// <summary>
    /// Presenter bound to UniDictItemModel and IUniDictItemView by the attributes. SimpleModel
    /// holds the dictionary's tables, and View raises the events handled below.
    /// </summary>
    [KnownModelType(typeof(UniDictItemModel))]
    [KnownViewType(typeof(IUniDictItemView))]
    public class UniDictItemPresenter :
        BaseSvodSimplePresenter<IUniDictItemView, UniDictItemModel>
    {
        #region Events

        /// <summary>
        /// Attaches one handler per view event after the base subscriptions. Each += here has a
        /// matching -= in UnsubscribeFromViewEvents, so a handler added here must also be removed
        /// there, or it will keep firing on the view after unsubscribe.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            View.LoadUniDictRowsHierarchyList += View_LoadUniDictRowsHierarchyList;
            View.LoadUniDictRowsHierarchy += View_LoadUniDictRowsHierarchy;
            View.LoadUniDictRights += uniDictView_LoadUniDictRights;
            View.LoadExcelData += uniDictView_LoadExcelData;
            View.LoadUniDictPoint += uniDictView_LoadUniDictPoint;
            View.OpenUniDict += uniDictView_OpenUniDict;
            View.ChangeDictionCodeItem += UniDictViewChangeDictionCodeItem;
            View.SyncUniDict += View_SyncUniDict;
            View.SyncUniDictServer += View_SyncUniDictServer;
            View.GroupOperation += View_GroupOperation;
            View.CloneDictionRowHierarchy += View_CloneDictionRowHierarchy;
            View.Export += View_Export;
            View.ValidateDictionary += View_ValidateDictionary;
            View.RebuildHierarchy += View_RebuildHierarchy;
            View.ClearServerCache += View_ClearServerCache;
            View.PrepareUniDict += View_PrepareUniDict;
        }

        /// <summary>
        /// Removes the same sixteen handlers added by SubscribeToViewEvents, then the base
        /// handlers. The order of removal differs from the order of addition, but that does not
        /// matter for delegate removal.
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            View.LoadUniDictRowsHierarchyList -= View_LoadUniDictRowsHierarchyList;
            View.LoadUniDictRowsHierarchy -= View_LoadUniDictRowsHierarchy;
            View.LoadUniDictRights -= uniDictView_LoadUniDictRights;
            View.LoadExcelData -= uniDictView_LoadExcelData;
            View.LoadUniDictPoint -= uniDictView_LoadUniDictPoint;
            View.OpenUniDict -= uniDictView_OpenUniDict;
            View.ChangeDictionCodeItem -= UniDictViewChangeDictionCodeItem;
            View.Export -= View_Export;
            View.SyncUniDict -= View_SyncUniDict;
            View.SyncUniDictServer -= View_SyncUniDictServer;
            View.GroupOperation -= View_GroupOperation;
            View.CloneDictionRowHierarchy -= View_CloneDictionRowHierarchy;
            View.ValidateDictionary -= View_ValidateDictionary;
            View.RebuildHierarchy -= View_RebuildHierarchy;
            View.ClearServerCache -= View_ClearServerCache;
            View.PrepareUniDict -= View_PrepareUniDict;


            base.UnsubscribeFromViewEvents();
        }

        #endregion

        #region Override

        /// <summary>
        /// Picks the presenter that opens when the view asks to select a value for a relation. Any
        /// relation not matched below falls back to the dictionary tree presenter with no
        /// identifier.
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewEventArgs)
        {
            switch (selectingViewEventArgs.RelationID)
            {
                // The dictionary link is read from the first row of TabDiction, so this case
                // expects that table to hold at least one row. Current is unboxed straight to
                // byte, which only succeeds when the view boxed a byte, not an int.
                case UniDictItemModel.RELATION_NAME_UNIDICT_COLUMN_AUTOVALUE:
                    int dictonLink = (int)SimpleModel.TabDiction.Rows[0][SvodConstants.LINK_DICTION];
                    byte dictionColOrder = (byte)selectingViewEventArgs.Current;
                    return new SelectablePresenterKey(typeof(UniDictColumnAutoValuePresenter),
                                                                UniDictItemModel.RELATION_NAME_UNIDICT_COLUMN_AUTOVALUE,
                                                                new UniDictColumnAutoValueIdentifier {
                                                                    UniDictItemLink = dictonLink
                                                                    ,DictionColOrder = dictionColOrder});
                // Current is expected to be a SerializableDictionary holding LINK_DICTION. The
                // item selector is opened for that dictionary as of the model's UniDictDate.
                case UniDictItemModel.RELATION_NAME_UNIDICT_ITEM:
                     var values = (SerializableDictionary<string, object>)selectingViewEventArgs.Current;
                     return new SelectablePresenterKey(typeof(UniDictItemSelectPresenter),
                                                                selectingViewEventArgs.RelationID,
                                                                new UniDictItemSelectIdentifier {
                                                                    Date = SimpleModel.UniDictDate
                                                                    ,DictionLink = Convert.ToInt32(values[SvodConstants.LINK_DICTION])});
                default:
                    return new SelectablePresenterKey(typeof(UniDictTreePresenter));
            }
        }

        /// <summary>
        /// The view state is cast before base.OnOpened runs, and handlers are attached only after
        /// it. If the state lacks SelfLink or Order, no hierarchy change is needed, so only the
        /// read protocol is shown.
        /// </summary>
        public override void OnOpened(IViewState viewState)
        {
            var dictionViewState = viewState as UniDictItemViewState;
            base.OnOpened(viewState);
            AddHandlers();
            if (dictionViewState == null || !dictionViewState.SelfLink.HasValue || !dictionViewState.Order.HasValue)
            {
                TryShowProtocol();
                return;
            }

            // In the background, the full dictionary list is loaded and a hierarchy link is
            // recorded from SelfLink to this dictionary at the given Order. Convert.ToInt16 throws
            // OverflowException for orders above 32767. That failure lands in OnFailed, which
            // still shows the protocol.
            BeginBackgroundCommand("Обновление иерархии строк справочника...", 
                BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(
                (IBackgroundHandler bgHandler, out object result, object[] parameters) => {
                    result = null;
                    DataTable dataTable = LoadDataModel2.GetUniDictList(bgHandler,
                                                                        new LoadDataContext2(DataSource, false));
                    SimpleModel.ModifyTabDictionHierarchy(dictionViewState.SelfLink.Value, SimpleModel.Identifier.Link, 
                                                          Convert.ToInt16(dictionViewState.Order.Value), false, dataTable);
                    return true;
                }), new object[0]).OnCompleted((s2, e2) => TryShowProtocol()).OnFailed((s3, e3) => {
                    Tasks.SaveAndShowSvodError(e3.Message, e3);
                    TryShowProtocol();
                }));
        }

        /// <summary>
        /// Detaches the table save handlers before the base reload replaces the model's data.
        /// OnReloaded reattaches them to the new tables.
        /// </summary>
        public override bool OnReloading()
        {
            RemoveHandlers();
            return base.OnReloading();
        }

        /// <summary>
        /// Mirrors OnOpened without the hierarchy step: handlers go back on the reloaded tables,
        /// then any read protocol is shown.
        /// </summary>
        public override void OnReloaded(object sender, ReloadCompleteEventArgs args)
        {
            base.OnReloaded(sender, args);
            AddHandlers();
            TryShowProtocol();
        }

        /// <summary>
        /// Handlers are removed before ClearResources, so nothing stays attached to the model's
        /// tables once they are released.
        /// </summary>
        public override void OnClosed()
        {
            RemoveHandlers();
            SimpleModel.ClearResources();
            base.OnClosed();
        }

        /// <summary>
        /// Attaches the save-button handler to each editable table, so edits in any of them can
        /// enable saving. DictionAccess is left out because it may still be null at this point. Its
        /// handler is attached only after rights are loaded, in uniDictView_LoadUniDictRights.
        /// </summary>
        private void AddHandlers()
        {
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.TabDiction);
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.TabDictionCol);
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.TabDictionHierarchy);
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.TabDictionCode);
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.TabDictionRowHierarchy);
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.TabDictionRowHierarchyHistory);
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.TabDictionRow);
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.TabDictionRowHistory);
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.TabDictionRowHistoryOverride);
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.TabDictionRowFilter);
        }

        /// <summary>
        /// Detaches from the same ten tables as AddHandlers, plus DictionAccess, which is attached
        /// separately once rights have loaded.
        /// </summary>
        private void RemoveHandlers()
        {
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.TabDiction);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.TabDictionCol);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.TabDictionHierarchy);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.TabDictionCode);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.TabDictionRowHierarchy);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.TabDictionRowHierarchyHistory);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.TabDictionRow);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.TabDictionRowHistory);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.TabDictionRowHistoryOverride);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.TabDictionRowFilter);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.DictionAccess);
        }

        /// <summary>
        /// ForceDelete is cleared before the base runs, so a forced save applies to one attempt
        /// only. On success with ErrorID 0, the tree presenter is reloaded. For other errors, the
        /// report output decides whether to prompt the user and save again.
        /// </summary>
        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            SimpleModel.ForceDelete = false;
            base.OnSaved(sender, args);
            if (args.CompleteState != CompleteState.Success)
                return;
            var result = (SvodSaveResult)args.SaveResult;
            if (result.ErrorID == 0)
            {
                ReloadUniDictTree();
                return;
            }

            if (result.ReportOutputTable != null)
            {
                // Collects the report rows whose ERROR value is one of the listed codes. An empty
                // result means no prompts are shown, and ForceDelete stays false.
                DataRow[] errorsRows = result.ReportOutputTable.Select("[ERROR] = -104 OR [ERROR] = -101 OR [ERROR] = -105 OR [ERROR] = -106 OR [ERROR] = -107 OR [ERROR] = -108 OR [ERROR] = -1003");
                bool forceDelete = false;
                bool cancel = false;
                // The first prompt appears only for administrators, and only when some matched row
                // has a code other than -1003. Yes sets forceDelete; No sets cancel and skips the
                // second prompt. Non-administrators skip this prompt entirely but can still reach
                // the second one.
                if (errorsRows.Length != 0 && SvodApplication.CurrentUser.IsAdministrator)
                {
                    if (errorsRows.Any(r => (int) r["ERROR"] != -1003))
                    {
                        if (ChooseBox.Show("Вы собираетесь удалить данные, использующиеся в отчетах. Продолжить?",
                                           "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Question) ==
                            ChooseBoxDialogResult.Yes)
                        {
                            forceDelete = true;
                        }
                        else
                        {
                            cancel = true;
                        }
                    }
                }
                // Rows with -1003 get their own prompt unless the first one was declined. Example:
                // an administrator with rows -104 and -1003 answers Yes, then No. cancel becomes
                // true, so no re-save happens.
                if (errorsRows.Length != 0 && !cancel)
                {
                    if (errorsRows.Any(r => (int) r["ERROR"] == -1003))
                    {
                        if (ChooseBox.Show("Вы собираетесь добавить данные, которые уже есть в справочниках. Продолжить?",
                                           "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Question) ==
                            ChooseBoxDialogResult.Yes)
                        {
                            forceDelete = true;
                        }
                        else
                        {
                            cancel = true;
                        }
                    }
                }

                // Only when some prompt was accepted and none was declined does the model save
                // again with ForceDelete set. That second save comes back through OnSaved, which
                // clears the flag first.
                if (forceDelete && !cancel)
                {
                    SimpleModel.ForceDelete = true;
                    BeginSave();
                }
                else
                    SimpleModel.ForceDelete = false;
            }
        }

        /// <summary>
        /// Refreshes the dictionary tree after a clean save, so it shows the change. The refresh is
        /// skipped in the web client, and also when the tree presenter has no model or no loaded
        /// outcome. The tree is reloaded with SetCurrent show mode.
        /// </summary>
        private void ReloadUniDictTree()
        {
            if (SvodApplication.IsWebClient)
                return;
            var uniDictTreePresenter = this.ResolveSimplePresenter<UniDictTreePresenter>();
            if (uniDictTreePresenter.SimpleModel == null)
                return;
            if (uniDictTreePresenter.SimpleModel.Outcome == null)
                return;
            var overrideProperties = new ViewContext.OverrideProperties
            {
                ViewShowMode = ViewShowMode.SetCurrent
            };
            uniDictTreePresenter.BeginReload(overrideProperties);
        }


        /// <summary>
        /// An IndexOutOfRangeException during the build is reported with a message that the
        /// dictionary may have been deleted, and the view context is closed if the sender exposes
        /// one. Any other error is only reported.
        /// </summary>
        protected override void OnBuildFailed(object sender, Exception error)
        {
            if (error is IndexOutOfRangeException)
            {
                Tasks.SaveAndShowSvodError("Ошибка получения справочника. Возможно справочник был удален", error);
                var bghiwc = sender as IBackgroundHandlerInViewContext;
                if (bghiwc != null && SimpleModel != null && bghiwc.ViewContext != null)
                    bghiwc.ViewContext.Close();
                return;
            }
            Tasks.SaveAndShowSvodError(error.Message, error);
        }

        /// <summary>
        /// Applies values chosen in a child selection presenter, according to the relation.
        /// Background cases notify the view in their own completion callbacks. The two synchronous
        /// cases instead set hasChanges, which leads to View.Select at the end.
        /// </summary>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            var hasChanges = false;
            switch (modifyingContext.RelationID)
            {
                case UniDictItemModel.RELATION_NAME_UNIDICT_TREE:
                    // Adds a composite code part for the chosen dictionary. The selected
                    // dictionary is first loaded into SimpleModel.Dictionaries. A code row is then
                    // created with a temporary link and an order equal to the current row count;
                    // with two existing code rows, the new order is 2. Convert.ToByte throws past
                    // 255.
                    BeginBackgroundCommand("Обновление кода...", 
                        BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(
                        (IBackgroundHandler bgHandler, out object result, object[] args) => {
							result = null;
							var seleсtedValue = ((List<SerializableDictionary<string>>) selectedValues)[0];
							var selectedDictionLink = Convert.ToInt32(seleсtedValue[SvodConstants.LINK_DICTION]);
							UniDictModel.LoadDictionary(bgHandler, DataSource, SimpleModel.Dictionaries, selectedDictionLink);
							DataRow codeRow = SimpleModel.ModifyTabDictionCode(SvodConstants.GetFakeLink(), ((UniDictItemIdentifier)OutcomeIdentifier).Link, selectedDictionLink, Convert.ToByte(SimpleModel.TabDictionCode.Rows.Count));
							// PARENT and CHILD hold display text in the form "[code] short name":
							// first for this dictionary, taken from the first TabDiction row, then
							// for the selected one.
							DataSetUtils.ModifyCell(codeRow, SvodConstants.PARENT, String.Format("[{0}] {1}", SimpleModel.TabDiction.Rows[0][SvodConstants.CODE], SimpleModel.TabDiction.Rows[0][SvodConstants.NAME_SHORT]));
							DataSetUtils.ModifyCell(codeRow, SvodConstants.CHILD, String.Format("[{0}] {1}", seleсtedValue[SvodConstants.CODE], seleсtedValue[SvodConstants.NAME_SHORT]));
							return true;
						}), new object[0]).OnCompleted((s2, e2) => View.AfterCompositeCodeChange()).OnFailed((s3, e3) => Tasks.SaveAndShowSvodError(e3.Message, e3)));
                    break;
                case UniDictItemModel.RELATION_NAME_UNIDICT_COLUMN_AUTOVALUE:
                    // AutoValue only marks a change. AutoValue2, when present, must be a DataTable
                    // that is merged into the model, after which the view is put into edit state.
                    // An empty selection changes nothing.
                    if (selectedValues.Count > 0)
                    {
                        var selectedValue = ((List<SerializableDictionary<string>>)selectedValues)[0];
                        if (selectedValue.ContainsKey("AutoValue"))
                            hasChanges = true;

                        if (selectedValue.ContainsKey("AutoValue2"))
                        {
                            var autoValueTab = (DataTable)selectedValue["AutoValue2"];
                            SimpleModel.ApplyAutoValueChanges(autoValueTab);
                            View.SetEditState();
                        }
                        
                    }
                    break;
                case UniDictItemModel.RELATION_NAME_UNIDICT_ITEM:
                    // The links of the edited row come from the context's Current dictionary, and
                    // the new row link and code come from the first selected value. All of them
                    // are read before the background command starts.
                    var values = (SerializableDictionary<string, object>)modifyingContext.Current;
                    var dictionCodeLink = Convert.ToInt32(values[SvodConstants.LINK_DICTION_CODE]);
                    var dictionLink = Convert.ToInt32(values[SvodConstants.LINK_DICTION]);
                    var dictionRowLink = Convert.ToInt32(values[SvodConstants.LINK_DICTION_ROW]);
                    var selectedValue2 = ((List<SerializableDictionary<string>>)selectedValues)[0];
                    BeginBackgroundCommand("Обновление строки справочника...",
                        BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(
                        (IBackgroundHandler bgHandler, out object result, object[] parameters) => {
							result = null;

							var dataTable = LoadDataModel2.GetUniDictList(bgHandler, new LoadDataContext2(DataSource, false));

							// The dictionary list is loaded fresh so the model can resolve the
							// composite code. After a successful run, the completion hands the
							// selection to the view.
							SimpleModel.ModifyCompositeCodeItem(dataTable, dictionCodeLink, dictionLink,
																dictionRowLink, Convert.ToInt32(selectedValue2[SvodConstants.LINK_DICTION_ROW]),
																selectedValue2[SvodConstants.CODE].ToString());
							return true;
						}), new object[0]).OnCompleted((s2, e2) => View.Select(sender, selectedValues, modifyingContext, SimpleModel))
						.OnFailed((s3, e3) => Tasks.SaveAndShowSvodError(e3.Message, e3)));
                    break;
                // The code-item change needs no model work here and is simply passed on to the
                // view.
                case UniDictItemModel.RELATION_NAME_CHANGE_DICTION_CODE_ITEM:
                    hasChanges = true;
                    break;
            }
            if (hasChanges)
                View.Select(sender, selectedValues, modifyingContext, SimpleModel);
        }

        /// <summary>
        /// Runs the model's sync against an external table, using the given name column index.
        /// Handlers on the three row tables are detached during the sync and reattached in finally,
        /// even if the sync throws. The save button is then activated once, but only when the sync
        /// succeeded.
        /// </summary>
        internal void UpdateRowsFromIXTEREN(DataTable dataTable, int colNameIdx)
        {
            BeginBackgroundCommand("Обновление наименований...",
                BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(
                (IBackgroundHandler bgHandler, out object result, object[] args) => {
                    result = null;
                    try
                    {
                        View.RemoveSaveButtonHandler(SimpleModel.TabDictionRow);
                        View.RemoveSaveButtonHandler(SimpleModel.TabDictionRowHistory);
                        View.RemoveSaveButtonHandler(SimpleModel.TabDictionRowHistoryOverride);
                        SimpleModel.SyncDictWithIXTEREN(dataTable, colNameIdx, bgHandler);
                    }
                    finally
                    {
                        View.AttachSaveButtonHandler(SimpleModel.TabDictionRow);
                        View.AttachSaveButtonHandler(SimpleModel.TabDictionRowHistory);
                        View.AttachSaveButtonHandler(SimpleModel.TabDictionRowHistoryOverride);
                    }
                        View.ActivateSaveButton();
                    return true;
                }), new object[0]).OnCompleted((s2, e2) => View.AfterPrepareUniDict())
                .OnFailed((s3, e3) => Tasks.SaveAndShowSvodError(e3.Message, e3)));
        }

        #endregion

        #region EventHandlers


        /// <summary>
        /// hasChanges is captured before loading, so that an untouched view leaves edit state after
        /// the load while a view with user edits keeps it. When already on a worker thread, the
        /// load runs inline with a null handler.
        /// </summary>
        private void View_LoadUniDictRowsHierarchyList(IUniDictItemView sender, EventArgs args)
        {
            var hasChanges = sender.HaveChanges;
            if (IsInThread)
            {
                SimpleModel.LoadUniDictRowsHierarchyList(null);
                if (!hasChanges)
                    sender.SetEditState(false);
                sender.AfterLoadUniDictRowsHierarchyList();
                return;
            }
            BeginBackgroundCommand("Загрузка набора иерархий строк справочника",
                                          BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(
                                          (IBackgroundHandler bgHandler, out object result, object[] arguments) => {
                                              result = null;
                                              SimpleModel.LoadUniDictRowsHierarchyList(bgHandler);
                                              return true;
                                          }), new object[0]).OnCompleted((s2, e2) => {
											  if (!hasChanges)
												  sender.SetEditState(false);
											  sender.AfterLoadUniDictRowsHierarchyList();
                                          }).OnFailed((s3, e3) => Tasks.SaveAndShowSvodError(e3.Message, e3)));
        }

        /// <summary>
        /// Same pattern as the hierarchy list load. The history link and date are copied out of
        /// args for use in the closures. The final false passed to AfterLoadUniDictRowsHierarchy
        /// distinguishes a plain load from the clone path, which passes true.
        /// </summary>
        private void View_LoadUniDictRowsHierarchy(IUniDictItemView sender, LoadUniDictHierarchyEventArgs args)
        {
            var hasChanges = sender.HaveChanges;
            var historyLink = args.HistoryLink;
            var date = args.Date;
            if (IsInThread)
            {
                SimpleModel.LoadRowsHierarchy(null, historyLink, date);
                if (!hasChanges)
                    View.SetEditState(false);
                sender.AfterLoadUniDictRowsHierarchy(historyLink, date, false);
                return;
            }
            
            BeginBackgroundCommand(string.Format("Загрузка иерархии строк на дату {0}", args.Date.ToShortDateString()),
                                          BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(
                                          (IBackgroundHandler bgHandler, out object result, object[] arguments) => {
                                              result = null;
                                              SimpleModel.LoadRowsHierarchy(bgHandler, historyLink, date);
                                              return true;
                                          }), new object[0])
                                  .OnCompleted((s2, e2) => {
										if (!hasChanges)
										    View.SetEditState(false);
										sender.AfterLoadUniDictRowsHierarchy(historyLink, date, false);
                                      }
                                  ).OnFailed((s3, e3) => Tasks.SaveAndShowSvodError(e3.Message, e3)));
        }

        /// <summary>
        /// Rights are loaded once. When DictionAccess is already set, nothing happens. After a
        /// successful load, the view is notified and the save handler is attached to DictionAccess,
        /// which is why RemoveHandlers also detaches it.
        /// </summary>
        private void uniDictView_LoadUniDictRights(IUniDictItemView sender, EventArgs args)
        {
            if (SimpleModel.DictionAccess == null)
            {
                BeginBackgroundCommand("Загрузка прав на справочник...",
                                              BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(
                                              (IBackgroundHandler bgHandler, out object result, object[] args2) => {
                                                  result = null;
                                                  SimpleModel.LoadDictionaryRights(bgHandler);
                                                  SimpleModel.LoadUniDictReadOnlyRights(bgHandler);
                                                  return true;
                                              }), new object[0]).OnCompleted((sender2, e2) => {
                                                  if (e2 != CompleteState.Success)
                                                      return;
                                                  sender.AfterLoadUniDictRights();
                                                  BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.DictionAccess);
                                              }));
            }
        }

        /// <summary>
        /// All table handlers are detached while Excel rows are inserted, and reattached on both
        /// the completion and failure paths. excelResult is filled inside the background delegate
        /// and read in the completion. The protocol is shown only when one was produced and the
        /// options ask for it.
        /// </summary>
        private void uniDictView_LoadExcelData(IUniDictItemView sender, LoadUniDictExcelDataEventArgs args)
        {
            var excelData = args.ExcelData;
            RemoveHandlers();
            UniDictItemModel.LoadDataFromExcelResult excelResult = null;
            BeginBackgroundCommand("Вставка строк...", 
                BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(
                (IBackgroundHandler bgHandler, out object result, object[] args2) => {
                    excelResult = SimpleModel.LoadDataFromExcel(excelData, args.Options, bgHandler);
                    result = null;
                    return true;
                }), new object[0]).OnCompleted((sender2, e2) => {
                    AddHandlers();
                    if (excelResult != null && excelResult.Protocol != null && args.Options.ShowProtocol)
                        View.ShowHtmlProtocol(excelResult.Protocol.ToString());
                    sender.AfterLoadExcelData();
                }).OnFailed((sender3, e3) => {
                    AddHandlers();
                    Tasks.SaveAndShowSvodError(e3.Message, e3);
                    sender.AfterLoadExcelData();
                }).OnProgress(OnProgress));
        }

        /// <summary>
        /// Data for a budget and organization pair is loaded at most once: pairs already in
        /// DictionaryPoints are skipped. A pair where both links are zero is also ignored.
        /// </summary>
        private void uniDictView_LoadUniDictPoint(IUniDictItemView sender, LoadUniDictPointEventArgs args)
        {
            var budgetLink = args.BudgetLink;
            var organizationLink = args.OrganizationLink;
            if (SimpleModel.DictionaryPoints.Contains(new KeyValuePair<int,int>(budgetLink, organizationLink)))
                return;
            if (budgetLink == 0 && organizationLink == 0)
                return;
            var hasChanges = View.HaveChanges;
            BeginBackgroundCommand("Загрузка данных...", 
                BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(
                (IBackgroundHandler bgHandler, out object result, object[] arguments) => {
                    result = null;
                    SimpleModel.LoadUniDictPoint(bgHandler, budgetLink, organizationLink);
                    return true;
                }), new object[0]).OnCompleted((s2, e2) => {
                    sender.AfterLoadUniDictPoint();
                    if (!hasChanges)
                        View.SetEditState(false);
                }).OnFailed((s3, e3) => Tasks.SaveAndShowSvodError(e3.Message, e3)));
        }

        private void uniDictView_OpenUniDict(IUniDictItemView sender, OpenUniDictDictionaryEventArgs args)
        {
            OpenDictionary(DataSource, args.DictionLink, args.SelfLink, args.Order, args.ShortName,
                                  args.CopyLink, args.OpenMode);
        }

        /// <summary>
        /// Static entry point that delegates directly to UniDictTreePresenter.OpenDictionary with
        /// the same arguments.
        /// </summary>
        public static void OpenDictionary(DataSource dataSource, int dictionLink, int? selfLink, int? order, string dictionName, int? copyLink, UniDictIdentifierOpenMode mode)
        {
            UniDictTreePresenter.OpenDictionary(dataSource, dictionLink, selfLink, order, dictionName, copyLink, mode);
        }

        /// <summary>
        /// Rebuilds the composite code from LinkFrom to LinkTo at the given order, with progress
        /// reporting. A successful rebuild immediately starts a save.
        /// </summary>
        private void UniDictViewChangeDictionCodeItem(IUniDictItemView sender, ChangeDictionCodeItemEventArgs args)
        {
            BeginBackgroundCommand("Перестройка справочника", 
                BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(
                (IBackgroundHandler bgHandler, out object result, object[] parameters) => {
                    result = null;
                    SimpleModel.ChangeCompositeCodeItem(bgHandler, args.LinkFrom, args.LinkTo, args.Order);
                    return true;
                }), new object[0]).OnProgress(OnProgress).OnCompleted((s2, e2) => BeginSave()).OnFailed((s3, e3) => Tasks.SaveAndShowSvodError(e3.Message, e3)));
        }

        private void View_Export(IUniDictItemView sender, UniDictExportEventArgs args)
        {
            UniDictTasks.ExportUniDict(DataSource, args.CheckedItems, args.SelectedRows);
        }

        /// <summary>
        /// FORM_USING only opens the usage view and stops. USING_IN_REPORT opens its view and then
        /// falls through to the background command, where no case matches it. Its completion branch
        /// also does nothing, so AfterGroupOperation is not called for it on success.
        /// </summary>
        private void View_GroupOperation(IUniDictItemView sender, UniDictOperationEventArgs args)
        {
            switch (args.OperationCode)
            {
                case UniDictItemModel.FORM_USING:
                    UniDictTasks.ShowUniDictUsing(DataSource, SimpleModel.Identifier.Link);
                    return;
                case UniDictItemModel.USING_IN_REPORT:
                    UniDictTasks.ShowUniDictRowsUsing(DataSource,
                                                         (List<int>)((Dictionary<string, object>)args.EventArgs)["LINKS"]);
                    break;
            }
            View.BeforeGroupOperation(args.OperationCode);
            BeginBackgroundCommand("Выполнение операции...", 
                BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(
                (IBackgroundHandler bgHandler, out object result, object[] parameters) => {
                    result = null;
                    // EventArgs is expected to be a Dictionary keyed by LINK_DICTION_ROW for
                    // delete and clear history, or by LINKS and LINKTO for merging. Only merging
                    // sets result, which carries the save result to the completion.
                    switch (args.OperationCode)
                    {
                        case UniDictItemModel.ROWS_DELETE:
                            DeleteUniDictRows(bgHandler, args);
                            break;
                        case UniDictItemModel.CLEAR_HISTORY:
                            ClearHistoryRows(bgHandler, args);
                            break;
                        case UniDictItemModel.MERGING_ROWSOFREPORT:
                            var links = (List<int>) ((Dictionary<string, object>) args.EventArgs)["LINKS"];
                            var link = Convert.ToInt32(((Dictionary<string, object>)args.EventArgs)["LINKTO"]);
                            result = SaveDataModel.MergeUnidictRows(bgHandler, DataSource, links, link);
                            break;
                    }
                    return true;
                }), new object[0])
                .OnCompleted((s2, e2) => {
                    // For merging, any report output is shown as an HTML protocol and the whole
                    // presenter reloads. Other operations return the view to its normal state and
                    // put it in edit state, since their changes are unsaved. Termination also
                    // restores the view, and KeepItem is returned.
                    var bgh = s2 as IBackgroundHandler;
                    if (bgh != null)
                        switch (args.OperationCode)
                        {
                            case UniDictItemModel.USING_IN_REPORT:
                                break;
                            case UniDictItemModel.MERGING_ROWSOFREPORT:
                                var result = bgh.Result as SvodSaveResult;
                                if (result != null && result.ReportOutputTable != null)
                                {
                                    var parametersForProtocol = new Dictionary<string, string> {{"DESCRIPTION", "Описание"}};
                                    View.ShowHtmlProtocol(SvodHtmlProtocol.GetHtmlProtocol(result.ReportOutputTable, parametersForProtocol, "Протокол слияния строк в отчете").ToString());
                                }
                                BeginReload();
                                break;
                            default:
                                View.AfterGroupOperation(args.OperationCode);
                                View.SetEditState();
                                break;
                        }
                })
                .OnFailed((s3, e3) => {
                    Tasks.SaveAndShowSvodError(e3.Message, e3);
                    View.AfterGroupOperation(args.OperationCode);
                }).OnTerminate(s4 => {
                    View.AfterGroupOperation(args.OperationCode);
                    return TerminationType.KeepItem;
                }).OnProgress(OnProgress));
        }

        /// <summary>
        /// Deletes each listed row from TabDictionRow, reporting progress before each one. Progress
        /// uses integer division: with 4 rows it shows 0, 25, 50 and 75 and never 100. An empty
        /// list skips the loop, so there is no division by zero.
        /// </summary>
        private void DeleteUniDictRows(IBackgroundHandler bgHandler, UniDictOperationEventArgs args)
        {
            var rowLinks = (List<int>)((Dictionary<string, object>)args.EventArgs)["LINK_DICTION_ROW"];
            for (int i = 0; i < rowLinks.Count; i++)
            {
                ModelUtils.ShowBgState(bgHandler, 0, String.Format("Обработано {0}% строк...", i * 100 / rowLinks.Count));
                UniDictModel.DeleteTabDictionRow(SimpleModel.TabDictionRow, rowLinks[i]);
            }
        }

        /// <summary>
        /// Same progress loop as DeleteUniDictRows, clearing the history of each listed row in the
        /// model.
        /// </summary>
        private void ClearHistoryRows(IBackgroundHandler bgHandler, UniDictOperationEventArgs args)
        {
            var rowLinks = (List<int>)((Dictionary<string, object>)args.EventArgs)["LINK_DICTION_ROW"];
            for (int i = 0; i < rowLinks.Count; i++)
            {
                ModelUtils.ShowBgState(bgHandler, 0, String.Format("Обработано {0}% строк...", i * 100 / rowLinks.Count));
                SimpleModel.ClearHistory(rowLinks[i]);
            }
        }

        /// <summary>
        /// Copies the rows hierarchy of one history version under a new temporary link. The date
        /// comes from the first history row matching the source link; with no match, nothing is
        /// copied. The view then loads the copy with the clone flag set to true.
        /// </summary>
        private void View_CloneDictionRowHierarchy(IUniDictItemView sender, CloneDictionHierarchyEventArgs args)
        {
            int newHistoryLink = SvodConstants.GetFakeLink();
            var rows = SimpleModel.TabDictionRowHierarchyHistory.Select(String.Format("[{0}] = {1}",
                                                                                              SvodConstants.
                                                                                                  LINK_HISTORY,
                                                                                              args.HistoryLink));
            if(rows.Length == 0)
                return;

            DateTime date = (DateTime)rows[0][SvodConstants.DATE];
            
            BeginBackgroundCommand("Копирование иерархии строк...",
                    BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(
                    (IBackgroundHandler bgHandler, out object result, object[] parameters) => {
                        SimpleModel.CloneRowsHierarchy(bgHandler, args.HistoryLink, newHistoryLink);
                        result = null;
                        return true;
                    }), new object[0]).OnCompleted((s3, e3) => View.AfterLoadUniDictRowsHierarchy(newHistoryLink, date, true)).OnFailed((sender2, e2) => Tasks.SaveAndShowSvodError(e2.Message, e2)));
        }

        /// <summary>
        /// Starts validation with default settings. ValidateExistCodes may run it again with
        /// AddNewVersionIfCodeExists enabled.
        /// </summary>
        private void View_ValidateDictionary(IUniDictItemView sender, EventArgs args)
        {
            var settings = new UniDictItemModel.UniDictItemValidateSettings();
            ValidateDictionary(settings);
        }

        /// <summary>
        /// Returns true unless the result reports duplicate rows without history. In that case the
        /// protocol is shown, and a desktop user can confirm or cancel the save. The web client
        /// gets the protocol and always proceeds.
        /// </summary>
        private bool ValidateDoubleCodes(UniDictItemValidateResult validateResult)
        {
            if (validateResult.ErrorCode != UniDictItemValidateErrorCode.ExistDoubleRowsWithoutHistory)
                return true;
            View.ShowHtmlProtocol(validateResult.Message.ToString());
            if (SvodApplication.IsWebClient)
                return true;
            if (ChooseBox.Show(String.Format("{0}{1}Продолжить сохранение?", validateResult.ErrorCode.GetEnumDescription(), Environment.NewLine),
                                          "Внимание",
                                          ChooseBoxButtons.YesNo,
                                          ChooseIcons.Question) != ChooseBoxDialogResult.Yes)
            {
                ChooseBox.Show("Сохранение отменено", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// When rows exist without history and a desktop user agrees, validation runs again as a
        /// new background command that adds new versions. That run reports to the view itself, and
        /// true is returned. Declining, or any web client, builds an ExistRows error result, shows
        /// its message and returns false.
        /// </summary>
        private bool ValidateExistCodes(UniDictItemValidateResult validateResult, UniDictItemModel.UniDictItemValidateSettings settings)
        {
            if (validateResult.ErrorCode != UniDictItemValidateErrorCode.ExistRowsWithoutHistory)
                return true;

            if (!SvodApplication.IsWebClient && ChooseBox.Show(validateResult.Message.ToString(),
                                      "Внимание",
                                      ChooseBoxButtons.YesNo,
                                      ChooseIcons.Question) == ChooseBoxDialogResult.Yes)
            {
                settings.AddNewVersionIfCodeExists = true;
                ValidateDictionary(settings); ;
            }
            else
            {
                validateResult = new UniDictItemValidateResult(ValidateResult.Error, UniDictItemValidateErrorCode.ExistRows, string.Empty);
                ChooseBox.Show(validateResult.GetMessageForChooseBox(), "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information);
                return false;
            }

            return true;
        }

        /// <summary>
        /// validateResult is assigned on the background thread and read only in the completion,
        /// after the command has finished.
        /// </summary>
        private void ValidateDictionary(UniDictItemModel.UniDictItemValidateSettings settings)
        {
            UniDictItemValidateResult validateResult = null;
            BeginBackgroundCommand("Проверка справочника...",
                BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(
                (IBackgroundHandler bgHandler, out object result, object[] parameters) => {
                    validateResult = SimpleModel.ValidateDictionary(bgHandler, settings);
                    result = null;
                    return true;
                }), new object[0]).OnCompleted((s2, e2) => {
					// A valid result declined in the duplicate check is reported to the view as an
					// error. Invalid results and valid results without existing rows go straight
					// to the view. Only valid results reporting existing rows reach the
					// existing-codes check.
					if (validateResult.IsValid && !ValidateDoubleCodes(validateResult))
					{
						View.AfterValidateDictionary(new UniDictItemValidateResult(ValidateResult.Error, validateResult.ErrorCode, string.Empty));
						return;
					}
					if (!validateResult.IsValid
					 || validateResult.ErrorCode != UniDictItemValidateErrorCode.ExistRowsWithoutHistory)
					{
						View.AfterValidateDictionary(validateResult);
						return;
					}

					// When the existing-codes step returns false, a second message box is shown
					// for the original result after the one shown inside that step, and
					// AfterValidateDictionary is not called on this path.
					if (!ValidateExistCodes(validateResult, settings))
						ChooseBox.Show(validateResult.GetMessageForChooseBox(), "Внимание", ChooseBoxButtons.OK,
									   ChooseIcons.Information);
				}).OnFailed((s3, e3) => Tasks.SaveAndShowSvodError(e3.Message, e3)));
        }

        /// <summary>
        /// Pending edits are discarded and edit state cleared before the server rebuild. A full
        /// reload follows on success, so local tables are replaced with the rebuilt data.
        /// </summary>
        private void View_RebuildHierarchy(IUniDictItemView sender, EventArgs args)
        {
            SimpleModel.RejectChanges();
            View.SetEditState(false);
            BeginBackgroundCommand("Перестройка иерархии строк справочника...",
                BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(
                (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;
                    SimpleModel.RebuildRowsHierarchy(bgHandler);
                    return true;
                }), new object[0]).OnCompleted((s2, e2) =>
                {
                    BeginReload();
                }).OnFailed((s3, e3) => Tasks.SaveAndShowSvodError(e3.Message, e3)));
        }

        /// <summary>
        /// Shows the model's read protocol in the view when one exists. It is called after open and
        /// reload, whether or not the hierarchy update succeeded.
        /// </summary>
        private void TryShowProtocol()
        {
            var protocol = SimpleModel.GetReadProtocol();
            if (protocol != null)
                View.ShowHtmlProtocol(protocol.ToString());
        }

        /// <summary>
        /// Clears the cached selection data for this dictionary. Only failures are reported;
        /// success gives no view callback.
        /// </summary>
        private void View_ClearServerCache(IUniDictItemView sender, EventArgs args)
        {
            BeginBackgroundCommand("Очистка кэша...", 
                    BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(
                    (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                    {
                        result = null;
                        UniDictItemSelectModel.ClearUniDictCache(DataSource, bgHandler, SimpleModel.Identifier.Link);
                        return true;
                    }), new object[0]).OnFailed((s3, e3) => Tasks.SaveAndShowSvodError(e3.Message, e3)));
        }

        /// <summary>
        /// Visibility and UniDictDate are read on the calling thread before the command starts. The
        /// budget tree is loaded only when it is visible and a date is set, and the view is
        /// notified only on success.
        /// </summary>
        private void View_PrepareUniDict(IUniDictItemView sender, EventArgs args)
        {
            var isBudgetTreeVisible = View.IsBudgetTreeVisible;
            var date = SimpleModel.UniDictDate;
            BeginBackgroundCommand("Подготовка справочника...",
                    BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand(
                    (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                    {
                        if (isBudgetTreeVisible && date != null)
                            SimpleModel.LoadBudgetTree(bgHandler, date.Value);
                        result = null;
                        return true;
                    }), new object[0])
                    .OnCompleted((s2, e2) =>
                    {
                        if (e2 != CompleteState.Success)
                            return;
                        View.AfterPrepareUniDict();
                    }).OnFailed((s3, e3) => Tasks.SaveAndShowSvodError(e3.Message, e3)));
        }

        /// <summary>
        /// Opens the sync options dialog for this dictionary. Non-null args mean run on close, and
        /// null args mean show the settings. The two flags are therefore always opposite.
        /// </summary>
        private void View_SyncUniDict(IUniDictItemView sender, EventArgs args)
        {
            var identifier = new SyncOptionsIdentifier {ObjectLink = SimpleModel.Identifier.Link, ObjectType = SyncObjectType.IXTEREN, ExecuteOnClose = (args != null), ShowSettings = (args == null)};
            this.ResolveSimplePresenter<SyncOptionsPresenter>(identifier, new FrameContext(FrameType.Dialog)).BeginOpen();
        }

        /// <summary>
        /// Opens the server sync dialog for this dictionary, passing only the object link in the
        /// identifier.
        /// </summary>
        private void View_SyncUniDictServer(IUniDictItemView sender, EventArgs args)
        {
            var identifier = new SyncOptionsIdentifier {ObjectLink = SimpleModel.Identifier.Link};
            this.ResolveSimplePresenter<UniDictSyncServerPresenter>(identifier, new FrameContext(FrameType.Dialog)).BeginOpen();
        }



        #endregion

    }
}
