/*
 * Scheduled transfer of saved forms to the electronic archive. Each run sets the data source's
 * ComplexId from the PROJECT/WORK_PLACE_ID setting, then looks for an archive data source, first
 * in the report manager's ecards extension and then through EArchiveTasks. It fetches the
 * saved-form links due for export on the configured date, prepares cards for them and creates the
 * cards silently. The private send method builds the result, and its text and type are copied into
 * the task state. A missing archive module and an empty export list both end as Complete; a send
 * ends as Done.
 */
namespace Allabex.Svod.DomainPresenters.Tasks
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Allabex.Core.Data;
    using Allabex.Core.DomainModels;
    using Allabex.Core.DomainModels.Abstract;
    using Allabex.Core.DomainModels.TaskScheduler;
    using Allabex.Core.DomainModels.Triggers;
    using Allabex.Core.DomainObjects.FileArchive;
    using Allabex.Reports.DomainControllers;
    using Allabex.Svod.DomainModels.Abstract;
    using Allabex.Svod.DomainModels.Scheduler;
    using Allabex.Svod.Utils.Enums;
    using Allabex.Svod.Utils.Settings.EOD;
    using Allabex.Svod.Utils.Utils;
    using Allabex.TaskSchedulerService.Common.Tasks;
    using Allabex.Utilities;

    /// <summary>
    /// Регламентное задание отправки данных в ЭА
    /// </summary>
    [TaskScheduler("Svod.SendDocumentInEArc", "Передача документов в ЭА(по статусу)", "Передача документов в Электронный архив(по статусу)", new Type[] { typeof(ScheduledTrigger) }, typeof(SendProtocolSettings))]
    public class SendDocumentInEArcTask : SvodSchedulerTask<SendProtocolSettings>
    {
        #region ex-static Fields

        // Resolves the settings model that supplies the workplace id at the start of each send.
        private ModelProvider<SettingsModel> settingsModelProvider;

        // Supplies the table of saved-form links to export for a given date.
        private LoadDataProxy loadDataProxy;

        // Finds the archive data source when the extension provides none, and prepares and creates
        // the archive cards.
        private EArchiveTasks eArchiveTasks;

        #endregion ex-static Fields

        public SendDocumentInEArcTask(SvodSchedulerTaskDeps<SendProtocolSettings> deps, ModelProvider<SettingsModel> settingsModelProvider, LoadDataProxy loadDataProxy, EArchiveTasks eArchiveTasks) : base(deps)
        {
            this.settingsModelProvider = settingsModelProvider;
            this.loadDataProxy = loadDataProxy;
            this.eArchiveTasks = eArchiveTasks;
        }

        /// <inheritdoc />
        public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
        {
            TaskState eArcTask = await SendDocumentInEArcAsync(cancellationToken).ConfigureAwait(false);
            this.TaskState.ResultText = eArcTask.ResultText;
            this.TaskState.ResultType = eArcTask.ResultType;
        }

        /// <summary>
        /// Отправка в ЭА
        /// </summary>
        /// <param name="cancellationToken">Токен отмены</param>
        private async Task<TaskState> SendDocumentInEArcAsync(CancellationToken cancellationToken)
        {
            TaskState res = new TaskState();

            // The setting is read as a string, and a null value leaves ComplexId null through the
            // ?. operator. ComplexId is set on the task's DataSource before any archive call, so
            // every later call here sees it.
            string entityKey = await this.settingsModelProvider.ResolveModel(this.DataSource, null, null, cancellationToken).GetValueAsync("PROJECT", "WORK_PLACE_ID", cancellationToken: cancellationToken).ConfigureAwait(false);
            this.DataSource.ComplexId = entityKey?.ConvertToIntNull();

            // The extension is tried first. A null extension and a null data source from it both
            // lead to the EArchiveTasks lookup.
            DataSource eaDataSource = ReportManagerPresenter.EcardsExtension?.GetDataSource();
            if (eaDataSource == null)
            {
                eaDataSource = await this.eArchiveTasks.GetEaDataSourceAsync(this.DataSource, cancellationToken);
            }

            // If both lookups give null, nothing is read or sent, and the run reports Complete
            // with the not-connected message.
            if (eaDataSource != null)
            {
                DateTime taskOnDate = this.TaskSettings.OnDate;

                // Links are chosen by the OnDate from settings, not by the date of the run.
                System.Data.DataTable dataTable = (await this.loadDataProxy.GetLinkSavedFormForExportEAAsync(this.DataSource, taskOnDate, cancellationToken).ConfigureAwait(false));

                if (DataSetUtils.HasRows(dataTable))
                {
                    // Every row must hold a LINK_SAVED_FORM value that converts to int, and the
                    // ids keep the table's row order.
                    var linkIds = dataTable.Rows.Cast<System.Data.DataRow>().Select(row => DataSetUtils.GetValue<int>(row, "LINK_SAVED_FORM")).ToList();
                    List<EcardInstance> data = await this.eArchiveTasks.PrepareDataAsync(this.DataSource, linkIds, cancellationToken).ConfigureAwait(false);
                    // Item1 of the returned tuple is the number of cards created, which can be
                    // lower than the row count. For example, 5 rows found and 3 created prints 5
                    // and 3.
                    int created = (await this.eArchiveTasks.CreateEcardSilentAsync(data, eaDataSource, this.DataSource, cancellationToken).ConfigureAwait(false)).Item1;

                    res.ResultText = $"\r\nОбнаружено форм для передачи: {dataTable.Rows.Count}\r\nИз них обработано и отправлено в \"Электронный архив\": {created}";
                    // res was created in this method, so this sets Done unless its ResultType
                    // already equals Complete.
                    if (res.ResultType != TaskResultType.Complete)
                        res.ResultType = TaskResultType.Done;
                }
                else
                {
                    // A table with no rows ends the run as Complete rather than Done.
                    res.ResultText = "Отсутствуют документы для передачи в \"Электронный архив\"...";
                    res.ResultType = TaskResultType.Complete;
                }
            }
            else
            {
                res.ResultText = "Модуль \"Электронный архив\" не подключен или не может быть использован текущим пользователем...";
                res.ResultType = TaskResultType.Complete;
            }

            return res;
        }
    }
}
