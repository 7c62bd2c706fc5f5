/*
 * Scheduled job that, when option SYNC_EGRUL_ENABLED is on, loads a counterparty table through
 * LoadDataProxy for the task's OnDate. It looks up each row's INN through the EGRUL dictionary
 * model and writes the check status, dates and names back into that row. Changed rows are saved in
 * batches through dbo.rd_sync_egrul_save, and AcceptChanges is called after each save so every
 * batch carries only new edits. A failure on the first row aborts the run, later per-row failures
 * are logged and skipped, and cancellation always propagates.
 */
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.Utils.Settings.EOD;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Exceptions;
using System.Linq;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Utils;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    /// <summary>
    /// Задача для проверки организаций по ЕГРЮЛ
    /// </summary>
    [TaskSchedulerAttribute("SyncContrAgentWithEGRUL", 
        "Проверка наименования контрагента с ЕГРЮЛ", 
        "Проверка наименования контрагента с ЕГРЮЛ", 
        new[] { typeof(ScheduledTrigger) }, typeof(SendProtocolSettings))]
    public class SyncContrAgentWithEGRULTask : SvodSchedulerTask<SendProtocolSettings>
    {
        // These dependencies are set once in the constructor, next to the base scheduler deps, and
        // are used only inside ExecuteTaskAsync.
        private LoadDataProxy _loadDataProxy;
        private OptionsLoader _optionsLoader;
        private ModelProvider<EgrulDictionaryModel> _egrulDictionaryModelProvider;

        /// <summary>
        /// Конструктор
        /// </summary>
        public SyncContrAgentWithEGRULTask(SvodSchedulerTaskDeps<SendProtocolSettings> deps,
            LoadDataProxy loadDataProxy,
            OptionsLoader optionsLoader,
            ModelProvider<EgrulDictionaryModel> egrulDictionaryModelProvider) 
            : base(deps)
        {
            _loadDataProxy = loadDataProxy;
            _optionsLoader = optionsLoader;
            _egrulDictionaryModelProvider = egrulDictionaryModelProvider;
        }

        /// <summary>
        /// Выполнение задачи
        /// </summary>
        public async override Task ExecuteTaskAsync(CancellationToken cancellationToken)
        {
            // Загружаем настройки для задачи
            var options = await _optionsLoader.GetOptionsAsync(DataSource,
                new string[]
                {
                    "SYNC_EGRUL_ENABLED",
                    "SYNC_EGRUL_IGNORE_DATE_END"
                }).ConfigureAwait(false);
            // Разрешена ли синхронизация с ЕГРЮЛ
            var syncEgrulEnabled = options.GetValue<bool>("SYNC_EGRUL_ENABLED", defaultValue: false);
            // Игнорировать ли дату окончания
            var ignoreDateEnd = options.GetValue<bool>("SYNC_EGRUL_IGNORE_DATE_END", defaultValue: true);

            // Дата, на которую необходимо произвести синхронизацию
            DateTime? checkDate = TaskSettings.OnDate;

            // When the option is false (its default), the run ends here after only loading
            // options. A null OnDate is passed through to the data load unchanged.
            if (syncEgrulEnabled)
            {
                // Загружаем данные
                DataTable egrulDataTable = await _loadDataProxy.SyncWithEgrulDataAsync(DataSource, checkDate, cancellationToken).ConfigureAwait(false);

                // Проверяем полученные данные
                if (egrulDataTable?.Rows != null && egrulDataTable.Rows.Count > 0)
                {
                    // Получаем модель справочника ЕГРЮЛ
                    var egrulDictionaryModel = _egrulDictionaryModelProvider.ResolveModel(DataSource);

                    // The loop index doubles as the batch counter for saving and as the "first
                    // row" test in the catch block below.
                    for (int i = 0; i < egrulDataTable.Rows.Count; i++)
                    {
                        // ИНН организации
                        var inn = DataSetUtils.GetString(egrulDataTable.Rows[i], "INN", allowNull: true);

                        // A null INN is allowed by GetString and is passed to the EGRUL lookup as
                        // it is.
                        try
                        {
                            // Получаем данные из ЕГРЮЛ
                            var egrulData = await egrulDictionaryModel.GetDataFromEGRULAsync(inn, ignoreDateEnd, cancellationToken).ConfigureAwait(false);
                            // A null result table or any error message becomes a SoftException.
                            // The catch below turns that into either an aborted run (first row) or
                            // a logged, skipped row.
                            if (egrulData.EgrulDataTable == null || !string.IsNullOrEmpty(egrulData.ErrorMessage))
                            {
                                throw new SoftException(!string.IsNullOrEmpty(egrulData.ErrorMessage) ? $"Сервис ЕГРЮЛ: {egrulData.ErrorMessage}" : "Не удалось загрузить данные из ЕГРЮЛ");
                            }

                            // Проверяем полученные результаты
                            if (egrulData.EgrulDataTable != null && egrulData.EgrulDataTable.Rows.Count > 0)
                            {
                                // Ориентируемся на запись, у которой не заполнена дата ликвидации, а так же дата регистрации - самая последняя
                                DataRow firstRow = egrulData.EgrulDataTable.Rows.Cast<DataRow>()
                                    .OrderByDescending(r => Allabex.Utilities.Utils.IsDBNull(r["DATE_END"]))
                                    .ThenByDescending(r => r.Field<DateTime>("DATE_REG")).FirstOrDefault();
                                // The chosen row prefers DATE_END being DBNull, because true sorts
                                // first in descending order, with DATE_REG only breaking ties. For
                                // example, a liquidated record registered later loses to an active
                                // record registered earlier.
                                if (firstRow != null)
                                {
                                    // Обновляем данные
                                    egrulDataTable.Rows[i]["CHECK_STATUS"] = 1;
                                    egrulDataTable.Rows[i]["DATE_CHECK"] = DateTime.Now;
                                    egrulDataTable.Rows[i]["DATE_REG"] = firstRow["DATE_REG"];
                                    egrulDataTable.Rows[i]["DATE_END"] = firstRow["DATE_END"];
                                    egrulDataTable.Rows[i]["NAME"] = firstRow["NAME"];
                                    // The target column names differ from the source here: SNAME
                                    // from EGRUL fills NAME_SHORT.
                                    egrulDataTable.Rows[i]["NAME_SHORT"] = firstRow["SNAME"];
                                }
                            }
                            else
                            {
                                // Данные не найдены!
                                egrulDataTable.Rows[i]["CHECK_STATUS"] = 2;
                                // Status 2 with only a check date is written when EGRUL returns an
                                // empty table, and the names and dates stay untouched.
                                egrulDataTable.Rows[i]["DATE_CHECK"] = DateTime.Now;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Cancellation is rethrown before logging, so edits made since the
                            // last saved batch are not written.
                            if (ex is OperationCanceledException)
                            {
                                throw;
                            }

                            // The log text pairs the INN with a 1-based position, for example "3
                            // из 250".
                            Utils.Utils.ExceptionUtils.SaveError(DataSource, $"ИНН: {inn} ({i + 1} из {egrulDataTable.Rows.Count})", ex);
                            // Later failures fall through to the save check below, and the failed
                            // row stays unchanged for that pass.
                            if (i == 0) throw; // Если самая первая строка не обработана, всё выпадает с ошибкой, т.к. это значит, что метод не работает!
                        }

                        // Сохраняем данные
                        if ((i > 0 && i % 100 == 0) || i == egrulDataTable.Rows.Count - 1)
                        {
                            // The save triggers at i = 100, 200, … and at the last row. With 250
                            // rows, saves happen at i = 100 (rows 0–100), i = 200 (rows 101–200)
                            // and i = 249 (rows 201–249). A one-row table saves once, at i = 0.
                            DataTable changedTable = egrulDataTable.GetChanges();
                            // When no row changed since the last AcceptChanges, GetChanges yields
                            // nothing and no save call is made.
                            if (DataSetUtils.HasRows(changedTable))
                            {
                                // The changed-rows copy is renamed and wrapped alone in a new
                                // DataSet for the stored procedure save.
                                changedTable.TableName = "tabSEgrul";
                                var saveDataIdentifier = new SaveDataIdentifier2 
                                {
                                    EntityID = "sync_egrul_save", 
                                    StoredProcedure = "dbo.rd_sync_egrul_save", 
                                    SaveData = new DataSet {Tables = { changedTable }}
                                };

                                await SaveDataModel2.SaveDataAsync(DataSource, saveDataIdentifier, cancellationToken).ConfigureAwait(false);
                                // This is reached only after a successful save, so the next
                                // GetChanges returns only rows edited afterwards. If the save
                                // throws, the exception ends the task.
                                egrulDataTable.AcceptChanges();
                            }
                        }
                    }
                }
            }
        }
    }
}
