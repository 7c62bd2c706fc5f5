/*
 * Base presenter for dictionary views. It routes view requests for record editing, background
 * tasks, export, import, sorting, filtering, summaries, row checking and filter drop-downs to the
 * model, which works on a local SQLite-backed outcome. The model's load events are turned into
 * progress drawing posted to the main-thread context. A five-second opening timer is started when
 * schemas load and stopped once build finishes, fails or a reload completes. The lifecycle order
 * is OnBuilding (subscribe to model events), OnBuiltAsync, OnOpened (remember the view state),
 * OnReloaded (reuse that state), then OnClosed, which unwinds the subscriptions and deletes the
 * paging file.
 */
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.Data.Sqlite;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Documents;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.Identifiers;
using static Allabex.Core.Multithreading.SynchronizationContexts;
using Allabex.Core.Views;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.HostContainer.Style;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Multithreading;
using Allabex.Core.Views.Objects;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.SelectContexts;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
using Allabex.Svod.DomainPresenters.Presenters.EOD;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Utilities;
using PathHelper = Allabex.Core.Utils.PathHelper;
using Allabex.Webservice.Client.LongCommands;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Timer = System.Timers.Timer;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;

/// <summary>
/// TDeps must derive from BaseDictionaryPresenterDeps, so casting base.Deps to it (as the export
/// and import paths do) holds for every instance.
/// </summary>
public abstract class BaseDictionaryPresenter<TViewInterface, TModel, TDeps> : BaseSvodPresenter<TViewInterface, TModel, TDeps> where TViewInterface : IBaseDictionaryView where TModel : IDictionaryModel where TDeps : BaseDictionaryPresenterDeps<TViewInterface, TModel>
{
    /// <summary>
    /// View state captured in OnOpened. OnReloaded falls back to it when a reload is not handed its
    /// own state, so the find filter is reapplied after reloads.
    /// </summary>
    private IViewState m_openViewState;

    /// <summary>
    /// Opening-progress timer created in SimpleModel_SchemasLoaded. It stays null unless that
    /// handler's conditions hold, and it is disposed on build, build failure and reload.
    /// </summary>
    protected Timer m_openingTimer;

    protected BaseDictionaryPresenter(TDeps deps)
        : base(deps)
    {
    }

    /// <summary>
    /// True only when the view implements ICanManageLoadOutcomeMode and its mode is Progressive.
    /// Any other view type returns false, so schemas are not drawn early for it.
    /// </summary>
    public virtual bool IsProgressiveDraw()
    {
        if (base.View is ICanManageLoadOutcomeMode canManageLoadOutcomeMode)
        {
            return canManageLoadOutcomeMode.LoadOutcomeMode == LoadOutcomeMode.Progressive;
        }
        return false;
    }

    protected override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
    {
        // The relation check runs first. A UNIDICT_SELECT request therefore goes to the UniDict
        // item selector even when its identifier is also a dictionary identifier.
        if (string.Equals(selectingViewArgs.RelationID, "UNIDICT_SELECT", StringComparison.InvariantCultureIgnoreCase))
        {
            return new SelectablePresenterKey(typeof(UniDictItemSelectPresenter), selectingViewArgs.RelationID, selectingViewArgs.OutcomeIdentifier, selectingViewArgs.SelectingFrameType);
        }
        if (selectingViewArgs.OutcomeIdentifier is IBaseDictionaryIdentifier)
        {
            return new SelectablePresenterKey(typeof(BaseDictionaryPresenter), selectingViewArgs.RelationID, selectingViewArgs.OutcomeIdentifier, selectingViewArgs.SelectingFrameType);
        }
        // Null means this presenter offers no selector for the request.
        return null;
    }

    public override async Task OnValuesSelectedAsync(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext, CancellationToken cancellationToken = default(CancellationToken))
    {
        // Runs only for a non-empty selection made through an adapter whose RequiredSetName is
        // BASEDICT, compared case-insensitively. The base handler runs afterwards in every case.
        if (selectedValues.Any() && modifyingContext != null && modifyingContext.Adapter != null && string.Equals(modifyingContext.Adapter.RequiredSetName, "BASEDICT", StringComparison.InvariantCultureIgnoreCase))
        {
            // The target row is picked by the context's RowIndex in the first table of the local
            // outcome.
            DataRow currentRow = base.Model.LocalDbOutcome.Data.Tables[0].Rows[modifyingContext.RowIndex];
            // Validity is restarted from now. The other timestamps are reset to default(DateTime),
            // which is DateTime.MinValue.
            currentRow["_VALID_FROM"] = DateTime.Now;
            currentRow["_VALID_TO"] = default(DateTime);
            currentRow["_UPDATED_BY"] = Allabex.Svod.Utils.SvodApplication.CurrentUser.GetUserLink(base.DataSource);
            currentRow["_UPDATE_DATE"] = default(DateTime);
            currentRow["_SENT_DATE"] = default(DateTime);
            // Maps a target row column to a key in the first selected item. For example, column
            // SRC_REGION_ID receives the selected item's REGION_ID value, and SRC_REGION receives
            // LAST_NAME.
            Dictionary<string, string> replace = new Dictionary<string, string>
            {
                { "SRC_REGION_ID", "REGION_ID" },
                { "SRC_REGION", "LAST_NAME" }
            };
            // Several threads run this loop. DataRow is not thread-safe for writes, so each
            // access to the shared row is taken under a lock on it.
            Parallel.ForEach(selectedValues.GetColumnNamesForSelect(), delegate (string key)
            {
                lock (currentRow)
                {
                    // A column is written only when the row's table has it and the first selected
                    // item holds the mapped key. Any later selected items are not read.
                    if (currentRow.Table.Columns.Contains(key) && ((Dictionary<string, object>)selectedValues[0]).TryGetValue(replace[key], out object value))
                    {
                        currentRow[key] = value;
                    }
                }
            });
        }
        await base.OnValuesSelectedAsync(sender, selectedValues, modifyingContext, cancellationToken);
    }

    protected override void SubscribeToViewEvents()
    {
        base.SubscribeToViewEvents();
        // Paired with the removals in UnsubscribeFromViewEvents, which detach these same two
        // handlers before the base unsubscribes.
        View.EditRecordAsync += View_EditRecordAsync;
        View.BackgroundOperationAsync += OnBackgroundOperationAsync;
    }

    protected override void UnsubscribeFromViewEvents()
    {
        View.EditRecordAsync -= View_EditRecordAsync;
        View.BackgroundOperationAsync -= OnBackgroundOperationAsync;
        base.UnsubscribeFromViewEvents();
    }

    private async Task View_EditRecordAsync(IBaseDictionaryView sender, EditBaseDictionaryEntityArgs args, CancellationToken token)
    {
        await TryEditRecordAsync(args, token);
    }

    /// <summary>
    /// Does nothing here. Subclasses override it to open an editor.
    /// </summary>
    public virtual Task TryEditRecordAsync(EditBaseDictionaryEntityArgs args, CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// Returns Dialog when the context is a dialog frame or its exact runtime type is
    /// HostContainerContext, and Form otherwise. A subclass of HostContainerContext fails the
    /// exact-type test and gets Form.
    /// </summary>
    public virtual FrameType GetFrameContextForRecordEditing()
    {
        if (!(base.ViewContext is FrameContext frameContext) || frameContext.FrameType != FrameType.Dialog)
        {
            if (base.ViewContext.GetType() != typeof(HostContainerContext))
            {
                return FrameType.Form;
            }
            return FrameType.Dialog;
        }
        return FrameType.Dialog;
    }

    private async Task View_ExportAsync(IBaseExportView sender, BaseSvodExportEventArgs args, CancellationToken token)
    {
        await OnExportAsync(args, token);
    }

    protected virtual async Task OnExportAsync(BaseSvodExportEventArgs args, CancellationToken token)
    {
        // Opens the export presenter as a dialog. The delegate adjusts the new presenter before it
        // is built.
        await ((BaseDictionaryPresenterDeps<TViewInterface, TModel>)base.Deps).BaseDictionaryExportPresenterRunner.OpenAndBuildAsync(base.DataSource, null, null, FrameType.Dialog, null, delegate (BaseDictionaryExportPresenter p)
        {
            string exportingDataTable = ((IListWithLocalDbView)(object)base.View).GetExportingDataTable();
            // The override applies only when the view names a table other than the model's data
            // table. If Model.Data is null, any non-empty name differs from null and takes this
            // branch.
            if (!string.IsNullOrEmpty(exportingDataTable) && !string.Equals(exportingDataTable, base.Model.Data?.TableName))
            {
                // Both the remote and local identifiers are repointed, so the export reads the
                // same table on both sides.
                p.Model.RemoteIdentifier.AdditionalParameters.AddOrReplace("TableName", exportingDataTable);
                p.Model.LocalDbIdentifier.AdditionalParameters.AddOrReplace("TableName", exportingDataTable);
                p.Model.UpdateLocalDbParametersAndTableDescriptions();
                // TableDescriptions is read only after UpdateLocalDbParametersAndTableDescriptions
                // has run for the new TableName. Because of "as string", a non-string value is
                // passed as null.
                p.Model.LocalDbCommandInputParameters.Add("TABLE_DESCRIPTIONS", p.Model.LocalDbIdentifier.AdditionalParameters["TableDescriptions"] as string);
                // The caption reads "Export from table" followed by the table name.
                p.ViewCaption = string.Format("Экспорт из таблицы {0}", exportingDataTable);
            }
        }, null, null, null, null, token);
    }

    private async Task View_ImportAsync(IBaseImportView sender, BaseSvodImportEventArgs args, CancellationToken token)
    {
        await OnImportAsync(args, token);
    }

    protected virtual async Task OnImportAsync(BaseSvodImportEventArgs args, CancellationToken token)
    {
        // Opens the import presenter as a dialog with no setup delegate.
        await ((BaseDictionaryPresenterDeps<TViewInterface, TModel>)base.Deps).BaseDictionaryImportPresenterRunner.OpenAndBuildAsync(base.DataSource, null, null, FrameType.Dialog, null, null, null, null, null, null, token);
    }

    private async Task OnBackgroundOperationAsync(IBaseDictionaryView sender, ObjectGroupOperationEventArgs args, CancellationToken token)
    {
        await BackgroundOperationAsync(args, token);
    }

    public virtual async Task BackgroundOperationAsync(ObjectGroupOperationEventArgs args, CancellationToken token)
    {
        // Only EXECUTE_TASK, compared case-insensitively, is handled here. Other operation codes
        // pass through with no effect unless a subclass overrides this method.
        if (string.Equals(args.OperationCode, "EXECUTE_TASK", StringComparison.InvariantCultureIgnoreCase))
        {
            await ExecuteTaskAsync(args, token);
        }
    }

    public override void FillTaskParams(Dictionary<string, object> taskParams)
    {
        base.FillTaskParams(taskParams);
        // Uses AddOrReplace so the dictionary's own data source replaces any DATASOURCE or
        // DATASOURCES entry the base put in. The plural key gets a one-element list.
        taskParams.AddOrReplace("DATASOURCE", base.Model.DictionaryDataSource);
        taskParams.AddOrReplace("DATASOURCES", new List<DataSource> { base.Model.DictionaryDataSource });
    }

    protected Timer CreateTimer()
    {
        // Interval is in milliseconds, so Elapsed fires every 5 seconds. It keeps repeating,
        // because System.Timers.Timer defaults to AutoReset, until DisposeTimer stops it. Elapsed
        // is raised on a thread-pool thread.
        Timer timer = new Timer
        {
            Interval = 5000.0
        };
        timer.Elapsed += OnTimerElapsed;
        timer.Start();
        return timer;
    }

    /// <summary>
    /// Tolerates null, so it can be called from the build, failure and reload paths whether or not
    /// a timer was ever created. It stops the timer and detaches the handler before disposing.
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

    public override string GetBackgroundMessage(BackgroundMessageType messageType, Exception error)
    {
        // For the open-progress message types, the outcome identifier's title replaces the base
        // text when the model, its identifier and a non-empty title are all present.
        if (messageType == BackgroundMessageType.OpenProgress || messageType == BackgroundMessageType.OpenedProgress)
        {
            if (base.Model != null && base.Model.OutcomeIdentifier != null && !string.IsNullOrEmpty(base.Model.OutcomeIdentifier.Title))
            {
                return base.Model.OutcomeIdentifier.Title;
            }
        }
        return base.GetBackgroundMessage(messageType, error);
    }

    public override ViewContextOverride GetViewContextOverride(ViewContextIdentifier viewContextID, PresenterCommandType presenterCommandType)
    {
        ViewContextOverride viewContextOverride = base.GetViewContextOverride(viewContextID, presenterCommandType);
        if (presenterCommandType == PresenterCommandType.Open)
        {
            (viewContextOverride.HostContainerStyle ?? (viewContextOverride.HostContainerStyle = new HostContainerStyle())).ButtonsVisible = true;
        }
        return viewContextOverride;
    }

    public override void OnBuildProgress(ViewContext viewContext, int percent, object state)
    {
        // Build and reload progress pass checkEntity true, so the model's own text is used only
        // for entities loaded through the local database. Generic progress below passes false.
        if (!ShowProgressMessage(viewContext, percent, state, checkEntity: true))
        {
            base.OnBuildProgress(viewContext, percent, state);
        }
    }

    protected override void OnReloadProgress(ViewContext viewContext, int percent, object state)
    {
        if (!ShowProgressMessage(viewContext, percent, state, checkEntity: true))
        {
            base.OnReloadProgress(viewContext, percent, state);
        }
    }

    public override void OnProgress(ViewContext viewContext, int? percent, object state)
    {
        if (!ShowProgressMessage(viewContext, percent, state, checkEntity: false))
        {
            base.OnProgress(viewContext, percent, state);
        }
    }

    protected string TryGetProgressText(ViewContext viewContext, int? percent, object state, bool checkEntity)
    {
        // Requires a model and, when checkEntity is set, an EntityDescription with LoadByLocalDb.
        // It also requires state to be a non-empty object array whose first element is a
        // DataLoaderProgressState. Any other shape yields an empty string.
        if (base.Model != null && ((base.Model.EntityDescription != null && base.Model.EntityDescription.LoadByLocalDb) || !checkEntity) && state is object[] array && array.Length != 0 && array[0] is DataLoaderProgressState<SchemableRelationalOutcome> { } dataLoaderProgressState)
        {
            return dataLoaderProgressState.Message;
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns true when it set viewContext.Text. Callers then skip the base progress handler, and
    /// otherwise leave the base to handle it. For example, state new object[] { progressState }
    /// with Message "Reading" sets Text to "Reading" and returns true.
    /// </summary>
    private bool ShowProgressMessage(ViewContext viewContext, int? percent, object state, bool checkEntity)
    {
        string text = TryGetProgressText(viewContext, percent, state, checkEntity);
        if (!string.IsNullOrEmpty(text))
        {
            viewContext.Text = text;
            return true;
        }
        return false;
    }

    public override void OnBuilding()
    {
        // Load-event handlers are attached before base.OnBuilding so events raised during the
        // build reach them. Web applications skip this.
        if (base.Model != null && !AppEnvironment.IsWebApplication)
        {
            base.Model.SchemasLoaded += SimpleModel_SchemasLoaded;
            base.Model.DataLoaded += SimpleModel_DataLoaded;
            base.Model.DataLoading += SimpleModel_DataLoading;
        }
        base.OnBuilding();
    }

    public override async Task OnBuiltAsync(CompleteState completeState, IViewState viewState, CancellationToken cancellationToken)
    {
        IDictionaryModel model = base.Model;
        // Batch progress is wired only once the build has finished. The handler also checks
        // IsInitialized before touching the grid.
        model.BatchReadProgress += OnBatchReadProgress;
        // A finished build ends the opening progress, so the timer from SchemasLoaded is stopped
        // here.
        DisposeTimer(m_openingTimer);
        await base.OnBuiltAsync(completeState, viewState, cancellationToken);
        // Grid helper events are attached after the base build completes.
        SubscribeToGridHelperEvents();
    }

    protected override async Task OnBuildFailedAsync(object sender, Exception error)
    {
        DisposeTimer(m_openingTimer);
        await base.OnBuildFailedAsync(sender, error);
    }

    public override Task OnOpened(IViewState viewState, CancellationToken cancellationToken = default(CancellationToken))
    {
        m_openViewState = viewState;
        // The filter is applied before the base open handling runs.
        TryApplyViewStateFilter(viewState);
        return base.OnOpened(viewState, cancellationToken);
    }

    public override Task OnReloaded(CompleteState completeState, IViewState viewState1, CancellationToken cancellationToken = default(CancellationToken))
    {
        DisposeTimer(m_openingTimer);
        // A reload without its own state reuses the state remembered in OnOpened.
        IViewState viewState2 = viewState1 ?? m_openViewState;
        TryApplyViewStateFilter(viewState2);
        return base.OnReloaded(completeState, viewState2, cancellationToken);
    }

    private void TryApplyViewStateFilter(IViewState viewState)
    {
        // Applies only to a SelectViewState whose FindContext carries a
        // BaseDictionaryViewStateTag. Anything else leaves the model filter unchanged.
        if (viewState is SelectViewState selectViewState && selectViewState.FindContext != null && selectViewState.FindContext.Tag is BaseDictionaryViewStateTag tag)
        {
            base.Model.TryApplyViewStateFilter(tag);
        }
    }

    protected override async Task OnClosed(CancellationToken cancellationToken)
    {
        // IsClosed is set first, before any cancellation or cleanup.
        base.Model.IsClosed = true;
        // Comparing with true treats a null InProgress as not in progress.
        if (base.Model.InProgress == true)
        {
            OnBatchReadAbort();
        }

        base.Model.BatchReadProgress -= OnBatchReadProgress;
        base.Model.CleanUpManagedResources();
        UnsubscribeFromGridHelperEvents();
        base.Model.SchemasLoaded -= SimpleModel_SchemasLoaded;
        base.Model.DataLoaded -= SimpleModel_DataLoaded;
        base.Model.DataLoading -= SimpleModel_DataLoading;
        // The paging file name is captured before base.OnClosed runs. The delete happens after
        // base closing, posted to the main-thread context.
        string tempDbFile = null;
        if (base.Model.LocalDbOutcome != null)
        {
            tempDbFile = base.Model.LocalDbOutcome.PagingFileName;
        }

        await base.OnClosed(cancellationToken);
        if (!string.IsNullOrEmpty(tempDbFile))
        {
            MainThreadSynchronizationContext.Post(delegate
            {
                PathHelper.TryAsyncDeleteFile(tempDbFile);
            }, null);
        }
    }

    public virtual async Task LoadExcelDataAsync(IBaseDictionaryView sender, LoadExcelDataEventArgs args, CancellationToken token)
    {
        // Runs the Excel load in the view context with a "Loading..." caption.
        LoadingDataFromExcelResult loadingDataFromExcelResult = await TaskBuilderViewContextExtensions.RunInViewContext(TaskBuilder.FromAsync((CancellationToken ct) => base.Model.LoadDataFromExcelAsync(args.Data, args.Additional, ct)), base.ViewContext, "Загрузка...");
        // When the result is not expandable, a "Completed" message is shown and the items are
        // requeried. When it is expandable, nothing more happens here.
        if (!loadingDataFromExcelResult.ExpandableResult)
        {
            base.View.AddMessage(Localizer.Message("Завершено"));
            await ItemsRequeriedAsync(base.View, null);
        }
    }

    private async Task OnSortChangedAsync(IListWithLocalDbView sender, SortFilterChangedEventArgs e, CancellationToken cancellationToken)
    {
        try
        {
            // The token given to the model comes from the task builder, not from this handler's
            // parameter. Any failure is saved and shown rather than rethrown.
            string tableOrdered = await TaskBuilderViewContextExtensions.RunInViewContext(TaskBuilder.FromAsync((CancellationToken ct) => PrepareSortingFilteringAsync(base.Deps.RelationalOutcomeSqliteAdapter, e, base.Model.LocalDbOutcome, ct)), base.ViewContext, "Сортировка записей...");
            SortingFilteringPrepared((IListWithLocalDbView)(object)base.View, e, tableOrdered);
        }
        catch (Exception ex)
        {
            Utils.Utils.ExceptionUtils.SaveAndShowError(base.DataSource, "Ошибка при сортировке записей", ex);
        }
    }

    private async Task OnFilterChangedAsync(IListWithLocalDbView sender, SortFilterChangedEventArgs e, CancellationToken cancellationToken)
    {
        try
        {
            string tableOrdered = await TaskBuilderViewContextExtensions.RunInViewContext(TaskBuilder.FromAsync((CancellationToken ct) => PrepareSortingFilteringAsync(base.Deps.RelationalOutcomeSqliteAdapter, e, base.Model.LocalDbOutcome, ct)), base.ViewContext, "Фильтрация записей...");
            SortingFilteringPrepared((IListWithLocalDbView)(object)base.View, e, tableOrdered);
        }
        catch (Exception ex)
        {
            Utils.Utils.ExceptionUtils.SaveAndShowError(base.DataSource, "Ошибка при фильтрации записей", ex);
        }
    }

    public static async Task<string> PrepareSortingFilteringAsync(RelationalOutcomeSqliteAdapter relationalOutcomeSqliteAdapter, SortFilterChangedEventArgs e, SchemableRelationalOutcome localDbOutcome, CancellationToken cancellationToken = default(CancellationToken))
    {
        // Sort mode uses PrepareSortingAsync. Every other mode, Filter or Refresh, goes through
        // PrepareFilteringAsync. The returned name is handed on to the grid as TableOrdered.
        string text = ((e.Mode == SortFilterChangedEventArgs.ChangeMode.Sort) ? (await relationalOutcomeSqliteAdapter.PrepareSortingAsync(localDbOutcome, e.TableName, e.SortStatement, e.Filter, e.FilterValues, cancellationToken)) : (await relationalOutcomeSqliteAdapter.PrepareFilteringAsync(localDbOutcome, e.TableName, e.SortStatement, e.Filter, e.FilterValues, cancellationToken)));
        return text;
    }

    public static void SortingFilteringPrepared(IListWithLocalDbView view, SortFilterChangedEventArgs e, string tableOrdered)
    {
        // Filter maps to RefreshAndChangePage, and Refresh to
        // RefreshAndStaySamePageOrFirstPageIfRecordWasChanged. Every other mode, Sort included,
        // maps to RefreshAndStaySamePage.
        view.RefreshGrid(new RefreshGridState((e.Mode == SortFilterChangedEventArgs.ChangeMode.Filter) ? RefreshGridState.RefreshMode.RefreshAndChangePage : ((e.Mode == SortFilterChangedEventArgs.ChangeMode.Refresh) ? RefreshGridState.RefreshMode.RefreshAndStaySamePageOrFirstPageIfRecordWasChanged : RefreshGridState.RefreshMode.RefreshAndStaySamePage))
        {
            TableOrdered = tableOrdered
        });
        // The caller's callback runs only after the grid has been refreshed.
        if (e.FilterChangedCallback != null)
        {
            e.FilterChangedCallback(null);
        }
    }

    private async Task OnSummaryValueRequestedAsync(IListWithLocalDbView sender, SummaryValueRequestedEventArgs e, CancellationToken cancellationToken)
    {
        try
        {
            // If the model throws, the error is shown and SummaryValue is left as the caller set
            // it.
            e.SummaryValue = await base.Model.GetSummaryValueAsync(e, cancellationToken);
        }
        catch (Exception ex)
        {
            Utils.Utils.ExceptionUtils.SaveAndShowError(base.DataSource, "Ошибка при подсчёте итогового значения", ex);
        }
    }

    private async Task OnGridCheckedAsync(IListWithLocalDbView sender, BatchCheckedEventArgs e, CancellationToken cancellationToken)
    {
        try
        {
            await TaskBuilderViewContextExtensions.RunInViewContext(TaskBuilder.FromAction(delegate
            {
                base.Model.MarkDataTable(e.TableName, e.CheckedColumn, e.SelectedIds, e.Mode, e.ActiveRowCheckedValue, e.IsSorted);
            }), base.ViewContext, "Маркировка записей...");
            // DoingAll marks rows with 1, and every other mode uses 0. For example, ClearingAll
            // yields checkedValue 0 for the selected ids.
            int checkedValue = ((e.Mode == CheckingMode.DoingAll) ? 1 : 0);
            // Only the all-rows modes send ids, column and value to the grid. Other modes trigger
            // a plain refresh.
            RefreshGridState obj = ((e.Mode == CheckingMode.DoingAll || e.Mode == CheckingMode.ClearingAll) ? new RefreshGridState(e.SelectedIds, e.CheckedColumn, checkedValue) : new RefreshGridState());
            MarkDataTableCompleted(e, obj);
        }
        catch (Exception ex)
        {
            Utils.Utils.ExceptionUtils.SaveAndShowError(base.DataSource, "Ошибка при маркировке записей", ex);
        }
    }

    /// <summary>
    /// Virtual hook so subclasses can change the completion step. The default delegates to the
    /// static overload.
    /// </summary>
    public virtual void MarkDataTableCompleted(BatchCheckedEventArgs e, RefreshGridState refreshGridState)
    {
        MarkDataTableCompleted((IListWithLocalDbView)(object)base.View, e, refreshGridState);
    }

    public static void MarkDataTableCompleted(IListWithLocalDbView view, BatchCheckedEventArgs e, RefreshGridState refreshGridState)
    {
        view.RefreshGrid(refreshGridState);
        if (e.BatchCheckCallback != null)
        {
            e.BatchCheckCallback(null);
        }
    }

    private Task OnGridCheckedRowsCalcAsync(IListWithLocalDbView sender, GridCheckedCalcEventArgs e, CancellationToken cancellationToken)
    {
        // The count is 0 unless the first local table has a CHECKED column. Only then is the model
        // asked to count the rows.
        e.CheckedCount = ((base.Model.LocalDbOutcome != null && base.Model.LocalDbOutcome.Data != null && base.Model.LocalDbOutcome.Data.Tables.Count > 0 && base.Model.LocalDbOutcome.Data.Tables[0].Columns.Contains("CHECKED")) ? base.Model.CalculateCheckedRowsCount(e.BandKey, e.CheckedColumn) : 0);
        return Task.CompletedTask;
    }

    private async Task OnRowFilterDropDownPopulateAsync(IListWithLocalDbView sender, GridRowFilterDropDownPopulateEventArgs e, CancellationToken cancellationToken)
    {
        try
        {
            List<object> values = await TaskBuilderViewContextExtensions.RunInViewContext(TaskBuilder.FromAsync((CancellationToken ct) => base.Model.GetDistinctValuesAsync(e.BandKey, e.Column, e.AllowFilter, e.Filter, e.FilterValues, ct)), base.ViewContext, "Подгрузка значений для фильтра...");
            // Values are appended to the list the view supplied. The callback runs only on
            // success, so after an error it is not invoked.
            e.Values.AddRange(values);
            Action callback = e.Callback;
            if (callback != null)
            {
                callback();
            }
        }
        catch (Exception ex)
        {
            Utils.Utils.ExceptionUtils.SaveAndShowError(base.DataSource, "Ошибка при подгрузке значений для фильтра", ex);
        }
    }

    private void OnBatchReadProgress(object sender, BatchReadProgressEventArgs e)
    {
        // Progress is forwarded only to a list view that reports IsInitialized. Other views ignore
        // batch progress.
        if (base.View is IListWithLocalDbView listWithLocalDbView && listWithLocalDbView != null && listWithLocalDbView.IsInitialized)
        {
            listWithLocalDbView.RefreshGrid(new RefreshGridState(e.PercentProgress, e.State));
        }
    }

    private void SimpleModel_DataLoading(object sender, EventArgs e)
    {
        // Drawing is posted to the main-thread context rather than done inline, so the view is
        // touched from that context whatever thread raises the model event.
        MainThreadSynchronizationContext.Post(delegate
        {
            base.View.ProgressDraw(base.Model, ProgressState.DataLoading);
        }, null);
    }

    public virtual void SimpleModel_DataLoaded(object sender, EventArgs e)
    {
        MainThreadSynchronizationContext.Post(delegate
        {
            base.View.ProgressDraw(base.Model, ProgressState.DataLoaded);
        }, null);
    }

    private void SimpleModel_SchemasLoaded(object sender, EventArgs e)
    {
        // The opening timer starts only for entities that support a progress bar and have an
        // outcome Guid, and only outside web applications.
        if (base.Model.EntityDescription != null && base.Model.EntityDescription.SupportProgressBar && base.Model.OutcomeIdentifier.Guid.HasValue && !AppEnvironment.IsWebApplication)
        {
            m_openingTimer = CreateTimer();
        }
        if (IsProgressiveDraw())
        {
            MainThreadSynchronizationContext.Post(delegate
            {
                base.View.ProgressDraw(base.Model, ProgressState.SchemasLoaded);
                if (base.ViewContext is FrameContext frameContext && frameContext.HostContainer != null)
                {
                    // Unfog is called before Fog on the host container, in that order, after the
                    // schema-stage draw.
                    frameContext.HostContainer.Unfog();
                    frameContext.HostContainer.Fog();
                }
            }, null);
        }
    }

    private void View_LoadAbort(IBaseDictionaryView sender, EventArgs args)
    {
        OnBatchReadAbort();
    }

    private void OnBatchReadAbort()
    {
        // Returns when there is no source or cancellation was already requested, so cancelling
        // twice does nothing.
        if (base.Model.BatchLoadCancellationTokenSource == null || base.Model.BatchLoadCancellationTokenSource.IsCancellationRequested)
        {
            return;
        }
        try
        {
            base.Model.BatchLoadCancellationTokenSource.Cancel();
        }
        catch (ObjectDisposedException)
        {
        }
    }

    public async Task UpdateListFromServerAsync<T>(List<T> objectsForUpdate, CancellationToken cancellationToken)
    {
        // Web applications skip the update entirely.
        if (!AppEnvironment.IsWebApplication)
        {
            // The view is unbound during the update. The finally block rebinds it even when the
            // update fails.
            base.View.UnBindData();
            try
            {
                // The model is updated first. The view is given the same objects only after that
                // succeeds.
                await TaskBuilderViewContextExtensions.RunInViewContext(TaskBuilder.FromAsync(async (CancellationToken ct) => await base.Model.UpdateListFromServerAsync(objectsForUpdate, ct)), base.ViewContext, "Обновление...");
                base.View.UpdateListFromServer(objectsForUpdate);
            }
            catch (Exception ex)
            {
                // Errors are saved and shown, not propagated to the caller.
                Utils.Utils.ExceptionUtils.SaveAndShowError(base.DataSource, "Ошибка при обновлении списка", ex);
            }
            finally
            {
                base.View.BindData();
            }
        }
    }
}
