using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Structures.Report.TaskList;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using System.Data;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
    /// <summary>
    /// Презентер группы объектов задач "Задачи исполнителя".
    /// </summary>
    /// <typeparam name="TViewInterface">Класс-заглушка представления группы объектов задач.</typeparam>
    /// <typeparam name="TModel">Класс-заглушка модели группы объектов задач.</typeparam>
    public abstract partial class ReportTaskListPresenter<TViewInterface, TModel> : BaseDictionaryPresenter<TViewInterface, TModel, ReportTaskListPresenterDeps<TViewInterface, TModel>>
        where TViewInterface : IReportTaskListView
        where TModel : IReportTaskListModel
    {

        /// <summary>
        /// Событие обработки операции со статистическими операциями.
        /// </summary>
        /// <param name="args">Параметры события.</param>
        /// <param name="ct">Токен отмены операции.</param>
        protected virtual async Task OnReportGroupOperationEventAsync(SavedFormsOperationEventArgs args, CancellationToken ct)
        {
            // With no selected forms, the list stays empty and an empty STATUSES entry is still
            // added.
            var statuses = new List<int>();

            for (int i = 0; i < args.SavedForms.Count; i++)
            {
                if (Model.Settings.UseBPMS && args.SavedForms[i].BpmsStatusLink != 0)
                {
                    var availableStatuses = await Model.GetAvailableBPMSStatusesAsync(args.SavedForms[i], ct);
                    statuses.AddRange(availableStatuses);
                    // Intersection by occurrence count: a status survives only if it has now
                    // appeared once for every form so far (i + 1 times). For example, with three
                    // forms each returning status 7, its count reaches 3 on the third form and it
                    // is kept. A status missing from one form falls behind by one and is dropped.
                    // This assumes no single form returns the same status twice.
                    var snapshot = statuses.ToList();
                    statuses.RemoveAll(link => !(snapshot.Count(s1 => s1 == link) == i + 1));
                }
                else
                {
                    var tl = await Model.GetFormRightsAsync(args.SavedForms[i], ct);
                    foreach (var item in tl.Statuses)
                    {
                        if (item.Value)
                        {
                            // The first form seeds the list with its allowed statuses. Later forms
                            // never add anything, they only remove what they forbid, so the result
                            // is the common subset.
                            if (i == 0)
                                statuses.Add(item.Key);
                        }
                        else
                        {
                            // A status that a later form simply omits from tl.Statuses stays in
                            // the list; only statuses listed with a false value are removed.
                            // Mixing this branch with the BPMS branch across forms makes the count
                            // rule above see uneven counts.
                            if (i != 0)
                                statuses.Remove(item.Key);
                        }
                    }
                }
            }

            // Add throws if Additional already holds STATUSES, so each args instance can carry the
            // result only once.
            args.Additional.Add("STATUSES", statuses);
        }

        /// <summary>
        /// Возвращает строку статусов, на которые возможно установить выделенные статистические формы.
        /// </summary>
        /// <param name="forms">Выделенные статистические формы.</param>
        /// <param name="statusTo">Статус, на статус необходимо сменить.</param>
        /// <param name="ct">Токен отмены операции.</param>
        protected virtual async Task<ChangeStatusResult> OnGetChangeStatusLinksAsync(List<ISavedFormInfo> forms, int statusTo, CancellationToken ct)
        {
            return await Model.GetChangeStatusLinksAsync(forms, statusTo, ct);
        }

        /// <summary>
        /// Сменить статус выделенных статистических форм.
        /// </summary>
        /// <param name="note">Примечание.</param>
        /// <param name="ct">Токен отмены операции.</param>
        protected virtual async Task<SvodSaveResult> OnChangeStatusAsync(string note, CancellationToken ct)
        {
            return await Model.ChangeStatusesAsync(note, ct);
        }

        /// <summary>
        /// Событие сравнения выбранных статистических форм.
        /// </summary>
        /// <param name="savedForms">Выбранные статистические формы.</param>
        /// <param name="ct">Токен отмены операции.</param>
        protected virtual async Task<string> OnCompareReportFormAsync(List<SavedFormOpenInfo> savedForms, CancellationToken ct)
        {
            var links = savedForms.Select(f => f.SavedFormLink).ToList();
            
            // The data source of the first form is used for the whole comparison, so an empty list
            // throws here.
            var comparedData = await LoadDataProxy.CompareReportsAsync(savedForms[0].DataSource, links, ct);
            // Rows are joined in ORDER sequence into one HTML string. An empty table yields an
            // empty string, and a null table yields null.
            return comparedData?.Select().OrderBy(r => r["ORDER"]).Select(r => r.GetString("HTML")).Aggregate(string.Empty, (s, e) => s + e);
        }

        /// <summary>
        /// Событие отправки уведомления о задачах.
        /// </summary>
        /// <param name="treeLinks">Cписок пар &lt;ссылка на строковую взвещенную группу, ссылка на задачу согласования&gt;.</param>
        /// <param name="date">Дата.</param>
        /// <param name="period">Период.</param>
        /// <param name="tasks">Список ссылок на все задачи.</param>
        /// <param name="args">Параметры события.</param>
        /// <param name="ct">Токен отмены операции.</param>
        protected virtual async Task OnSendNotificationAsync(List<KeyValuePair<int, int>> treeLinks, DateTime date, Period period, List<int> tasks, SavedFormsOperationEventArgs args, CancellationToken ct)
        {
            if (SvodApplication.HasExternalSources)
            {
                // A fresh map is built and filled on every call, so each notification reads the
                // current source mapping.
                var map = Deps.SvodDataSourceMapFactory.Invoke();
                await map.FillAsync(DataSource, ct);

                var dic = new Dictionary<DataSource, List<KeyValuePair<int, int>>>();
                // When treeLinks is null, nothing is grouped and no notifications are sent in this
                // branch. The branch below passes null straight through.
                if (treeLinks != null)
                {
                    foreach (var item in treeLinks)
                    {
                        var source = await map.GetDataSourceAsync(DataSource, item.Key, item.Value, ct);
                        // Pairs are grouped by their resolved data source, so each source gets a
                        // single CreateNotificationsAsync call covering all of its pairs.
                        if (dic.TryGetValue(source, out List<KeyValuePair<int, int>> vs))
                            vs.Add(new KeyValuePair<int, int>(item.Key, item.Value));
                        else
                            dic[source] = [new(item.Key, item.Value)];
                    }
                }

                foreach (var item in dic)
                {
                    // The full tasks list goes to every source; only the tree pairs are split by
                    // source.
                    await LoadDataProxy.CreateNotificationsAsync(item.Key, item.Value, date, period, tasks, args.OperationCode, ct);
                }
            }
            else
            {
                await LoadDataProxy.CreateNotificationsAsync(DataSource, treeLinks, date, period, tasks, args.OperationCode, ct);
            }
        }

        /// <summary>
        /// Заполняет статистические формы и возвращает те из них, для которых возможна отмена подписания.
        /// </summary>
        /// <param name="savedForms">Заполняемый список статистических форм.</param>
        /// <param name="ct">Токен отмены операции.</param>
        protected virtual List<SavedFormCheckKSInfo> OnGetFormsToCancelSign(List<SavedFormCheckKSInfo> savedForms, CancellationToken ct)
        {
            // The forms are filled in place before filtering, so the returned items are the same
            // objects as those in the caller's list.
            Model.FillSavedForms<SavedFormCheckKSInfo>(savedForms);
            // A form qualifies only if it is saved (positive link), writable, not already signed,
            // and its status counts as edited within Model.Statuses.
            return savedForms.Where(savedForm => savedForm.SavedFormLink > 0 && savedForm.IsWrite && !savedForm.IsSigned && Utils.Utils.SavedFormStatusUtils.IsStatusEdited(Model.Statuses, savedForm.SavedFormStatusLink)).ToList();
        }

        /// <summary>
        /// Событие аннулирования подписей статистических форм.
        /// </summary>
        /// <param name="formsToUnsign">Статистические формы для аннулирования подписи.</param>
        /// <param name="progress">Интерфейс для отправки обновления прогресса операции.</param>
        /// <param name="ct">Токен отмены операции.</param>
        protected virtual async Task<SvodSaveResult> OnUnsignSignatureAsync(List<ISavedFormInfo> formsToUnsign, IProgress<ProgressInfo> progress, CancellationToken ct)
        {
            return await Model.UnsignFormsAsync(formsToUnsign, progress, ct);
        }
    }
}
