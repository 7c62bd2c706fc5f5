/*
 * Runs the task-list operations that create notifications, import from a service, sign and unsign
 * saved forms, and print or preview them. Each operation first checks its input, such as a single
 * selected period or at least one saved form whose SavedFormLink is above zero. If a check fails,
 * it shows a warning box and returns. The heavier work runs through TaskBuilder and
 * RunInViewContext with a progress caption, and then the list is reloaded or a protocol is shown.
 * Exceptions are caught and passed to ExceptionUtils.SaveAndShowError. The signing overrides cast
 * the context to EdsSavedFormSignContext, the type that TryEdsSignAsync builds for the
 * MultipleSign schema.
 */
#nullable enable
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.Utils.Structures.EDS;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.Utils.Enums;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Multithreading;
using Allabex.Core.Utils;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Views.UI.Abstract;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System;
using System.Threading.Tasks;
using System.Threading;
using Allabex.Utilities;
using DataSource = Allabex.Core.Data.DataSource;
using Allabex.Core.Data;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{

    public abstract partial class ReportTaskListPresenter<TViewInterface, TModel> : BaseDictionaryPresenter<TViewInterface, TModel, ReportTaskListPresenterDeps<TViewInterface, TModel>>
        where TViewInterface : IReportTaskListView
        where TModel : IReportTaskListModel
    {
        /// <summary>
        /// Gathers a filter state, a period, organisation and budget links, a date and the checked
        /// task links, then asks LoadDataProxy to create notifications and reloads the list.
        /// </summary>
        private async Task CreateNotificationsAsync(SavedFormsOperationEventArgs args, CancellationToken cancellationToken)
        {
            // A filter state passed in the event arguments takes priority; the navigation view is
            // asked only when none was passed.
            var viewState = args.GetAdditional<ReportFilterViewState?>("VIEW_STATE", null);
            if (viewState == null)
            {
                var nav = await GetNavigationViewAsync(cancellationToken);
                if (nav != null)
                    viewState = nav.GetFilterViewState();
            }
            // If neither source provides a filter state, the method returns without showing any
            // message.
            if (viewState == null)
                return;
            // Notifications are built for exactly one period, so any other number of selected
            // periods is refused before any work starts.
            if (viewState.Periods.Count != 1)
            {
                await ChooseBox.ShowAsync("Выберите один период", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);
                return;
            }
            // Exactly one period is present at this point.
            var period = viewState.Periods[0];
            // The "all periods" flag must be cleared, because a single concrete period is passed
            // on to LoadDataProxy.
            if (period.AllPeriods)
            {
                await ChooseBox.ShowAsync("Снимите галочку 'Все периоды'", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);
                return;
            }
            // The operation code CREATE_NOTIFICATION2 uses TreeLinks, and every other code uses
            // TreeLinksForNotification. Each organisation key with its list of nullable budget
            // values is flattened into pairs of (budget, organisation), with a null budget
            // becoming 0. For example, {5: [12, null]} gives (12, 5) and (0, 5).
            List<KeyValuePair<int, int>> treeLinks = string.Equals(args.OperationCode, "CREATE_NOTIFICATION2")
                ? viewState.TreeLinks.SelectMany(org => org.Value, (org, budg) => new KeyValuePair<int, int>(budg ?? 0, org.Key)).ToList()
                : viewState.TreeLinksForNotification.SelectMany(org => org.Value, (org, budg) => new KeyValuePair<int, int>(budg ?? 0, org.Key)).ToList();
            // The date falls back to today when the arguments carry none.
            var date = args.GetAdditional<DateTime>("DATE", DateTime.Today);
            var rows = View.GetCheckedRows(false);
            // Each checked row contributes its LINK_TASK value as an int; with no checked rows an
            // empty list is passed on.
            var tasks = rows.Length > 0 ? rows.Select(r => Convert.ToInt32(r["LINK_TASK"])).ToList() : new List<int>();
            try
            {
                await TaskBuilder.FromAsync(async ct =>
                {
                    // With external sources, the links are split by the data source each one
                    // resolves to, and LoadDataProxy is called once per data source. Without them,
                    // all links go in a single call against the presenter's DataSource.
                    if (SvodApplication.HasExternalSources)
                    {
                        var dataSourceMap = Deps.SvodDataSourceMapFactory();
                        // The map is filled from the current DataSource before any link is looked
                        // up in it.
                        await dataSourceMap.FillAsync(DataSource, ct);
                        Dictionary<DataSource, List<KeyValuePair<int, int>>> dict = new Dictionary<DataSource, List<KeyValuePair<int, int>>>();
                        if (treeLinks != null)
                        {
                            foreach (var link in treeLinks)
                            {
                                var ds = await dataSourceMap.GetDataSourceAsync(DataSource, link.Key, link.Value, ct);
                                // This groups links by their resolved source. If (12, 5) and (0,
                                // 5) both resolve to source A, the result is dict[A] = [(12, 5),
                                // (0, 5)].
                                if (dict.TryGetValue(ds, out var links))
                                {
                                    links.Add(new KeyValuePair<int, int>(link.Key, link.Value));
                                }
                                else
                                {
                                    dict[ds] = new List<KeyValuePair<int, int>>
                                    {
                                        new KeyValuePair<int, int>(link.Key, link.Value),
                                    };
                                }
                            }
                        }
                        // When there are no tree links the dictionary stays empty and no
                        // notifications are requested.
                        foreach (var keyValuePair in dict)
                        {
                            await LoadDataProxy.CreateNotificationsAsync(keyValuePair.Key, keyValuePair.Value, date, period, tasks, args.OperationCode, ct);
                        }
                    }
                    else
                        await LoadDataProxy.CreateNotificationsAsync(DataSource, treeLinks, date, period, tasks, args.OperationCode, ct);
                }).RunInViewContext(ViewContext, "Создание уведомлений...");
                // The list is reloaded only after the background work finishes without an
                // exception; on failure the catch below runs instead.
                await ReloadAsync(cancellationToken: cancellationToken);
            }
            catch (Exception ex)
            {
                // The exception's own message is what the user sees here.
                ExceptionUtils.SaveAndShowError(DataSource, ex.Message, ex);
            }
        }

        private async Task ImportFromServiceBudgetAsync(SavedFormsOperationEventArgs args, CancellationToken cancellationToken)
        {
            // Each of the three values falls back to a default when the event arguments lack it;
            // the work itself is delegated to SavedFormTasks with this presenter.
            DateTime beginDate = args.GetAdditional<DateTime>("DATE_BEGIN", DateTime.Today);
            DateTime endDate = args.GetAdditional<DateTime>("DATE_END", DateTime.Today);
            string maket = args.GetAdditional<string>("MAKET", "");
            await SavedFormTasks.ImportServiceIXTERENAsync(this, beginDate, endDate, maket, cancellationToken);
        }

        public async Task TryEdsSignAsync(List<ISavedFormInfo> savedForms, CancellationToken cancellationToken)
        {
            // Only forms whose SavedFormLink is above zero can be signed; when none qualify the
            // user is warned and nothing is signed.
            var saveFormToSign = savedForms.Where(sf => sf.SavedFormLink > 0).ToList();
            if (saveFormToSign.Count == 0)
            {
                await ChooseBox.ShowAsync("Подписание недоступно для несозданных отчетов" + ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM, "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);
                return;
            }
            
            // MultipleSign goes through the shared sign-objects flow with a context holding the
            // filtered forms. Every other schema fills the model with the full, unfiltered list
            // and raises a SAVED_FORM_SIGN_MODEL selection carrying only the filtered forms.
            switch (Model.Settings.ReportEdsSchema)
            {
                case ReportEdsSchema.MultipleSign:
                    var signContext = new EdsSavedFormSignContext { SavedForms = saveFormToSign };
                    await TrySignObjectsAsync(signContext, cancellationToken);
                    break;
                default:
                    Model.FillSavedForms(savedForms);
                    await OnValuesSelectingAsync(new SelectingViewEventArgs("SAVED_FORM_SIGN_MODEL", saveFormToSign), cancellationToken);
                    break;
            }
        }

        public override async Task FillSignContextAsync(EdsSignContext context, CancellationToken cancelationToken)
        {
            // The cast throws if a context other than EdsSavedFormSignContext reaches this
            // override.
            await Model.FillSignContextAsync((EdsSavedFormSignContext)context, cancelationToken);
        }

        public override async Task OnSignObjectsCompletedAsync(SvodSaveResult saveResult, EdsSignContext signContext, CancellationToken cancellationToken)
        {
            // The base handling runs first. A null result then shows nothing, a result with
            // ErrorID 0 also refreshes the signed forms from the server, and any non-null result
            // has its OutputMessage shown as a protocol.
            await base.OnSignObjectsCompletedAsync(saveResult, signContext, cancellationToken);
            if(saveResult is not null)
            {
                if (saveResult.ErrorID == 0)
                {
                    await UpdateListFromServerAsync(((EdsSavedFormSignContext)signContext).SavedForms, cancellationToken);
                }

                View.ShowHtmlProtocol(saveResult.OutputMessage);
            }
        }

        private async Task TryEdsUnsignAsync(List<ISavedFormInfo> savedForms, CancellationToken cancellationToken)
        {
            // As with signing, only forms whose SavedFormLink is above zero are sent for
            // unsigning.
            var formsToUnsign = savedForms.Where(sf => sf.SavedFormLink > 0).ToList();
            if (formsToUnsign.Count == 0)
            {
                await ChooseBox.ShowAsync("Снятие подписи недоступно для несозданных отчетов" + ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM, "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);
                return;
            }

            try
            {
                var result = await TaskBuilder.FromAsync<SvodSaveResult>(async (p, ct) =>
                {
                    var res = await Model.TryUnsignSavedFormsAsync(formsToUnsign, p, ct);
                    return res;
                }).RunInViewContext(ViewContext, "Снятие подписи...");
                // A null result from the model is treated as a refusal: a fixed message is shown
                // and the list is not reloaded.
                if (result is not null)
                {
                    // A protocol is shown only when it is non-empty, but the list is reloaded
                    // either way.
                    if (!result.Protocol.IsNullOrDBNullOrEmpty())
                        View.ShowHtmlProtocol(result.Protocol);

                    await ReloadAsync(cancellationToken: cancellationToken);
                }
                else
                {
                    View.ShowHtmlProtocol("Снятие подписи запрещено");
                }

            }
            catch (Exception ex)
            {
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при снятии подписи", ex);
            }
        }

        public override void AfterSignObjects(EdsSignContext signContext)
        {
            // The signed data is recorded using the EDS settings from the model before the base
            // class continues its handling.
            ReportTaskListModel.SignData(signContext, Model.Settings.GetEdsSignSettings());
            base.AfterSignObjects(signContext);
        }

        private async Task PrintReportsAsync(List<ISavedFormInfo> savedForms, CancellationToken cancellationToken)
        {

            // The pre-check skips null entries and asks for at least one form whose SavedFormLink
            // is above zero.
            if (savedForms.Where(sf => sf != null && sf.SavedFormLink > 0).ToList().Count == 0)
            {
                await ChooseBox.ShowAsync("Печать невозможна для несозданных отчетов" + ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM, "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);
                return;
            }
            try
            {
                List<ISavedFormInfo>? result = await TaskBuilder.FromFunc<List<ISavedFormInfo>?>((ct) =>
                {
                    // The filter reads SavedFormLink and IsPrint after Model.FillSavedForms has
                    // run on the same list, so only forms that pass both after filling are
                    // printed.
                    Model.FillSavedForms(savedForms);
                    return savedForms.Where(sf => sf.SavedFormLink > 0 && sf.IsPrint).ToList();
                }).RunInViewContext(ViewContext, "Печать отчетов...");
                // An empty or null result is reported as missing print rights rather than as an
                // error.
                if (result != null && result.Count > 0)
                {
                    await OnValuesSelectingAsync(new SelectingViewEventArgs("PRINT_REPORTS", result), cancellationToken);
                }
                else
                {
                    await ChooseBox.ShowAsync("Нет прав на печать форм", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);
                }
            }
            catch (Exception ex)
            {
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при печати отчетов", ex);
            }
        }

        /// <summary>
        /// Follows the same steps as PrintReportsAsync, but raises PREVIEW_REPORTS and uses its own
        /// messages. Its pre-check does not skip null entries.
        /// </summary>
        private async Task PreviewReportsAsync(List<ISavedFormInfo> savedForms, CancellationToken cancellationToken)
        {
            if (savedForms.Where(sf => sf.SavedFormLink > 0).ToList().Count == 0)
            {
                await ChooseBox.ShowAsync("Предварительный просмотр невозможен для несозданных отчетов" + ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM, "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);
                return;
            }
            try
            {
                List<ISavedFormInfo>? result = await TaskBuilder.FromFunc<List<ISavedFormInfo>?>((ct) =>
                {
                    Model.FillSavedForms(savedForms);
                    // As with printing, only filled forms that have a SavedFormLink above zero and
                    // IsPrint set are previewed.
                    return savedForms.Where(sf => sf.SavedFormLink > 0 && sf.IsPrint).ToList();
                }).RunInViewContext(ViewContext, "Предварительный просмотр...");
                if (result != null && result.Count > 0)
                {
                    await OnValuesSelectingAsync(new SelectingViewEventArgs("PREVIEW_REPORTS", result), cancellationToken);
                }
                else
                {
                    await ChooseBox.ShowAsync("Нет прав на предварительный просмотр", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);
                }
            }
            catch (Exception ex)
            {
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка в предварительном просмотре", ex);
            }
        }
    }
}
