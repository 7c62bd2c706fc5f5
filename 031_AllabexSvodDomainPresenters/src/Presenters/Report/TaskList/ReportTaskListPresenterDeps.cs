/*
 * Gathers every service, task group and child-presenter runner that the report task list presenter
 * needs into one immutable record, so the presenter takes a single constructor argument. The first
 * fifteen values are handed on unchanged to the dictionary-presenter base dependencies. The
 * remaining thirteen add report work: printing, e-archive and saved-form task groups, a navigation
 * seeker, runners for eight more dialogs, and a factory for the data sources map. The generic
 * constraints restrict the view and model to the report task list contracts.
 */
using System;
using Allabex.Core;
using Allabex.Core.Data.Sqlite;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Models;
using Allabex.Core.Types;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainPresenters.Presenters.Admin;
using Allabex.Core.DomainControllers.Tasks;
using Allabex.Core.Security;
using Allabex.Logging;
using Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.EOD;
using Allabex.Svod.DomainPresenters.Presenters.Options;
using Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Core.Tasks;
using Allabex.Svod.DomainPresenters.Tasks;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;

/// <summary>
/// The base arguments are passed by position, so their order must match the base constructor's
/// parameter order exactly; reordering same-typed entries such as the runners would silently swap
/// them. The data sources map arrives as a delegate, so each consumer gets a map by invoking it
/// rather than sharing one captured instance.
/// </summary>
public record ReportTaskListPresenterDeps<TViewInterface, TModel>(TViewInterface View, IPresenterOpener PresenterOpener, TModel Model, IPresenterExtender PresenterExtender, LoadDataProxy LoadDataProxy, OptionsLoader OptionsLoader, DesktopOpenTask DesktopOpenTask, UiDataRunner<SvodOptionsPresenter> SvodOptionsPresenterRunner, UiDataRunner<SvodMonitorPresenter> SvodMonitorPresenterRunner, TaskProvider TaskProvider, ISvodUserAccessor SvodUserAccessor, IAppEnvironment AppEnvironment, UiDataRunner<BaseDictionaryExportPresenter> BaseDictionaryExportPresenterRunner, UiDataRunner<BaseDictionaryImportPresenter> BaseDictionaryImportPresenterRunner, RelationalOutcomeSqliteAdapter RelationalOutcomeSqliteAdapter, ReportPrinterTasks ReportPrinterTasks, EArchiveTasks EArchiveTasks, SavedFormTasks SavedFormTasks, SavedFormCheckKSTasks SavedFormCheckKsTasks, Tasks.Tasks Tasks, IUiSeeker<ReportNavigationPresenter> ReportNavigationSeeker, UiDataRunner<SavedFormBatchExportPresenter> SavedFormBatchExportPresenterRunner, UiDataRunner<EbudgetReportLoadPresenter> EbudgetReportLoadPresenterRunner, UiDataRunner<ReportOutputFormPresenter> ReportOutputFormPresenterRunner, UiDataRunner<ReportCalculateByMaskPresenter> ReportCalculateByMaskPresenterRunner, UiDataRunner<CompareTablesPresenter> CompareTablesPresenterRunner, UiDataRunner<SavedFormShowCommentsPresenter> SavedFormShowCommentsPresenterRunner, Func<Allabex.Svod.DomainModels.SvodDataSourcesMap> SvodDataSourceMapFactory) : BaseDictionaryPresenterDeps<TViewInterface, TModel>(View, PresenterOpener, Model, PresenterExtender, LoadDataProxy, OptionsLoader, DesktopOpenTask, SvodOptionsPresenterRunner, SvodMonitorPresenterRunner, TaskProvider, SvodUserAccessor, AppEnvironment, BaseDictionaryExportPresenterRunner, BaseDictionaryImportPresenterRunner, RelationalOutcomeSqliteAdapter)
    where TModel : IReportTaskListModel
    where TViewInterface : IReportTaskListView;
