/*
 * Drives the report task list view, keeps a BPMS document-list context for it, and keeps the
 * sorting and filtering of its versions and recycle grids when data is loaded through a local
 * database. OnReloading saves each grid's refresh arguments in fields, and SimpleModel_DataLoaded
 * applies them to the local outcome once data arrives. After a local-database save, a background
 * step either restores the local tables from backup copies or refreshes those copies. Only then
 * are the grids re-sorted and the base save handling run. Static Reload and ReloadCacheList let
 * other code refresh whichever list presenter is resolved for a data source.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Objects;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.DomainPresenters.Presenters.BPMSContext;
using Allabex.Svod.Utils.Html;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Svod.DomainObjects.Utils;
using Allabex.FileArchive.DomainObjects;
using Allabex.ApplicationUpdateEx.DomainObjects;
using System.Web;

#endregion


namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
    using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
    /// <summary>
    /// Adds local-database grid state, BPMS context handling and static refresh entry points to the
    /// report task list template.
    /// </summary>
    public class ReportTaskListPresenter : ReportTaskListPresenterTemplate<IReportTaskListView, ReportTaskListModel>
    {
        #region Методы

        public override void OnOpened(IViewState viewState)
        {
            base.OnOpened(viewState);

            // The context is created once the base opening has run, and it is stored under the
            // model's BpmsKey, the same key that OnClosed removes.
            this.BpmsContext = new BpmsDocumentListInfo(this);
            OutcomeInfoStorage.Store(SimpleModel.BpmsKey, this.BpmsContext);
        }

        /// <summary>
        /// Saved by OnReloading and read by SimpleModel_DataLoaded. Null when the grid gave no
        /// refresh arguments. Nothing clears them after use, so they keep their value until the
        /// next OnReloading replaces them.
        /// </summary>
        private Core.Views.Objects.SortFilterChangedEventArgs m_versionSortFilterChangedEventArgs = null;
        private Core.Views.Objects.SortFilterChangedEventArgs m_recycleSortFilterChangedEventArgs = null;

        public override bool OnReloading()
        {
            m_versionSortFilterChangedEventArgs = View.GetLocalDBGridRefreshArguments("m_versionsGrid");
            if (m_versionSortFilterChangedEventArgs != null)
            {
                // The grid's arguments are rebuilt with only the table name swapped to "Table2".
                // Sort statement, filter, filter values, mode and callback are all copied over
                // unchanged.
                m_versionSortFilterChangedEventArgs = new Core.Views.Objects.SortFilterChangedEventArgs(
                  "Table2",
                  m_versionSortFilterChangedEventArgs.SortStatement,
                  m_versionSortFilterChangedEventArgs.Filter, m_versionSortFilterChangedEventArgs.FilterValues, m_versionSortFilterChangedEventArgs.Mode,
                  m_versionSortFilterChangedEventArgs.FilterChangedCallback);
            }

            m_recycleSortFilterChangedEventArgs = View.GetLocalDBGridRefreshArguments("m_recycleGrid");
            if (m_recycleSortFilterChangedEventArgs != null)
            {
                // Same rebuild for the recycle grid, aimed at "Table3".
                m_recycleSortFilterChangedEventArgs = new Core.Views.Objects.SortFilterChangedEventArgs(
                    "Table3",
                    m_recycleSortFilterChangedEventArgs.SortStatement,
                    m_recycleSortFilterChangedEventArgs.Filter, m_recycleSortFilterChangedEventArgs.FilterValues, m_recycleSortFilterChangedEventArgs.Mode,
                    m_recycleSortFilterChangedEventArgs.FilterChangedCallback);
            }

            // On reload the context is replaced only when BPMS is enabled in the settings, whereas
            // OnOpened always creates one.
            if (SimpleModel.Settings.UseBPMS)
            {
                this.BpmsContext = new BpmsDocumentListInfo(this);
                OutcomeInfoStorage.Store(SimpleModel.BpmsKey, this.BpmsContext);
            }

            // The grid arguments have to be saved before the base reload starts, because the
            // data-loaded handler that runs afterwards reads them.
            return base.OnReloading();
        }

        /// <summary>
        /// Runs only for local-database loads. For each grid, arguments saved at the last reload
        /// come first. If there are none, the view is asked for arguments built from the model, and
        /// the grid is skipped when it returns null.
        /// </summary>
        public override void SimpleModel_DataLoaded(object sender, EventArgs e)
        {
            if (SimpleModel.LoadByLocalDb)
            {
                if (m_versionSortFilterChangedEventArgs != null)
                {
                    PrepareSortingFiltering(m_versionSortFilterChangedEventArgs, this.SimpleModel.LocalDbOutcome);
                }
                else
                {
                    var args = View.GetLocalDBSortFilterArgs(SimpleModel, "m_versionsGrid");
                    if (args != null)
                        PrepareSortingFiltering(args, SimpleModel.LocalDbOutcome);
                }

                if (m_recycleSortFilterChangedEventArgs != null)
                {
                    PrepareSortingFiltering(m_recycleSortFilterChangedEventArgs, this.SimpleModel.LocalDbOutcome);
                }
                else
                {
                    var args = View.GetLocalDBSortFilterArgs(SimpleModel, "m_recycleGrid");
                    if (args != null)
                        PrepareSortingFiltering(args, SimpleModel.LocalDbOutcome);
                }
            }
        }

        public override void OnClosed()
        {
            // Removal is done only when a context exists. It fetches the storage instance for the
            // BPMS key and removes that key from it.
            if (BpmsContext != null)
                OutcomeInfoStorage.GetInstance(SimpleModel.BpmsKey).Remove(SimpleModel.BpmsKey);
            base.OnClosed();
        }

        /// <summary>
        /// With a local database, the base save handling is deferred until the background table
        /// work has completed. If that work fails, the error is shown and the base handling is not
        /// run. Without a local database, the base handling runs at once.
        /// </summary>
        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            if (SimpleModel.LoadByLocalDb)
            {
                BeginBackgroundCommand("Подготовка данных", BghInViewContextBuilder.FromBackgroundCommand(
                    delegate(IBackgroundHandler bghandler, out object result, object[] parameters)
                    {
                        result = null;

                        // Only a SvodSaveResult triggers the backup or restore work. Any other
                        // result goes straight to the grid refresh.
                        if (args.SaveResult is SvodSaveResult)
                        {
                            // A nonzero ErrorID counts as a failed save. If no earlier successful
                            // save has created table2_backup and table3_backup, they are created
                            // from the current tables first, so the local data is kept as it is.
                            if (((SvodSaveResult)args.SaveResult).ErrorID != 0)
                                // Вернуть прежние значения, если была ошибка при сохранении
                                LocalDbUtils.ExecuteLocalDbQuery(null, SimpleModel.LocalDbOutcome.PagingFileName, @"
create table if not exists table2_backup as select * from table2;
create table if not exists table3_backup as select * from table3;
delete from table2;
insert into table2 select * from table2_backup;
delete from table3;
insert into table3 select * from table3_backup;
");
                            else
                                // Если сохранение прошло удачно, сохранить данные в бэкап (чтобы при следующей попытке их можно было откатить)
                                LocalDbUtils.ExecuteLocalDbQuery(null, SimpleModel.LocalDbOutcome.PagingFileName, @"
drop table if exists table2_backup;
create table table2_backup as select * from table2;
drop table if exists table3_backup;
create table table3_backup as select * from table3;
");
                        }

                        // The table contents may just have changed, so each grid's current sort
                        // and filter are applied again to the local outcome.
                        PrepareSortingFiltering(View.GetLocalDBGridRefreshArguments("m_versionsGrid"), SimpleModel.LocalDbOutcome);
                        PrepareSortingFiltering(View.GetLocalDBGridRefreshArguments("m_recycleGrid"), SimpleModel.LocalDbOutcome);
                        return true;
                    },
                    new object[0]).OnCompleted(
                    delegate(object s2, CompleteState e2) { base.OnSaved(sender, args); }).OnFailed(
                    delegate(object s3, Exception e3)
                    {
                        // The base OnSaved is not called on this path.
                        Tasks.SaveAndShowSvodError("Ошибка при подготовке данных после сохранения", e3);
                    }), null);
            }
            else
                base.OnSaved(sender, args);
        }

        /// <summary>
        /// Reloads the report list of the data source. Explicit reloads always proceed; an
        /// automatic one is skipped when the user has turned off AutoUpdateReportList. Does
        /// nothing when no list with a loaded model is open for the data source.
        /// </summary>
        public static void Reload(Allabex.Core.Data.DataSource dataSource, bool isAutomaticalyReload)
        {
            // Passes no show mode, so the reload keeps the current display mode.
            Reload(dataSource, null, isAutomaticalyReload);
        }

        public static void Reload(Allabex.Core.Data.DataSource dataSource, Allabex.Core.Views.Abstract.ViewContext.ViewShowMode? showMode = null, bool isAutomaticalyReload = false)
        {
            // The presenter is looked up for the data source. A missing presenter, model or
            // outcome means no loaded list is open, and nothing happens.
            var presenter = Allabex.Core.DomainControllers.Abstract.SimplePresenters.DomainProvider.ResolvePresenter<ReportTaskListPresenter>(dataSource);
            if (presenter == null || presenter.SimpleModel == null || presenter.SimpleModel.Outcome == null)
                return;

            // Example: an automatic reload with AutoUpdateReportList set to false returns here,
            // while the same call with isAutomaticalyReload false still reloads.
            if (isAutomaticalyReload && !presenter.SimpleModel.Settings.AutoUpdateReportList)
                return;

            // Without a show mode the properties stay null and the reload keeps the current mode.
            ViewContext.OverrideProperties properties = null;
            if (showMode.HasValue)
                properties = new ViewContext.OverrideProperties { ViewShowMode = showMode };

            // Starts an asynchronous reload with the optional override properties and null as the
            // second argument.
            presenter.BeginReload(properties, null);
        }

        /// <summary>
        /// Reloads the cache list on the open report list of the data source, if it has a view and a loaded model.
        /// </summary>
        public static void ReloadCacheList(Allabex.Core.Data.DataSource dataSource)
        {
            var presenter = Allabex.Core.DomainControllers.Abstract.SimplePresenters.DomainProvider.ResolvePresenter<ReportTaskListPresenter>(dataSource);
            // Unlike Reload, this also requires a view, because the refresh goes through the view
            // itself.
            if (presenter != null && presenter.SimpleModel != null && presenter.SimpleModel.Outcome != null && presenter.View != null)
                presenter.View.ReloadCacheList();
        }
        #endregion
    }
}
