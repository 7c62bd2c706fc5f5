/*
 * Drives the editing form for one universal dictionary. It listens to view events and runs each
 * data operation as a background command against SimpleModel, then calls the matching After...
 * method on the view or shows and logs the error. Most handlers read view state on the calling
 * thread first, do model or server work inside the background delegate, and update the view in the
 * completion callbacks. Save-button handlers are attached to the model's tables on open and
 * reload, and detached on reload, close and Excel import; DictionAccess joins that set only once
 * rights are loaded. After a save, the presenter either reloads the dictionary tree presenter or,
 * for certain server error codes, asks the user and may repeat the save with ForceDelete set.
 * Selections made in child presenters come back through OnValuesSelected, under several of the
 * relation IDs that GetSelectablePresenterKey uses to open those presenters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.Data.DataRelations;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Events.EventArgs;
using Allabex.Core.DomainControllers.Abstract.Events.OptionalEventArgs;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers.Models;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.DataQueryObjects;
using Allabex.Core.DomainObjects.DataQueryObjects.SqlQuery;
using Allabex.Core.Interceptors;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Utils.DataManipulation;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Multithreading;
using Allabex.Core.Views.ViewStates;

using Allabex.Svod.DomainControllers;
using Allabex.Svod.DomainControllers.Validators;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
using Allabex.Svod.DomainObjects.SaveResults;
using Allabex.Svod.DomainPresenters.Presenters.Access;
using Allabex.Svod.DomainPresenters.Presenters.ImportData;
using Allabex.Svod.DomainPresenters.Presenters.Schedule;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.DistributionVersion;
using Allabex.Svod.Utils.EvalHelper;
using Allabex.Svod.Utils.Html;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Utils.Validation;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.ViewStates;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary
{
    /// <summary>
    /// Presenter bound by the attributes to UniDictItemModel2 and IUniDictItemView2; the base class
    /// exposes them as SimpleModel and View.
    /// </summary>
    [KnownModelType(typeof(UniDictItemModel2))]
    [KnownViewType(typeof(IUniDictItemView2))]
    public class UniDictItemPresenter2 : BaseSvodSimplePresenter<IUniDictItemView2, UniDictItemModel2>
    {
        #region Subscribe/Unsubscribe events

        /// <summary>
        /// The base subscription runs first and the base unsubscription runs last, so the derived
        /// handlers sit inside the base ones for the presenter's whole lifetime.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            // Every event wired here is unwired in UnsubscribeFromViewEvents; a handler added here
            // without a matching removal there would stay attached to the view after the presenter
            // detaches.
            View.LoadUniDictRowsHierarchyList += View_LoadUniDictRowsHierarchyList;
            View.LoadUniDictRowsHierarchy += View_LoadUniDictRowsHierarchy;
            View.LoadUniDictRights += uniDictView_LoadUniDictRights;
            View.LoadExcelData += uniDictView_LoadExcelData;
            View.LoadUniDictPoint += uniDictView_LoadUniDictPoint;
            View.OpenUniDict += uniDictView_OpenUniDict;
            View.ChangeDictionCodeItem += UniDictViewChangeDictionCodeItem;
            View.SyncUniDict += View_SyncUniDict;
            View.GroupOperation += View_GroupOperation;
            View.CloneDictionRowHierarchy += View_CloneDictionRowHierarchy;
            View.Export += View_Export;
            View.ValidateDictionary += View_ValidateDictionary;
            View.RebuildHierarchy += View_RebuildHierarchy;
            View.ClearServerCache += View_ClearServerCache;
            View.PrepareUniDict += View_PrepareUniDict;
        }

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
            View.GroupOperation -= View_GroupOperation;
            View.CloneDictionRowHierarchy -= View_CloneDictionRowHierarchy;
            View.ValidateDictionary -= View_ValidateDictionary;
            View.RebuildHierarchy -= View_RebuildHierarchy;
            View.ClearServerCache -= View_ClearServerCache;
            View.PrepareUniDict -= View_PrepareUniDict;

            // Base unsubscription comes after the derived removals, the reverse of
            // SubscribeToViewEvents.
            base.UnsubscribeFromViewEvents();
        }
        #endregion

        #region IPresenterLink Members

        /// <summary>
        /// Maps the relation ID of a view selection request to the presenter type and identifier to
        /// open. Unrecognised IDs fall through to a plain UniDictTreePresenter key with no relation
        /// or identifier.
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewEventArgs)
        {
            switch (selectingViewEventArgs.RelationID)
            {
                case "UNIDICT_COLUMN_AUTOVALUE":
                    // Reads the dictionary link from the first TabDiction row, so that table must
                    // already hold a row when this relation is requested.
                    int dictionLink = (int)SimpleModel.TabDiction.Rows[0]["LINK_DICTION"];
                    // This is an unboxing cast: Current must hold a boxed byte exactly, and a
                    // boxed int would throw InvalidCastException.
                    byte order = (byte)selectingViewEventArgs.Current;
                    return new SelectablePresenterKey(typeof(UniDictColumnAutoValuePresenter), "UNIDICT_COLUMN_AUTOVALUE", 
                        new UniDictColumnAutoValueIdentifier() { DictionColOrder = order, UniDictItemLink = dictionLink}, null);

                case "UNIDICT_ITEM":
                    // Current must be a SerializableDictionary containing LINK_DICTION. The new
                    // identifier pairs it with the model's UniDictDate so the selector works on
                    // the same date as this form.
                    SerializableDictionary<string, object> data = (SerializableDictionary<string, object>)selectingViewEventArgs.Current;
                    return new SelectablePresenterKey(typeof(UniDictItemSelectPresenter), selectingViewEventArgs.RelationID,
                        new UniDictIdentifier() { DictionLink = Convert.ToInt32(data["LINK_DICTION"]), Date = SimpleModel.UniDictDate }, null);

                case "UNIDICT_ROWS_SAVED_FORM_USAGE":
                    // Current must be a List<int> of row links; the base dictionary presenter
                    // receives them as ObjectLinks.
                    var curLinks = (List<int>) selectingViewEventArgs.Current;
                    return new SelectablePresenterKey(typeof (BaseDictionaryPresenter2), "UNIDICT_ROWS_SAVED_FORM_USAGE",
                            new BaseDictionaryIdentifier2
                                {
                                    ObjectLinks = curLinks
                                }, null);

                // UNIDICT_TREE takes this path, and its result returns to OnValuesSelected under
                // that relation ID.
                default:
                    return new SelectablePresenterKey(typeof(UniDictTreePresenter));
            }
        }

        #endregion

        #region Opened/Closed

        /// <summary>
        /// After the base open, attaches save handlers and shows the read protocol. When the view
        /// state places this dictionary inside a hierarchy (SelfLink and Order both set), the
        /// hierarchy table is updated in the background first.
        /// </summary>
        public override void OnOpened(IViewState viewState)
        {
            base.OnOpened(viewState);

            // Handlers must be attached before any background work changes the tables, so those
            // changes reach the save button.
            AddHandlers();

            var dictionViewState = viewState as UniDictItemViewState;
            // The as-cast yields null for other view-state types, which then skip straight to
            // TryShowProtocol.
            if (dictionViewState != null && dictionViewState.SelfLink != null)
            {
                //Если словарь "расположен" в иерархии, то
                if (dictionViewState.Order != null)
                {
                    // The background path shows the protocol from both its completed and failed
                    // callbacks, then returns early, so the protocol is shown once on either
                    // outcome.
                    BeginBackgroundCommand("Обновление иерархии строк справочника...",
                        new BackgroundHandlerInViewContextBuilder((BackgroundCommand)((IBackgroundHandler bgHandler, out object result, object[] args) =>
                            {
                                result = null;
                                // Loads the full dictionary hierarchy from the data source and
                                // passes it in so ModifyTabDictionHierarchy can place this
                                // dictionary under SelfLink at Order. Convert.ToInt16 throws
                                // OverflowException for an Order above 32767.
                                var tabDictionaryHierarchy = UniDictItemModel2.GetAllDictionaryHierarchy(DataSource);
                                SimpleModel.ModifyTabDictionHierarchy(dictionViewState.SelfLink.Value, SimpleModel.Identifier.Link, 
                                    Convert.ToInt16(dictionViewState.Order.Value), LoadDataModel.UseServerLogic, tabDictionaryHierarchy);
                                return true;
                            }))
                        .OnCompleted((s2, e2) =>
                            {
                                TryShowProtocol();
                            })
                        .OnFailed((s3, e3) =>
                            {
                                ErrorHelper.ShowAndLogError(e3.Message, e3);
                                TryShowProtocol();
                            })
                        );
                    return;
                }
            }
            // Reached when there is no hierarchy placement to apply.
            TryShowProtocol();
        }

        /// <summary>
        /// Handlers come off before the base reload and go back on in OnReloaded, so they are
        /// detached while the reload is in progress.
        /// </summary>
        public override bool OnReloading()
        {
            RemoveHandlers();
            return base.OnReloading();
        }

        /// <summary>
        /// Handlers are re-attached after the base has finished reloading, and the read protocol of
        /// the reloaded data is shown.
        /// </summary>
        public override void OnReloaded(object sender, ReloadCompleteEventArgs args)
        {
            base.OnReloaded(sender, args);
            AddHandlers();
            TryShowProtocol();
        }

        /// <summary>
        /// Detaches handlers before ClearResources releases the model data, then lets the base
        /// finish closing.
        /// </summary>
        public override void OnClosed()
        {
            RemoveHandlers();
            SimpleModel.ClearResources();
            base.OnClosed();
        }

        /// <summary>
        /// Attaches a save-button handler to each of the ten model tables. DictionAccess is not
        /// among them; uniDictView_LoadUniDictRights adds it once rights are loaded.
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
        /// Removes the same ten handlers as AddHandlers plus the DictionAccess one, so the rights
        /// handler is also detached on reload, close and Excel import.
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
            // Covers the handler added after rights loading; it runs even if rights were never
            // loaded.
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.DictionAccess);
        }
        #endregion

        #region OnSaved

        /// <summary>
        /// Handles the outcome of a save. A clean result reloads the dictionary tree; a result
        /// carrying delete or duplicate error rows may ask the user and then repeat the save with
        /// ForceDelete set.
        /// </summary>
        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            // The flag is cleared before anything else, so it covers only the save just completed
            // and a later save starts without it unless set again below.
            SimpleModel.ForceDelete = false;
            base.OnSaved(sender, args);

            if (args.CompleteState == CompleteState.Success)
            {
                var saveResult = (SvodSaveResult)args.SaveResult;
                // ErrorID 0 is the success case; any other value goes to the error-row inspection
                // below.
                if (saveResult.ErrorID == 0)
                {
                    //Для того чтобы перерисовалась строка в дереве справочников
                    UniDictTreePresenter treePresenter = this.ResolveSimplePresenter<UniDictTreePresenter>();
                    // The tree is reloaded only if its model already holds an outcome; an unloaded
                    // tree is left alone.
                    if (treePresenter.SimpleModel != null && treePresenter.SimpleModel.Outcome != null)
                    {
                        var overrideProps = new ViewContext.OverrideProperties
                        {
                            ViewShowMode = ViewShowMode.Default
                        };
                        treePresenter.BeginReload(overrideProps, null, null, null);
                    }
                }
                else
                {
                    //Если операция завершилась с ошибкой необходимо проверить,
                    //содержит ли результат этой операции ошибку на удаление данных
                    if (saveResult.ReportOutputTable != null)
                    {
                        // Collects report rows whose ERROR is one of the listed codes. -1003
                        // drives the "data already in dictionaries" prompt; every other listed
                        // code drives the "delete data used in reports" prompt.
                        DataRow[] dataRowError = saveResult.ReportOutputTable.Select(
                            "[ERROR] = -104 OR [ERROR] = -101 OR [ERROR] = -105 OR [ERROR] = -106 OR [ERROR] = -107 OR [ERROR] = -108 OR [ERROR] = -1003");
                        
                        //Признак можно ли форсично удалить данные
                        var showQuestionWindow = false;
                        var forceDelete = false;

                        // Only administrators see the delete prompt. For other users this block is
                        // skipped, forceDelete stays false, and delete-type errors lead to no
                        // retry.
                        if (dataRowError.Length > 0 && SvodApplication.CurrentUser.IsAdministrator)
                        {
                            // True when at least one matched row has a code other than -1003, that
                            // is a delete-type error.
                            bool delete = dataRowError.Any(r => (int)r["ERROR"] != -1003);

                            if (delete)
                            {
                                if (ChooseBox.Show("Вы собираетесь удалить данные, использующиеся в отчетах. Продолжить?",
                                                    "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Error) == ChooseBoxDialogResult.Yes)
                                {
                                    forceDelete = true;
                                }
                                else
                                {
                                    // Declining sets showQuestionWindow, which suppresses the
                                    // -1003 prompt below and blocks the forced retry.
                                    showQuestionWindow = true;
                                }
                            }
                        }

                        // Runs for any user once rows matched and the delete prompt was not
                        // declined. Example: an administrator says Yes to delete, then No here;
                        // showQuestionWindow becomes true and no retry happens.
                        if (!showQuestionWindow && dataRowError.Length > 0)
                        {
                            bool change = dataRowError.Any(r => (int)r["ERROR"] == -1003);
                            if (change)
                            {
                                if (ChooseBox.Show("Вы собираетесь добавить данные, которые уже есть в справочниках. Продолжить?",
                                                    "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Error) == ChooseBoxDialogResult.Yes)
                                {
                                    forceDelete = true;
                                }
                                else
                                {
                                    showQuestionWindow = true;
                                }
                            }
                        }

                        // Retries only when some prompt was accepted and none was declined. The
                        // retry goes through OnSaved again, and the flag is cleared at its start.
                        if (forceDelete && !showQuestionWindow)
                        {
                            SimpleModel.ForceDelete = true;
                            BeginSave();
                        }
                        else
                        {
                            SimpleModel.ForceDelete = false;
                        }
                    }
                }
            }
        }
        #endregion

        #region OnBuildFailed

        /// <summary>
        /// Handles a failed build of the presenter's data. An IndexOutOfRangeException is reported
        /// as a dictionary that could not be fetched and may have been deleted, and the form is
        /// closed; any other error is only shown and logged.
        /// </summary>
        protected override void OnBuildFailed(object sender, Exception error)
        {
            var ex = error as IndexOutOfRangeException;
            if (ex != null)
            {
                ErrorHelper.ShowAndLogError("Ошибка получения справочника. Возможно справочник был удален", error);
                var bgHandler = sender as BackgroundHandlerInViewContext;
                // The view context is closed only when the sender is a background handler with a
                // context and the model exists; otherwise only the message is shown.
                if (bgHandler != null && SimpleModel != null && bgHandler.ViewContext != null)
                    bgHandler.ViewContext.Close();
            }
            else
            {
                ErrorHelper.ShowAndLogError(error.Message, error);
            }
        }
        #endregion

        #region OnValuesSelected

        /// <summary>
        /// Receives values chosen in a child presenter. Relations whose work is synchronous set
        /// needSelect, so the view's Selected runs at the end. UNIDICT_ITEM calls Selected itself
        /// from its completion callback, because it must wait for the background update.
        /// </summary>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            bool needSelect = false;
            switch (modifyingContext.RelationID)
            {
                // Adds the dictionary picked in the tree as a new component of this dictionary's
                // composite code.
                case "UNIDICT_TREE":
                    {
                        BeginBackgroundCommand("Обновление кода...",
                            new BackgroundHandlerInViewContextBuilder((BackgroundCommand)((IBackgroundHandler bgHandler, out object result, object[] args) =>
                                {
                                    result = null;
                                    // Uses only the first selected value; an empty list throws
                                    // here inside the background command.
                                    SerializableDictionary<string> selectedDiction = selectedValues[0];
                                    int selectedDictionLink = Convert.ToInt32(selectedDiction["LINK_DICTION"]);
                                    // Loads the chosen dictionary into SimpleModel.Dictionaries
                                    // before the code row that refers to it is created.
                                    UniDictModel.LoadDictionary(DataSource, SimpleModel.Dictionaries, selectedDictionLink, null, null, null, null);
                                    // The new code row gets a fake link and an order equal to the
                                    // current TabDictionCode row count. Example: with 2 rows
                                    // present the new one gets order 2. Convert.ToByte throws
                                    // OverflowException once the count exceeds 255.
                                    DataRow codeRow = SimpleModel.ModifyTabDictionCode(SvodConstants.GetFakeLink(), ((UniDictItemIdentifier)OutcomeIdentifier).Link,
                                                selectedDictionLink, Convert.ToByte(SimpleModel.TabDictionCode.Rows.Count), false, false);
                                    // PARENT and CHILD are display strings built as "[CODE]
                                    // NAME_SHORT", from this dictionary's first TabDiction row and
                                    // from the selected dictionary.
                                    DataSetUtils.ModifyCell(codeRow, "PARENT", string.Format("[{0}] {1}", SimpleModel.TabDiction.Rows[0]["CODE"], SimpleModel.TabDiction.Rows[0]["NAME_SHORT"]));
                                    DataSetUtils.ModifyCell(codeRow, "CHILD", string.Format("[{0}] {1}", selectedDiction["CODE"], selectedDiction["NAME_SHORT"]));
                                    // Ends the edit so the cell changes are committed to the row
                                    // before the view is told to refresh.
                                    codeRow.EndEdit();
                                    return true;
                                }))
                            .OnCompleted((s2, e2) =>
                                {
                                    View.AfterCompositeCodeChange();
                                })
                            .OnFailed((s3, e3) =>
                                {
                                    ErrorHelper.ShowAndLogError(e3.Message, e3);
                                }));
                    }
                    break;

                case "UNIDICT_COLUMN_AUTOVALUE":
                    // An empty selection does nothing. The AutoValue key and the AutoValue2 key
                    // act independently, and both may be present.
                    if (selectedValues.Count > 0)
                    {
                        SerializableDictionary<string> data = selectedValues[0];
                        if (data.ContainsKey("AutoValue"))
                        {
                            needSelect = true;
                        }

                        // Without AutoValue2 there is nothing to apply, but an AutoValue key still
                        // triggers the final Selected call.
                        if (!data.ContainsKey("AutoValue2"))
                            break;

                        // The as-cast yields null if AutoValue2 is not a DataTable;
                        // ApplyAutoValueChanges receives that value as it is.
                        var saveModel = data["AutoValue2"] as DataTable;
                        SimpleModel.ApplyAutoValueChanges(saveModel);
                        // Applied changes are not yet saved, so the view is put into edit state.
                        View.SetEditState(true);
                    }
                    break;

                case "UNIDICT_ITEM":
                    {
                        // The link values are read from the modifying context on the calling
                        // thread, before the background command starts; each must convert to an
                        // int or this throws.
                        SerializableDictionary<string, object> modifyingData = (SerializableDictionary<string, object>)modifyingContext.Current;
                        int dictionCodeLink = Convert.ToInt32(modifyingData["LINK_DICTION_CODE"]);
                        int dictionLink = Convert.ToInt32(modifyingData["LINK_DICTION"]);
                        int dictionRowLink = Convert.ToInt32(modifyingData["LINK_DICTION_ROW"]);
                        SerializableDictionary<string> selectedValue = selectedValues[0];

                        BeginBackgroundCommand("Обновление строки справочника...",
                            new BackgroundHandlerInViewContextBuilder((BackgroundCommand)((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                                {
                                    result = null;
                                    var tabDictionaryHierarchy = UniDictItemModel2.GetAllDictionaryHierarchy(DataSource);
                                    // Replaces one component of a composite code row with the
                                    // selected row's link and CODE, using the full dictionary
                                    // hierarchy loaded from the data source.
                                    SimpleModel.ModifyCompositeCodeItem(tabDictionaryHierarchy, dictionCodeLink, dictionLink, dictionRowLink,
                                                Convert.ToInt32(selectedValue["LINK_DICTION_ROW"]), selectedValue["CODE"].ToString());

                                    return true;
                                }))
                            .OnCompleted((sender2, e2) =>
                                {
                                    ((ISelectedView)View).Selected(sender, selectedValues, modifyingContext, SimpleModel);
                                })
                            .OnFailed((s3, e3) =>
                                {
                                    ErrorHelper.ShowAndLogError(e3.Message, e3);
                                }));
                    }
                    break;

                case "CHANGE_DICTION_CODE_ITEM":
                    // Nothing to do locally; the selection is only forwarded to the view.
                    needSelect = true;
                    break;
            }

            if (needSelect)
            {
                ((ISelectedView)View).Selected(sender, selectedValues, modifyingContext, SimpleModel);
            }
        }
        #endregion

        #region View_LoadUniDictRowsHierarchyList

        /// <summary>
        /// Loads the list of row hierarchies and notifies the view. HaveChanges is read before
        /// loading, so a load on a clean form clears the edit state it triggers, while a form that
        /// already had changes keeps its edit state.
        /// </summary>
        private void View_LoadUniDictRowsHierarchyList(IUniDictItemView2 sender, ViewEventArgs args)
        {
            bool isEditState = sender.HaveChanges;

            // When already running on a background thread, the load runs directly with a null
            // handler instead of queuing another background command.
            if (IsInThread)
            {
                SimpleModel.LoadUniDictRowsHierarchyList(null);
                if (!isEditState) View.SetEditState(false);

                sender.AfterLoadUniDictRowsHierarchyList();
            }
            else
            {
                BeginBackgroundCommand("Загрузка набора иерархий строк справочника",
                     new BackgroundHandlerInViewContextBuilder((BackgroundCommand)((IBackgroundHandler bgHandler, out object result, object[] arguments) =>
                         {
                             result = null;
                             SimpleModel.LoadUniDictRowsHierarchyList(bgHandler);
                             return true;
                         }))
                         .OnCompleted((sender2, e2) =>
                            {
                                if (!isEditState) View.SetEditState(false);

                                sender.AfterLoadUniDictRowsHierarchyList();
                            })
                         .OnFailed((s3, e3) =>
                            {
                                ErrorHelper.ShowAndLogError(e3.Message, e3);
                            }));
            }
        }
        #endregion

        #region View_LoadUniDictRowsHierarchy

        /// <summary>
        /// Loads the row hierarchy for the history link and date given in the event. HaveChanges is
        /// read first, and a clean form is reset to non-edit after the load, as in
        /// View_LoadUniDictRowsHierarchyList.
        /// </summary>
        private void View_LoadUniDictRowsHierarchy(IUniDictItemView2 sender, LoadUniDictHierarchyEventArgs args)
        {
            DateTime date = args.Date;
            int historyLink = args.HistoryLink;

            bool isEditState = sender.HaveChanges;

            if (IsInThread)
            {
                // Synchronous path for calls made on a background thread; a null handler means no
                // progress reporting.
                SimpleModel.LoadRowsHierarchy(null, historyLink, date);
                if (!isEditState) View.SetEditState(false);

                // The final false passes the same value as the background path below; the
                // hierarchy clone passes true instead.
                sender.AfterLoadUniDictRowsHierarchy(historyLink, date, false);
            }
            else
            {
                BeginBackgroundCommand(String.Format("Загрузка иерархии строк на дату {0}", args.Date.ToShortDateString()),
                     new BackgroundHandlerInViewContextBuilder((BackgroundCommand)((IBackgroundHandler bgHandler, out object result, object[] arguments) =>
                         {
                             result = null;
                             SimpleModel.LoadRowsHierarchy(bgHandler, historyLink, date);
                             return true;
                         }))
                         .OnCompleted((s2, e2) =>
                             {
                                 if (!isEditState) View.SetEditState(false);

                                 sender.AfterLoadUniDictRowsHierarchy(historyLink, date, false);
                             })
                         .OnFailed((s3, e3) =>
                             {
                                 ErrorHelper.ShowAndLogError(e3.Message, e3);
                             }));
            }
        }
        #endregion

        #region uniDictView_LoadUniDictRights

        /// <summary>
        /// Loads dictionary rights and read-only rights the first time they are requested; while
        /// DictionAccess is non-null, later requests do nothing.
        /// </summary>
        private void uniDictView_LoadUniDictRights(IUniDictItemView2 sender, ViewEventArgs args)
        {
            if (SimpleModel.DictionAccess == null)
            {
                BeginBackgroundCommand("Загрузка прав на справочник...",
                    new BackgroundHandlerInViewContextBuilder((BackgroundCommand)((IBackgroundHandler bgHandler, out object result, object[] args2) =>
                    {
                        result = null;
                        // Both rights loads run in one background command, in this order.
                        SimpleModel.LoadDictionaryRights(bgHandler);
                        SimpleModel.LoadUniDictReadOnlyRights(bgHandler);
                        return true;
                    }))
                    .OnCompleted((sender2, e2) =>
                    {
                        sender.AfterLoadUniDictRights();

                        // DictionAccess is created by the load, so its save handler can only be
                        // attached now; RemoveHandlers detaches it later.
                        BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.DictionAccess);
                    }));
            }
        }
        #endregion

        #region uniDictView_LoadExcelData

        /// <summary>
        /// Inserts rows from an Excel table in the background. Save handlers stay detached for the
        /// whole insert and are re-attached on both completion and failure.
        /// </summary>
        private void uniDictView_LoadExcelData(IUniDictItemView2 sender, LoadUniDictExcelDataEventArgs args)
        {
            DataTable excelData = args.ExcelData;

            RemoveHandlers();

            // Assigned inside the background delegate and read in OnCompleted through the closure.
            UniDictItemModel2.LoadDataFromExcelResult excelResult = null;

            BeginBackgroundCommand("Вставка строк...",
                new BackgroundHandlerInViewContextBuilder((BackgroundCommand)((IBackgroundHandler bgHandler, out object result, object[] args2) =>
                    {
                        excelResult = SimpleModel.LoadDataFromExcel(excelData, args.Options, bgHandler);

                        result = null;
                        return true;
                    }))

                .OnCompleted((sender2, e2) =>
                    {
                        AddHandlers();
                        // The protocol is shown only when the load returned a protocol and the
                        // import options ask for it.
                        if (excelResult != null && excelResult.Protocol != null && args.Options.ShowProtocol)
                            View.ShowProtocol(excelResult.Protocol.ToString());

                        sender.AfterLoadExcelData();
                    })
                .OnFailed((sender3, e3) =>
                    {
                        AddHandlers();
                        ErrorHelper.ShowAndLogError(e3.Message, e3);
                        // The view is notified on failure too, so it can leave its import state
                        // either way.
                        sender.AfterLoadExcelData();
                    })
                .OnProgress(OnProgress));
        }
        #endregion

        #region uniDictView_LoadUniDictPoint

        /// <summary>
        /// Loads data for one budget and organization pair unless that pair is already loaded or
        /// both links are 0.
        /// </summary>
        private void uniDictView_LoadUniDictPoint(IUniDictItemView2 sender, LoadUniDictPointEventArgs args)
        {
            int budgetLink = args.BudgetLink;
            int organizationLink = args.OrganizationLink;

            //Если этот бюджет-учреждение был уже загружен, то снова не грузим
            if (SimpleModel.DictionaryPoints.Contains(new KeyValuePair<int, int>(budgetLink, organizationLink)))
                return;

            //Если этот бюджет-учреждение = (0 , 0), то не грузим
            if (budgetLink == 0 && organizationLink == 0)
                return;

            // Read before loading so a clean form can be returned to non-edit once the load has
            // filled the tables.
            bool inValue = this.View.HaveChanges;

            BeginBackgroundCommand("Загрузка данных...",
                new BackgroundHandlerInViewContextBuilder((BackgroundCommand)((IBackgroundHandler bgHandler, out object result, object[] arguments) =>
                    {
                        result = null;
                        SimpleModel.LoadUniDictPoint(bgHandler, budgetLink, organizationLink);
                        return true;
                    }))

                .OnCompleted((s2, e2) => 
                {
                    sender.AfterLoadUniDictPoint();

                    if (!inValue) View.SetEditState(false);
                })
                .OnFailed((s3, e3) =>
                {
                    ErrorHelper.ShowAndLogError(e3.Message, e3);
                }));
        }
        #endregion

        #region uniDictView_OpenUniDict

        /// <summary>
        /// Opens another dictionary described by the event arguments through the static
        /// OpenDictionary.
        /// </summary>
        private void uniDictView_OpenUniDict(IUniDictItemView2 sender, OpenUniDictDictionaryEventArgs args)
        {
            OpenDictionary(DataSource, args.DictionLink, args.SelfLink, args.Order, args.ShortName, args.CopyLink, args.OpenMode);
        }

        /// <summary>
        /// Passes all arguments unchanged to UniDictTreePresenter.OpenDictionary; it needs no
        /// presenter instance, only a data source.
        /// </summary>
        public static void OpenDictionary(DataSource dataSource, int dictionLink, int? selfLink, int? order, string dictionName, int? copyLink, UniDictIdentifierOpenMode mode)
        {
            UniDictTreePresenter.OpenDictionary(dataSource, dictionLink, selfLink, order, dictionName, copyLink, mode);
        }
        #endregion

        #region UniDictViewChangeDictionCodeItem

        /// <summary>
        /// Moves a composite code component from LinkFrom to LinkTo at Order in the background,
        /// reporting progress, and starts a save as soon as it completes.
        /// </summary>
        private void UniDictViewChangeDictionCodeItem(IUniDictItemView2 sender, ChangeDictionCodeItemEventArgs args)
        {
            BeginBackgroundCommand("Перестройка справочника",
                new BackgroundHandlerInViewContextBuilder((BackgroundCommand)((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    // ChangeCompositeCodeItem reports progress through bgHandler, which OnProgress
                    // relays.
                    SimpleModel.ChangeCompositeCodeItem(bgHandler, args.LinkFrom, args.LinkTo, args.Order);
                    result = null;
                    return true;
                }))
                .OnProgress(OnProgress)
                .OnCompleted((s2, e2) =>
                        {
                            //Сохраняем изменения
                            BeginSave();
                        })
                .OnFailed((s3, e3) =>
                {
                    ErrorHelper.ShowAndLogError(e3.Message, e3);
                }));

        }
        #endregion

        /// <summary>
        /// Opens a separate export presenter in its own frame for the checked items and selected
        /// rows; this presenter does no export work itself.
        /// </summary>
        private void View_Export(IUniDictItemView2 sender, UniDictExportEventArgs args)
        {
            var links = args.CheckedItems;
            var selectedRows = args.SelectedRows;

            var presenter = DataSource.ResolvePresenter<UniDictExportPresenter>(new UniDictExportIdentifier()
                                                                                    {
                                                                                        Links = links,
                                                                                        SelectedRows = selectedRows
                                                                                    },
                                                                                 new FrameContext(Core.Views.Abstract.Frame.FrameType.SvodFrame));

            presenter.BeginOpen();
        }

        #region View_GroupOperation

        /// <summary>
        /// Runs one of three group operations chosen by OperationCode. BeforeGroupOperation is
        /// called first, and AfterGroupOperation is called on failure, on user termination, and on
        /// completion of any code other than a merge.
        /// </summary>
        private void View_GroupOperation(IUniDictItemView2 sender, UniDictOperationEventArgs args)
        {
            View.BeforeGroupOperation(args.OperationCode);

            BeginBackgroundCommand("Выполнение операции...",
                new BackgroundHandlerInViewContextBuilder((BackgroundCommand)((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;
                    // An unrecognised code does no work, but completion still reaches the default
                    // branch below and calls AfterGroupOperation.
                    switch (args.OperationCode)
                    {
                        case "ROWS_DELETE":
                            DeleteUniDictRows(bgHandler, args);
                            break;
                        case "CLEAR_HISTORY":
                            ClearHistoryRows(bgHandler, args);
                            break;
                        case "MERGING_ROWSOFREPORT":
                            var links = (List<int>) args.EventArgs["LINKS"];
                            var linkTo = Convert.ToInt32(args.EventArgs["LINKTO"]);
                            // The merge result is stored in result, and OnCompleted reads it back
                            // as bgh.Result.
                            result = SaveDataModel.MergeUnidictRows(DataSource,links,linkTo);
                            break;
                    }

                    return true;
                }))
                .OnCompleted((s2, e2) =>
                {
                    // If the sender is not an IBackgroundHandler, the completion does nothing, and
                    // AfterGroupOperation is not called for that run.
                    var bgh = s2 as IBackgroundHandler;
                    if (bgh != null)
                    {
                        var operationCode = args.OperationCode;
                        switch (operationCode)
                        {
                            case "MERGING_ROWSOFREPORT":
                                var saveResult = bgh.Result as SvodSaveResult;
                                if (saveResult != null && saveResult.ReportOutputTable != null)
                                {
                                    var dict = new Dictionary<string, string>
                                                   {
                                                       {"DESCRIPTION", "Описание"}
                                                   };
                                    // Shows an HTML protocol built from the merge report table,
                                    // with the DESCRIPTION column labelled for display.
                                    View.ShowProtocol(SvodHtmlProtocol.GetHtmlProtocol(saveResult.ReportOutputTable, dict, "Протокол слияния строк в отчете").ToString());
                                }

                                // The merge runs on the data source rather than in local tables,
                                // so the whole presenter is reloaded instead of calling
                                // AfterGroupOperation.
                                this.BeginReload();
                                break;
                            default:

                                // Deletes and history clears change only local tables, so the form
                                // is put into edit state for the user to save.
                                View.AfterGroupOperation(args.OperationCode);
                                View.SetEditState(true);
                                break;
                        }
                    }
                })
                .OnFailed((s3, e3) =>
                {
                    ErrorHelper.ShowAndLogError(e3.Message, e3);
                    View.AfterGroupOperation(args.OperationCode);
                })
                .OnTerminate(delegate(Guid s4)
                {
                    //если пользователь прервал операцию опять включаем кнопки
                    View.AfterGroupOperation(args.OperationCode);
                    // Returning true after re-enabling the view's controls lets the termination
                    // proceed.
                    return true;
                })
                .OnProgress(OnProgress)
                );
        }
        /// <summary>
        /// Логически удаляет строки из Справочника
        /// </summary>
        private void DeleteUniDictRows(IBackgroundHandler bgHandler, UniDictOperationEventArgs args)
        {
            // EventArgs must hold a List<int> under LINK_DICTION_ROW; each link is deleted from
            // TabDictionRow in list order.
            var rows = (List<int>)args.EventArgs["LINK_DICTION_ROW"];

            for (var i = 0; i < rows.Count; i++)
            {
                // The percent is taken before each row, so it never reaches 100. Example: 4 rows
                // report 0, 25, 50 and 75. An empty list skips the loop, so the division never
                // runs with a zero count.
                ModelUtils.ShowBgState(bgHandler, 0, String.Format("Обработано {0}% строк...", i * 100 / rows.Count));
                UniDictModel.DeleteTabDictionRow(SimpleModel.TabDictionRow, rows[i]);
            }
        }

        /// <summary>
        /// Очищаем историю по строке справочника
        /// </summary>
        /// <param name="bgHandler"></param>
        /// <param name="args"></param>
        private void ClearHistoryRows(IBackgroundHandler bgHandler, UniDictOperationEventArgs args)
        {
            // Same list contract and progress calculation as DeleteUniDictRows, but each row's
            // history is cleared instead.
            var rows = (List<int>)args.EventArgs["LINK_DICTION_ROW"];

            for (var i = 0; i < rows.Count; i++)
            {
                ModelUtils.ShowBgState(bgHandler, 0, String.Format("Обработано {0}% строк...", i * 100 / rows.Count));
                SimpleModel.ClearHistory(rows[i]);
            }
        }

        #endregion

        /// <summary>
        /// Copies the row hierarchy of one history entry under a new fake history link, then shows
        /// the copy on the date of the source entry.
        /// </summary>
        private void View_CloneDictionRowHierarchy(IUniDictItemView2 sender, CloneDictionHierarchyEventArgs args)
        {
            // The new link is generated before the background work, so the same value goes to
            // CloneRowsHierarchy and to the view.
            int newHistoryLink = SvodConstants.GetFakeLink();

            var rows = SimpleModel.TabDictionRowHierarchyHistory.Select(String.Format("[{0}] = {1}", "LINK_HISTORY", args.HistoryLink));
            // An unknown history link returns without any message or background work.
            if (rows.Length == 0)
            {
                return;
            }

            // Only the first matching history row supplies the date.
            var date = (DateTime)rows[0]["DATE"];
            BeginBackgroundCommand("Копирование иерархии строк...",
                new BackgroundHandlerInViewContextBuilder((BackgroundCommand)((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    SimpleModel.CloneRowsHierarchy(bgHandler, args.HistoryLink, newHistoryLink);
                    result = null;
                    return true;
                }))
                .OnCompleted((s3, e3) =>
                {
                    // The true flag marks this load as a freshly cloned hierarchy; the ordinary
                    // load handler passes false.
                    View.AfterLoadUniDictRowsHierarchy(newHistoryLink, date, true);
                })
                .OnFailed((sender2, e2) =>
                {
                    ErrorHelper.ShowAndLogError(e2.Message, e2);
                }));
        }

        #region Validate Dictionary
        /// <summary>
        /// Starts validation with default settings; ValidateExistCodes may start it again with
        /// changed settings.
        /// </summary>
        private void View_ValidateDictionary(IUniDictItemView2 sender, ViewEventArgs args)
        {
            var settings = new UniDictItemModel2.UniDictItemValidateSettings();
            ValidateDictionary(settings);
        }

        /// <summary>
        /// Returns false only when the result is a duplicate-code error and the desktop user
        /// declines to continue; any other error code returns true at once.
        /// </summary>
        private bool ValidateDoubleCodes(UniDictItemValidateResult validateResult)
        {
            if (validateResult.ErrorCode != UniDictItemValidateErrorCode.DoubleCode)
                return true;

            // The duplicate list is shown before the question so the user can see it when
            // answering.
            View.ShowProtocol(validateResult.Message.ToString());

            // Web clients skip the question and continue as if the answer were Yes.
            if (SvodApplication.IsWebClient)
                return true;

            if (ChooseBox.Show("{0}{1}Продолжить сохранение?".FormatString(validateResult.ErrorCode.GetEnumDescription(), 
                                                                           Environment.NewLine),
                                    "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Error) != ChooseBoxDialogResult.Yes)
            {
                ChooseBox.Show("Сохранение отменено", "Внимание", ChooseBoxButtons.Close, ChooseIcons.Information);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Handles a "code already exists" result. When the desktop user agrees, sets
        /// AddNewVersionIfCodeExists and starts validation again; otherwise reports cancellation
        /// and returns false.
        /// </summary>
        private bool ValidateExistCodes(UniDictItemValidateResult validateResult, UniDictItemModel2.UniDictItemValidateSettings settings)
        {

            if (validateResult.ErrorCode != UniDictItemValidateErrorCode.CodeExist)
                return true;

            // On web clients the condition is false without showing the box, so they take the
            // cancel branch.
            if (!SvodApplication.IsWebClient && ChooseBox.Show(validateResult.Message.ToString(),
                                    "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Error) == ChooseBoxDialogResult.Yes)
            {
                settings.AddNewVersionIfCodeExists = true;
                // Starts a new background validation and returns true at once; the new run
                // delivers its own result through ValidateDictionary.
                ValidateDictionary(settings);
            }
            else
            {
                // Reassigning the parameter changes only this method's local, so the caller still
                // holds the original result when it shows its own message.
                validateResult = new UniDictItemValidateResult(ValidateResult.Error, UniDictItemValidateErrorCode.UserCancel, string.Empty);
                ChooseBox.Show(validateResult.GetMessageForChooseBox(),
                                    "Внимание", ChooseBoxButtons.Close, ChooseIcons.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the model's validation in the background and interprets the result in OnCompleted,
        /// possibly prompting the user and starting another run through ValidateExistCodes.
        /// </summary>
        private void ValidateDictionary(UniDictItemModel2.UniDictItemValidateSettings settings)
        {
            UniDictItemValidateResult validateResult = null;

            BeginBackgroundCommand("Проверка справочника...",
                new BackgroundHandlerInViewContextBuilder((BackgroundCommand)((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                    {
                        // Assigned inside the background delegate and read in OnCompleted through
                        // the closure.
                        validateResult = SimpleModel.ValidateDictionary(bgHandler, settings);
                        result = null;
                        return true;
                    }))

                    .OnCompleted((s2, e2) =>
                        {
                            // The else branch runs both for invalid results and for valid
                            // duplicate-code results the user declined; the latter returns true
                            // from ValidateExistCodes and shows nothing further.
                            if (validateResult.IsValid && ValidateDoubleCodes(validateResult))
                            {
                                View.AfterValidateDictionary(validateResult);
                            }
                            else
                            {
                                if (!ValidateExistCodes(validateResult, settings))
                                {
                                    ChooseBox.Show(validateResult.GetMessageForChooseBox(),
                                                    "Внимание", ChooseBoxButtons.Close, ChooseIcons.Information);
                                }
                            }
                        })
                    .OnFailed((s3, e3) =>
                    {
                        ErrorHelper.ShowAndLogError(e3.Message, e3);
                    }));
        }
        #endregion

        #region REBUILD HIERARCHY
        /// <summary>
        /// Пользователь запустил операцию 'перестройка иерархии строк
        /// </summary>
        private void View_RebuildHierarchy(IUniDictItemView2 sender, ViewEventArgs args)
        {
            // Unsaved edits are discarded and the edit state cleared before the rebuild, and the
            // presenter reloads when the rebuild finishes.
            SimpleModel.RejectChanges();
            View.SetEditState(false);

            BeginBackgroundCommand("Перестройка иерархии строк справочника...",
                new BackgroundHandlerInViewContextBuilder((BackgroundCommand)((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;
                    SimpleModel.RebuildRowsHierarchy(bgHandler);
                    return true;
                }))
                .OnCompleted((s2, e2) =>
                {
                    this.BeginReload();
                })
                .OnFailed((s3, e3) =>
                {
                    ErrorHelper.ShowAndLogError(e3.Message, e3);
                }));
        }
        #endregion

        private void TryShowProtocol()
        {
            // A null protocol means there is nothing to show.
            StringBuilder protokol = SimpleModel.GetReadProtocol();
            if (protokol != null)
            {
                View.ShowProtocol(protokol.ToString());
            }
        }

        #region ClearSercerCache
        /// <summary>
        /// Clears the server-side cache for this dictionary's link. There is no completion
        /// callback, so the view is not notified on success.
        /// </summary>
        private void View_ClearServerCache(IUniDictItemView2 sender, ViewEventArgs args)
        {
            BeginBackgroundCommand("Очистка кэша...",
                new BackgroundHandlerInViewContextBuilder((BackgroundCommand)((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;
                    UniDictItemSelectModel.ClearUniDictCache(this.DataSource, bgHandler,
                                                            this.SimpleModel.Identifier.Link);
                    return true;
                }))
                .OnFailed((s3, e3) =>
                {
                    ErrorHelper.ShowAndLogError(e3.Message, e3);
                }));
        }
        #endregion

        /// <summary>
        /// View flag and model date are read on the calling thread. The budget tree is loaded only
        /// when it is visible and a date is set, and AfterPrepareUniDict runs on completion either
        /// way.
        /// </summary>
        private void View_PrepareUniDict(IUniDictItemView2 sender, ViewEventArgs args)
        {
            bool isBudgetTreeVisible = View.IsBudgetTreeVisible;
            DateTime? date = SimpleModel.UniDictDate;

            BeginBackgroundCommand("Подготовка справочника...",
               new BackgroundHandlerInViewContextBuilder((BackgroundCommand)((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
               {
                   if (isBudgetTreeVisible && date != null)
                       SimpleModel.LoadBudgetTree(bgHandler, date.Value);

                   result = null;
                   return true;
               }))
                .OnCompleted((s2, e2) => { View.AfterPrepareUniDict(); })
                .OnFailed((s3, e3) =>
                {
                    ErrorHelper.ShowAndLogError(e3.Message, e3);
                }));
        }
        #region Raise Sync Options view
        private void View_SyncUniDict(IUniDictItemView2 sender, ViewEventArgs args)
        {
            // A null args opens the sync options form for this dictionary. Inside this branch args
            // is null, so ExecuteOnClose evaluates to false.
            if (args == null)
            {
                var model = new SyncOptionsIdentifier() { ObjectLink = this.SimpleModel.Identifier.Link, ObjectType = SyncOptionsObjectType.OPEN_DICTIONARY, ExecuteOnClose = args != null };
                var presenter = this.ResolveSimplePresenter<SyncOptionsPresenter>(model, new FrameContext(Core.Views.Abstract.Frame.FrameType.SvodFrame));
                presenter.BeginOpen();
            }
            else
            {
                // A non-null args opens the sync presenter directly, with a fresh Guid and a null
                // Password.
                var model = new UniDictSyncIdentifier() { DictionLink = this.SimpleModel.Identifier.Link, Password = null, Guid = Guid.NewGuid() };
                var presenter = this.ResolveSimplePresenter<UniDictSyncPresenter>(model, new FrameContext(Core.Views.Abstract.Frame.FrameType.SvodFrame));
                presenter.BeginOpen();
            }
        }

        /// <summary>
        /// Public entry that other code can call after a sync to make the view refresh as it does
        /// after preparation.
        /// </summary>
        public void AfterSync()
        {
            this.View.AfterPrepareUniDict();
        }
        #endregion
    }
}
