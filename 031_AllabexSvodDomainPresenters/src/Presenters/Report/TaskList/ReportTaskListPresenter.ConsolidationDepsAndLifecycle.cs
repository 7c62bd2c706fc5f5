/*
 * Runs the report-list actions that need a rights check or a dialog: consolidation,
 * create-and-autofill, calculation by mask, calculation in Smeta and single-form svod. It also
 * holds the presenter's constructor, its dependency properties, and the view, navigation, close
 * and reload lifecycle. Most actions first drop uncreated forms, then call Model.FillSavedForms
 * inside the view context to load rights and statuses. They then filter on those values and either
 * open a selection dialog keyed by a string or call another presenter directly. Dependencies are
 * all read through Deps, and the navigation presenter is matched by the list's navigation mode
 * both when it is fetched and when this presenter closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.Utils;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Multithreading;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Svod.DomainObjects.Adapters.Report.ReportCalculations;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.EOD;
using Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations;
using Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
    /// <summary>
    ///     Базовый ПД списка заданий на создание отчетов.
    /// </summary>
    /// <typeparam name="TViewInterface"> Тип представления. </typeparam>
    /// <typeparam name="TModel"> Тип модели. </typeparam>
    public abstract partial class ReportTaskListPresenter<TViewInterface, TModel> : BaseDictionaryPresenter<TViewInterface, TModel, ReportTaskListPresenterDeps<TViewInterface, TModel>>
        where TViewInterface : IReportTaskListView
        where TModel : IReportTaskListModel
    {
        /// <summary>
        ///     Производит консолидацию отчетов.
        /// </summary>
        /// <param name="savedForms"> Отчеты. </param>
        /// <param name="cancellationToken"> Токен. </param>
        private async Task TryConsolidateAsync(List<SavedFormCheckKSInfo> savedForms, CancellationToken cancellationToken)
        {

            // A form with SavedFormLink of zero or less has not been created yet. If no selected
            // form is created, the user is warned and neither the rights loading nor the dialog
            // runs.
            if (savedForms.Where(sf => sf.SavedFormLink > 0).ToList().Count == 0)
            {
                await ChooseBox.ShowAsync("Консолидация невозможна для несозданных отчетов" + ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM,
                    "Внимание", icon: ChooseIcons.Warning, buttons: ChooseBoxButtons.Ok, cancellationToken: cancellationToken);
                return;
            }
            try
            {
                // IsWrite, IsSigned and SavedFormStatusLink are only meaningful after
                // FillSavedForms, so the filter must stay after that call inside the same task.
                // Consolidation writes into forms, so a form qualifies only if it is created,
                // writable, unsigned and in a status that allows editing.
                var forms = await TaskBuilder.FromFunc(_ =>
                {
                    Model.FillSavedForms(savedForms);
                    return savedForms.Where(savedForm => savedForm.SavedFormLink > 0
                   && savedForm.IsWrite
                   && !savedForm.IsSigned
                   && Model.Statuses.IsStatusEdited(savedForm.SavedFormStatusLink)
                ).ToList();
                }).RunInViewContext(ViewContext, "Консолидация...");

                // A null or empty result means created forms exist but none may be written, so the
                // message speaks of missing rights rather than of uncreated reports.
                if (forms != null && forms.Count > 0)
                {
                    // Distinct is lazy, so Count and FirstOrDefault each enumerate the forms
                    // again. For example, forms on sources A, A, B give a Count of 2 and the
                    // selection is refused. Forms on A and A give 1, and dataSource is A.
                    var dataSources = forms.Select(sf => sf.DataSource).Distinct();
                    if (dataSources.Count() > 1)
                    {
                        await ChooseBox.ShowAsync("Выбранные отчеты должны находиться на одной БД", "Внимание",
                            icon: ChooseIcons.Warning, buttons: ChooseBoxButtons.Ok, cancellationToken: cancellationToken);
                        return;
                    }

                    var dataSource = dataSources.FirstOrDefault();
                    // Only the filtered forms, not the original selection, go to the
                    // "CONSOLIDATION" dialog, which blocks the view context and uses their common
                    // data source.
                    await OnValuesSelectingAsync(new SelectingViewEventArgs.Builder("CONSOLIDATION", forms)
                        .BlockingViewContext(ViewContext)
                        .MultiSelect()
                        .DataSource(dataSource).Build(), cancellationToken);
                }
                else
                    await ChooseBox.ShowAsync("Нет прав на консолидацию", "Внимание", icon: ChooseIcons.Warning, buttons: ChooseBoxButtons.Ok, cancellationToken: cancellationToken);
            }
            catch (Exception exception)
            {
                // Failures in loading rights or opening the dialog are saved and shown against the
                // presenter's DataSource, not the forms' own source.
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при консолидации", exception);
            }
        }

        /// <summary>
        ///     Консолидация.
        /// </summary>
        /// <param name="selectedValues"> Выбранные значения. </param>
        /// <param name="cancellationToken"> Токен. </param>
        private async Task ConsolidateAsync(DictionaryList selectedValues, CancellationToken cancellationToken)
        {
            // Only the first selected row is read, and only when its "CONTEXT" value is a
            // SavedFormConsolidationContext. Any other shape does nothing.
            if (selectedValues != null && selectedValues.Count > 0 &&
                selectedValues[0].TryGetValue("CONTEXT", out var contextObject) &&
                contextObject is SavedFormConsolidationContext context)
            {
                // Consolidation receives the Tasks dependency as well as the user accessor, along
                // with this presenter as owner.
                await ReportCalculationsPresenter.ConsolidateAsync(this, context, Tasks, SvodUserAccessor, cancellationToken);
            }
        }

        /// <summary>
        /// Создает и заполняет.
        /// </summary>
        /// <param name="savedForms"> Отчеты. </param>
        /// <param name="cancellationToken"> Токен. </param>
        private async Task TryCreateAndAutofillAsync(List<ISavedFormInfo> savedForms, CancellationToken cancellationToken)
        {
            // Uncreated forms are dropped silently as long as at least one created form remains.
            // For example, three selected forms with one template send two forms on. No rights are
            // loaded here.
            var forms = savedForms.Where(sf => sf.SavedFormLink > 0).ToList();
            if (forms.Count == 0)
            {
                await ChooseBox.ShowAsync("Автозаполнение недоступно для несозданных отчетов" + ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM ,
                    "Внимание", icon: ChooseIcons.Warning, buttons: ChooseBoxButtons.Ok, cancellationToken: cancellationToken);
                return;
            }

            // No data source is set on the builder and no single-database check is made before the
            // "CREATE_AND_AUTOFILL" dialog opens.
            await OnValuesSelectingAsync(new SelectingViewEventArgs.Builder("CREATE_AND_AUTOFILL", forms)
                .MultiSelect()
                .BlockingViewContext(ViewContext)
                .Build(), cancellationToken);
        }

        #region  Вспомогательные методы

        /// <summary>
        /// Создает и заполняет.
        /// </summary>
        private async Task CreateAndAutofillAsync(ReportCreateAndAutofillPresenter presenter, DictionaryList selectedValues, CancellationToken cancellationToken)
        {
            // All the work is delegated to the given presenter, with this list passed as the
            // owner.
            await presenter.CreateAndAutofillAsync(this, selectedValues, cancellationToken);
        }

        /// <summary>
        /// Вычисляет по маске.
        /// </summary>
        /// <param name="savedForms"> Отчеты. </param>
        /// <param name="cancellationToken"> Токен. </param>
        private async Task CalculateByMaskAsync(List<ISavedFormInfo> savedForms, CancellationToken cancellationToken)
        {
            // Only the created-form filter applies here. Writability and signing are not checked
            // before the mask dialog.
            var formsToCalculate = savedForms.Where(sf => sf.SavedFormLink > 0).ToList();
            if (formsToCalculate.Count == 0)
            {
                await ChooseBox.ShowAsync("Досчет недоступен для несозданных отчетов" + ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM,
                    "Внимание", icon: ChooseIcons.Warning, buttons: ChooseBoxButtons.Ok, cancellationToken: cancellationToken);
                return;
            }

            try
            {
                // The parameters of the filtered forms are loaded into the same list objects that
                // are then placed into the identifier, so the dialog receives the filled items.
                await TaskBuilder.FromAction(_ => Model.FillSavedForms(formsToCalculate))
                    .RunInViewContext(ViewContext, "Загрузка параметров...");

                // The mask calculation opens as a dialog. Its only input is the identifier holding
                // the created forms.
                await ReportCalculateByMaskPresenterRunner.OpenAndBuildAsync(
                    identifier: new ReportCalculateByMaskIdentifier { SavedForms = formsToCalculate },
                    frameType: FrameType.Dialog,
                    cancellationToken: cancellationToken);
            }
            catch (Exception exception)
            {
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при загрузке параметров", exception);
            }
        }

        /// <summary>
        /// Расчет отчётов в Смете.
        /// </summary>
        private async Task CalcReportsInSmetaAsync(List<ISavedFormInfo> savedForms, CancellationToken cancellationToken = default)
        {
            // No created-form check is made here. Every given form goes to the model, which
            // receives the progress reporter and token supplied by the task builder.
            try
            {
                var calcProtocol = await TaskBuilder.FromAsync<StringBuilder>(
                    async (progress, ct) => await Model.CalcReportsInSmetaAsync(savedForms, progress, ct))
                    .RunInViewContext(ViewContext, "Расчет в Смете...");

                // The protocol is shown as HTML only when it has text. A null or empty protocol
                // shows nothing, with no message.
                if (calcProtocol != null && calcProtocol.Length > 0)
                    View.ShowHtmlProtocol(calcProtocol.ToString());
            }
            catch (Exception exception)
            {
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при расчете в Смете", exception);
            }
        }

        /// <summary>
        /// Сведение.
        /// </summary>
        private async Task ReSvodAsync(ISavedFormInfo savedForm, CancellationToken cancellationToken)
        {
            // Svod works on a single form, so a template without a SavedFormLink is refused before
            // any period check.
            if (savedForm.SavedFormLink <= 0)
            {
                await ChooseBox.ShowAsync("Сведение недоступно для несозданного отчета" + ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM,
                    "Внимание", icon: ChooseIcons.Warning, buttons: ChooseBoxButtons.Ok, cancellationToken: cancellationToken);
                return;
            }
            var periods = Model.OutcomeIdentifier.Periods;
            // Svod needs exactly one period, because Periods[0] supplies the year, type and number
            // below. A null list, an empty list or two periods are all refused.
            if (periods == null || periods.Count != 1)
            {
                await ChooseBox.ShowAsync("Выберите один период", "Внимание", icon: ChooseIcons.Warning, buttons: ChooseBoxButtons.Ok, cancellationToken: cancellationToken);
                return;
            }

            try
            {
                // Rights are loaded for this one form only, by wrapping it in a one-item list so
                // that FillSavedForms can be reused.
                await TaskBuilder.FromAction(_ => Model.FillSavedForms(new List<ISavedFormInfo> { savedForm }))
                .RunInViewContext(ViewContext, "Проверка прав...");

                // Svod uses the same editability rule as consolidation: the form must be writable
                // and unsigned, and its status must allow editing.
                if (!savedForm.IsWrite ||
                    savedForm.IsSigned ||
                    !Model.Statuses.IsStatusEdited(savedForm.SavedFormStatusLink))
                {
                    await ChooseBox.ShowAsync("Нет прав на свод", "Внимание", icon: ChooseIcons.Warning, buttons: ChooseBoxButtons.Ok, cancellationToken: cancellationToken);
                    // After the warning, the list view is brought back to the foreground before
                    // returning.
                    ViewContext.BringToForeground(null, false);
                    return;
                }

                // The period fields come from the single period through SafeType and SafeNumber.
                // Overwrite is set to true for every call, and the form's own DataSource is used
                // rather than the presenter's.
                var context = new SvodCalculationContext
                {
                    SvodType = ReportSvodType.SingleForm,
                    Year = Model.OutcomeIdentifier.Periods[0].Year,
                    PeriodType = (int)Model.OutcomeIdentifier.Periods[0].SafeType,
                    PeriodNumber = Model.OutcomeIdentifier.Periods[0].SafeNumber,
                    SavedFormLink = savedForm.SavedFormLink,
                    Overwrite = true,
                    DataSource = savedForm.DataSource
                };

                await SavedFormSvodPresenter.SvodAsync(this, context, cancellationToken);
            }
            catch (Exception exception)
            {
                // After an error, the list view is also brought back to the foreground, just as it
                // is after the rights warning.
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при сведении отчета", exception);
                ViewContext.BringToForeground(null, false);
            }
        }
        #endregion

        #region  Конструкторы

        /// <summary>
        /// The constructor only hands the dependencies to the base class. The properties below read
        /// Deps on each access and store nothing themselves.
        /// </summary>
        protected ReportTaskListPresenter(ReportTaskListPresenterDeps<TViewInterface, TModel> deps)
            : base(deps) { }

        #endregion

        #region  Свойства

        /// <summary>
        /// ПД печати.
        /// </summary>
        private ReportPrinterTasks ReportPrinterTasks => Deps.ReportPrinterTasks;

        /// <summary>
        /// Задача для работы с eARхив.
        /// </summary>
        private EArchiveTasks EArchiveTasks => Deps.EArchiveTasks;

        /// <summary>
        /// ПД печати.
        /// </summary>
        protected SavedFormTasks SavedFormTasks => Deps.SavedFormTasks;

        /// <summary>
        /// ПД Отчет.
        /// </summary>
        private SavedFormCheckKSTasks SavedFormCheckKsTasks => Deps.SavedFormCheckKsTasks;

        /// <summary>
        /// Задачи отчетов.
        /// </summary>
        private Tasks.Tasks Tasks => Deps.Tasks;

        /// <summary>
        /// Поиск <see cref="ReportNavigationPresenter" />.
        /// </summary>
        private IUiSeeker<ReportNavigationPresenter> ReportNavigationSeeker => Deps.ReportNavigationSeeker;

        /// <summary>
        /// Запускает экспорт данных из бюджетного отчета.
        /// </summary>
        private UiDataRunner<SavedFormBatchExportPresenter> SavedFormBatchExportPresenterRunner => Deps.SavedFormBatchExportPresenterRunner;

        /// <summary>
        /// Запускает загрузку данных из eBudget в SQL.
        /// </summary>
        private UiDataRunner<EbudgetReportLoadPresenter> EbudgetReportLoadPresenterRunner => Deps.EbudgetReportLoadPresenterRunner;

        /// <summary>
        /// Запускает валидацию и формирование для выгрузки из программного комплекса форм годовой отчетности об исполнении бюджетов бюджетной системы Российской Федерации (ф.0503117, 0503317)
        /// </summary>
        private UiDataRunner<ReportOutputFormPresenter> ReportOutputFormPresenterRunner => Deps.ReportOutputFormPresenterRunner;

        /// <summary>
        /// Модель запуска <see cref="ReportCalculateByMaskPresenter"/>.
        /// </summary>
        private UiDataRunner<ReportCalculateByMaskPresenter> ReportCalculateByMaskPresenterRunner => Deps.ReportCalculateByMaskPresenterRunner;

        /// <summary>
        /// Модель запуска <see cref="CompareTablesPresenter"/>.
        /// </summary>
        private UiDataRunner<CompareTablesPresenter> CompareTablesPresenterRunner => Deps.CompareTablesPresenterRunner;

        /// <summary>
        /// Модель запуска <see cref="SavedFormShowCommentsPresenter"/>.
        /// </summary>
        private UiDataRunner<SavedFormShowCommentsPresenter> SavedFormShowCommentsPresenterRunner => Deps.SavedFormShowCommentsPresenterRunner;

        #endregion

        #region BasePresenter<BaseView>

        protected override void SubscribeToViewEvents()
        {
            // The base subscriptions are made first, and then the operation handler is attached.
            base.SubscribeToViewEvents();
            View.ExecuteOperationAsync += View_ExecuteOperationAsync;
        }

        protected override void UnsubscribeFromViewEvents()
        {
            // Unsubscribing mirrors the subscribe order: the own handler is detached before the
            // base class detaches its handlers.
            View.ExecuteOperationAsync -= View_ExecuteOperationAsync;
            base.UnsubscribeFromViewEvents();
        }

        #endregion

        #region IBasePresenter

        /// <summary>
        /// Возвращает ПД навигации.
        /// </summary>
        /// <param name="cancellationToken"> Токен. </param>
        public virtual async Task<ReportNavigationPresenter> GetNavigationPresenterAsync(CancellationToken cancellationToken)
        {
            // SingleForm, Forms and Assignment are kept as they are, and every other navigation
            // mode maps to Periods. For example, Assignment stays Assignment, while any mode
            // outside those three yields Periods.
            var mode = Model.OutcomeIdentifier.NavigationMode is ReportNavigationMode.SingleForm
                or ReportNavigationMode.Forms ||
                       Model.OutcomeIdentifier.NavigationMode == ReportNavigationMode.Assignment
                ? Model.OutcomeIdentifier.NavigationMode
                : ReportNavigationMode.Periods;

            // The navigation instance is fetched for the presenter's DataSource and the mapped
            // mode.
            return await ReportNavigationPresenter.GetInstanceAsync(DataSource, mode, cancellationToken);
        }

        /// <summary>
        /// Возвращает представление навигации.
        /// </summary>
        /// <param name="cancellationToken"> Токен. </param>
        public virtual async Task<IReportNavigationView> GetNavigationViewAsync(CancellationToken cancellationToken)
        {
            var navigationPresenter = await GetNavigationPresenterAsync(cancellationToken);
            // If no navigation presenter is found, null is returned instead of a view.
            return navigationPresenter?.View;
        }

        public override async Task OnReloaded(CompleteState completeState, IViewState viewState, CancellationToken cancellationToken = default)
        {
            // A cancelled reload returns before the base handler runs, so none of the base reload
            // work happens.
            if (cancellationToken.IsCancellationRequested)
                return;

            await base.OnReloaded(completeState, viewState, cancellationToken);
        }

        protected override async Task OnClosed(CancellationToken cancellationToken)
        {
            // The navigation model is matched on the list's raw NavigationMode, without the
            // Periods mapping that GetNavigationPresenterAsync applies.
            var key = await ModelSeeker.FindModelKeyAsync<ReportNavigationModel>(
                predicateKey: key => key.OutcomeID is ReportNavigationIdentifier navigationIdentifier &&
                                     navigationIdentifier.Mode == Model.OutcomeIdentifier.NavigationMode,
                cancellationToken: cancellationToken);

            if (key != null)
            {
                // If a matching key is found, that navigation presenter's view is closed before
                // the base close logic runs.
                var navigationPresenter = await ReportNavigationSeeker.FindPresenterAsync(k => k.Equals(key), cancellationToken);
                if (navigationPresenter != null)
                {
                    var navigationView = navigationPresenter.View;
                    if (navigationView != null)
                        await navigationView.CloseViewAsync(cancellationToken);
                }
            }

            await base.OnClosed(cancellationToken);
        }
        #endregion

        public async Task AutoReloadAsync(ViewShowMode? showMode = null,
            bool autoReload = true,
            CancellationToken cancellationToken = default)
        {
            // An initialised view is reloaded in place. Otherwise the presenter is opened with the
            // requested show mode and load mode.
            if (View.IsInited)
            {
                // The bar selection, the auto-reload command and the loading flag are all set
                // before ShowMode changes and the data is reloaded.
                await View.SetBarSelectedIndexesAsync(true, cancellationToken);
                Model.AutoReloadCommand(autoReload);
                View.SetDataLoading(true);

                // ShowMode is changed before RunCoreAsync, so the reload uses the new mode.
                if (showMode.HasValue)
                    Model.OutcomeIdentifier.ShowMode = showMode.Value;

                var completeState = await RunCoreAsync(default, false, true, cancellationToken);
                // The reload result is passed to OnReloaded with a null view state.
                await OnReloaded(completeState, null, cancellationToken);
            }
            else
            {
                if (showMode.HasValue)
                    Model.OutcomeIdentifier.ShowMode = showMode.Value;

                // When autoReload is false, Model.Mode keeps its current value for the first open.
                if (autoReload)
                    Model.Mode = LoadOutcomeMode.AutoReload;

                await OpenPresenterAsync(cancellationToken);
            }
        }
    }
}
