/*
 * Scheduled check for new report versions in the EB source, per configured period and per checked
 * row of the EB_DICT_REPORTS model. It uses the same empty-period guard as the report load task.
 * The model is then built and initialized in link-only mode, and the rows whose CHECKED is 1 after
 * the update are collected. For each period end, each such row is loaded by OKTMO and CODE_REESTR,
 * then a mail is sent for that row and period. The first result that is not Done is copied into
 * the task state and stops the whole run.
 */
namespace Allabex.Svod.DomainPresenters.Tasks
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Allabex.Core;
    using Allabex.Core.DomainModels.TaskScheduler;
    using Allabex.Core.DomainModels.Triggers;
    using Allabex.Svod.DomainModels.Scheduler;
    using Allabex.Svod.DomainModels;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
    using Allabex.Svod.Utils.Enums;
    using Allabex.Svod.Utils.Settings.Report.SavedForm;
    using Allabex.Svod.Utils.Utils;
    using Allabex.TaskSchedulerService.Common.Tasks;
    using Allabex.Utilities;
    using TriggerAttribute = Allabex.Core.DomainModels.TaskScheduler.TaskSchedulerAttribute;
    using Allabex.Svod.DomainModels.EOD;

    /// <summary>
    /// TriggerAttribute is an alias of TaskSchedulerAttribute, so this registers the task with the
    /// scheduler like the other tasks.
    /// </summary>
    [TriggerAttribute("LoadReportsVersionFromEB", "Проверка новых версий отчетов в ЕПБС", "Проверка новых версий отчетов в ЕПБС"
        , new Type[] { typeof(ScheduledTrigger) }, typeof(EBLoadReportSettings))]
    public class LoadReportsVersionFromEbTask : SvodSchedulerTask<EBLoadReportSettings>
    {
        #region Constructors

        public LoadReportsVersionFromEbTask(SvodSchedulerTaskDeps<EBLoadReportSettings> deps) : base(deps)
        {
        }

        #endregion Constructors

        #region ex-console-methods

        /// <inheritdoc />
        public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
        {
            // With no period rows, the run ends as Complete before any model is resolved.
            if (this.TaskSettings.Periods == null || this.TaskSettings.Periods.Rows.Count == 0)
            {
                this.TaskState.ResultText = "Не задан период для загрузки отчетов";
                this.TaskState.ResultType = TaskResultType.Complete;
                return;
            }

            var ebudgetLoadModel = await SvodStaticModelProvider.ResolveModelAsync<EbudgetReportLoadModel>(DataSource, "EB_DICT_REPORTS", new BaseDictionaryIdentifier(), cancellationToken).ConfigureAwait(false);
            await ebudgetLoadModel.BuildAsync(null, cancellationToken).ConfigureAwait(false);
            // Initialization comes after Build and before the column update and the loop, all on
            // the same model instance.
            await ebudgetLoadModel.InitializeAsync(EbudgetReportLoadType.LinkOnly, cancellationToken).ConfigureAwait(false);
            // Only the first table is updated here. The filter below keeps the rows whose CHECKED
            // converts to 1 after this call.
            DataSetUtils.UpdateField(ebudgetLoadModel.DataSet.Tables[0], "CHECKED", 0, 1);

            List<DateTime> periodsEnds = TaskSettings.Periods.AsEnumerable().Select(periodRow => Allabex.Core.Utils.DateUtils.GetPeriodEnd(DataSetUtils.GetValue<int>(periodRow, "PERIOD_TYPE"), DataSetUtils.GetValue<int>(periodRow, "PERIOD_NUMBER"), DataSetUtils.GetValue<int>(periodRow, "YEAR")).AddDays(1)).ToList();
            // The row list is taken once and reused for every period.
            List<DataRow> oktmoRows = ebudgetLoadModel.DataSet.Tables[0].Select().Where(row => row["CHECKED"].ConvertToInt() == 1).ToList();
            // When every load returns Done, this method writes nothing to TaskState.
            foreach (DateTime period in periodsEnds)
            {
                // Reset for each period. If there are no checked rows, res stays this new state,
                // and the check after the inner loop sees its initial ResultType.
                TaskState res = new TaskState();
                foreach (DataRow oktmoRow in oktmoRows)
                {
                    string sOktmo = DataSetUtils.GetString(oktmoRow, "OKTMO");
                    string codeReestr = DataSetUtils.GetString(oktmoRow, "CODE_REESTR");
                    // Called once per period and row, in period order and then row order. Two
                    // periods and three checked rows give up to six loads.
                    res = await ebudgetLoadModel.LoadReportsVersionFromEBAsync(period, sOktmo, codeReestr, cancellationToken).ConfigureAwait(false);

                    // если не выполнено(ошибка валидации: в периоде уже есть утвержденные/Нет отчетвов для обновления) - выходим
                    if (res.ResultType != TaskResultType.Done)
                    {
                        // The failing row's text and type become the task result. Mails already
                        // sent for earlier rows and periods stay sent, and all later loads and
                        // mails are skipped.
                        TaskState.ResultText = res.ResultText;
                        TaskState.ResultType = res.ResultType;
                        return;
                    }
                    
                    // The mail goes out only after this row's load has returned Done for this
                    // period.
                    await ebudgetLoadModel.SendMailAsync(oktmoRow, period, cancellationToken).ConfigureAwait(false);
                }
                // если не выполнено(ошибка валидации: в периоде уже есть утвержденные/Нет отчетвов для обновления) - выходим
                if (res.ResultType != TaskResultType.Done)
                    return;
            }
        }

        #endregion ex-console-methods
    }
}
