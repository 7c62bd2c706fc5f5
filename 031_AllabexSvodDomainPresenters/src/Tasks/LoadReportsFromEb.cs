/*
 * Scheduled load of reports from the EB source for the periods listed in EBLoadReportSettings. A
 * run with no periods ends at once as Complete with a message. Otherwise it resolves and builds
 * the EB_DICT_REPORTS load model, updates the check columns of its first two tables, and turns
 * each period row into the day after that period's end. Those dates go to the model's automatic
 * load, and the model's result text and type are copied into the task state.
 */
namespace Allabex.Svod.DomainPresenters.Tasks
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Allabex.Core.DomainModels.TaskScheduler;
    using Allabex.Core.DomainModels.Triggers;
    using Allabex.Svod.DomainModels.Dictionary.Abstract;
    using Allabex.Svod.DomainModels.Scheduler;
    using Allabex.Svod.DomainModels;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
    using Allabex.Svod.Utils.Enums;
    using Allabex.Svod.Utils.Settings.Report.SavedForm;
    using Allabex.Svod.Utils.Utils;
    using Allabex.TaskSchedulerService.Common.Tasks;
    using Allabex.Utilities;
    using Allabex.Svod.DomainModels.EOD;

    /// <summary>
    /// Загрузка отчетов из ЕПБС
    /// </summary>
    [TaskScheduler("LoadReportsFormEB", "Загрузка отчетов из ЕПБС", "Загрузка отчетов из ЕПБС", new Type[] { typeof(ScheduledTrigger) }, typeof(EBLoadReportSettings))]
    public class LoadReportsFromEb : SvodSchedulerTask<EBLoadReportSettings>
    {
        #region Constructors

        public LoadReportsFromEb(SvodSchedulerTaskDeps<EBLoadReportSettings> deps) : base(deps)
        {
        }
        #endregion Constructors

        #region Methods

        /// <inheritdoc />
        public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
        {
            // A null table and a table with zero rows both count as no period. The task reports
            // Complete rather than an error, and no model is resolved.
            if (this.TaskSettings.Periods == null || this.TaskSettings.Periods.Rows.Count == 0)
            {
                this.TaskState.ResultText = "Не задан период для загрузки отчетов";
                this.TaskState.ResultType = TaskResultType.Complete;
                return;
            }

            EbudgetReportLoadModel ebudgetLoadModel = await SvodStaticModelProvider.ResolveModelAsync<EbudgetReportLoadModel>(this.DataSource, "EB_DICT_REPORTS", new BaseDictionaryIdentifier(), cancellationToken).ConfigureAwait(false);
            await ebudgetLoadModel.BuildAsync(null, cancellationToken).ConfigureAwait(false);

            // Build must have produced at least two tables, because Tables[0] and Tables[1] are
            // indexed directly. The first table's CHECKED column and the second table's CHECK
            // column are updated with the arguments 0 and 1 before loading.
            DataSetUtils.UpdateField(ebudgetLoadModel.DataSet.Tables[0], "CHECKED", 0, 1);
            DataSetUtils.UpdateField(ebudgetLoadModel.DataSet.Tables[1], "CHECK", 0, 1);
            
           // Each period row passes PERIOD_TYPE, PERIOD_NUMBER and YEAR to GetPeriodEnd, and one
           // day is added. An end date on the 31st of a month therefore becomes the 1st of the
           // next month. The dates keep the order of the settings rows.
           List<DateTime> periodsEnds = this.TaskSettings.Periods.AsEnumerable().Select(periodRow => Allabex.Core.Utils.DateUtils.GetPeriodEnd(DataSetUtils.GetValue<int>(periodRow, "PERIOD_TYPE"), DataSetUtils.GetValue<int>(periodRow, "PERIOD_NUMBER"), DataSetUtils.GetValue<int>(periodRow, "YEAR")).AddDays(1)).ToList();
           // The load runs once over all dates in automatic mode, and its TaskState replaces this
           // task's result text and type.
           TaskState res = await ebudgetLoadModel.LoadReportsFromEBAsync(periodsEnds, EbudgetReportLoadType.Auto, cancellationToken).ConfigureAwait(false);
           this.TaskState.ResultText = res.ResultText;
           this.TaskState.ResultType = res.ResultType;
        }
        #endregion Methods
    }
}
