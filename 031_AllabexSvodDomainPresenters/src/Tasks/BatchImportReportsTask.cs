/*
 * Runs a scheduled batch import of saved report forms from a folder. ImportToPathAuto checks the
 * settings and runs BatchImportReports in a background operation, which lists the files and has
 * the saved-form import model analyze, validate and save them. It can then set one status on the
 * saved forms, move the source files, and write a protocol to the database. Messages collect in a
 * DataTable whose auto-increment ORDER column keeps the rows in the order they were added.
 * SetStatus appends to the same import protocol builder that is later copied into that table, so
 * it must run first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Enums;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD.Import;
using System.IO;
using Allabex.Svod.DomainModels.EOD.SavedForm;
using Allabex.Core.Logging;
using Allabex.Core.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.Utils;
using Allabex.Svod.DomainModels;
using Allabex.Svod.Utils.Settings.Report.SavedForm;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Collections;
using Allabex.Svod.Utils.Html;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.DomainObjects.MetaData;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    public class BatchImportReportsTask
    {                
        [TaskScheduler("Svod.BatchImportReports.Auto", "Пакетная загрузка отчетов", "Пакетная загрузка отчетов из папки", new[] { typeof(Core.DomainControllers.Tasks.Triggers.ScheduledTrigger) },
            typeof(Presenters.Report.SavedForm.BatchImportReportsPresentable), true, new string[] { })]
        public static TaskState ImportToPathAuto(ICustomTaskSettings settings)
        {
            var taskState = new TaskState();
            var importSettings = settings as BatchImportReportsSettings;

            // Settings that are null or of another type end the task as an error with no result
            // text.
            if (importSettings == null)
            {
                taskState.ResultType = TaskResultType.Error;
                return taskState;
            }
            if (string.IsNullOrEmpty(importSettings.SelectedDir))
            {
                taskState.ResultText = "Не указана директория загрузки файлов";
                taskState.ResultType = TaskResultType.Error;
                return taskState;
            }

            // Exceptions from the import are caught and logged here, and the command then returns
            // false instead of letting them escape.
            var bgHandler = BghBuilder.FromBackgroundCommand((IBackgroundHandler BackgroundHandler, out object result, object[] parameters) =>
            {
                result = null;
                try
                {
                    BatchImportReportsTask.BatchImportReports(BackgroundHandler, importSettings);
                    return true;
                }
                catch (System.Exception exc)
                {
                    ErrorHelper.LogError("Ошибка при выполнении пакетного импорта отчетов: ", exc);
                    return false;
                }
            }).BGHandlerType(BGHandlerTypes.OPERATION_HANDLER)
              .OnCompleted((s, e) =>
              {
                  // Any completion state other than SUCCESS is reported as an error.
                  if (e != CompleteState.SUCCESS)
                  {
                      taskState.ResultType = TaskResultType.Error;
                  }
                  else
                  {
                      taskState.ResultType = TaskResultType.Success;
                  }
              })
              .OnFailed((s, e) =>
              {
                  taskState.ResultText = e.Message;
                  taskState.ResultType = TaskResultType.Error;
              }).Build();
            // If the handler is not ready, no import runs and the state is returned without a
            // result set here.
            if (bgHandler.IsReady)
            {
                ((IBackgroundHandler)bgHandler).ExecuteOperation();
            }

            return taskState;
        }

        public static void BatchImportReports(IBackgroundHandler bgHandler, BatchImportReportsSettings settings)
        {
            Loggers.Main.Info("Старт пакетной загрузки");

            // The connection comes from the task settings, using the decrypted password.
            var dataSource = Allabex.Svod.Utils.Utils.DataUtils.CreateDataSource(SvodConstants.GetFakeLink(), "dataSource", null, false,
                     settings.ConnectionSettings.Server, settings.ConnectionSettings.DataBase, settings.ConnectionSettings.UserName, settings.DecryptedPassword);

            if (SvodApplication.CurrentUser == null) //Нужно для получения источника данных, действий пользователя (в статусах), подсистемы (в протоколах) и т.д.
            {
                // After the user options are set from this data source, a clone of it is stored on
                // the current user as the original data source, marked as not main.
                SvodAuthenticationModel.SetUserOptions(bgHandler, dataSource);
                SvodApplication.CurrentUser.OriginalDataSource = (DataSource)dataSource.Clone();
                SvodApplication.CurrentUser.OriginalDataSource.IsMain = false;
            }

            // Rows are numbered by the auto-increment ORDER column, starting at 0 by default, so
            // three AddProtocol calls give ORDER 0, 1 and 2; SaveLog sorts by this column.
            var protocol = new DataTable();
            protocol.AddColumn("RESULT", typeof(string));
            var orderCol = protocol.AddColumn("ORDER", typeof(int));
            orderCol.AutoIncrement = true;
            orderCol.AutoIncrementStep = 1;

            //1. Получаем список файлов для импорта
            var files = GetFiles(settings.SelectedDir, settings.IsIncludeSubfolders);
            if (files.Any())
            {
				AddProtocol(protocol, string.Format("Обнаружено файлов для пакетного импорта отчетов: {0}", files.Count), false);

                //2. Выполняем импорт файлов
                SavedFormImportModel.SavedFormImportResult fileNameToLinks = ImportFiles(bgHandler, dataSource, files, settings);

                // ImportFiles sets Protocol only when analysis produced data tables, so a null
                // Protocol skips both the status step and the import protocol row.
                if ((fileNameToLinks != null) && (fileNameToLinks.Protocol != null))
                {
                    //3. Установка статусов        
                    if (settings.IsStatus && fileNameToLinks.AllSavedSavedFormLinks != null && fileNameToLinks.AllSavedSavedFormLinks.Any() && settings.Status != 0)
                    {
                        // This has to run before the protocol is added below, because SetStatus
                        // appends its status table to fileNameToLinks.Protocol.
                        SetStatus(bgHandler, dataSource, fileNameToLinks.AllSavedSavedFormLinks, settings.Status, fileNameToLinks);
                    }

                    AddProtocol(protocol, fileNameToLinks.Protocol.ToString(), false);
                }
               

                 //4. Перенос обработанных файлов в заданную папку
                if (settings.IsMoveDir && !string.IsNullOrEmpty(settings.MoveDir))
                {
                    MoveFiles(settings.MoveDir, files);
                    AddProtocol(protocol, "Все обработанные файлы перенесены в директорию: "+ settings.MoveDir, false);
                }
                
            }
            else
            {
                AddProtocol(protocol, "В указанной директории отстутствуют файлы для пакетного импорта отчетов", false);
            }
			//5. Сохранение протокола в БД
			SaveLog(bgHandler, dataSource, protocol);
            Loggers.Main.Info("Конец пакетной загрузки");
        }

        /// <summary>
        /// Returns the distinct import links, the links of forms that were actually saved, and an
        /// HTML protocol. When the model's outcome has no data tables, these are not set here.
        /// </summary>
        public static SavedFormImportModel.SavedFormImportResult ImportFiles(IBackgroundHandler bgHandler, DataSource dataSource, List<string> files, BatchImportReportsSettings settings)
        {
            var result = new SavedFormImportModel.SavedFormImportResult();
            // Each run gets a new Guid. The add mode falls back to NEW unless adding to existing
            // reports is enabled.
            var model = SimpleModelProvider.ResolveModel<SavedFormImportModel>(dataSource, new SavedFormImportIdentifier
                        {
                            Guid = Guid.NewGuid(),
                            CheckKS = settings.IsCheckKS,
                            CalculateResults = settings.IsCalculateResults,
                            AddMode = settings.IsAddExists ? settings.OptionsAddExists : ReportImportAddMode.NEW
                        });
            model.Build(bgHandler);
            // The system temp folder is passed to the analysis together with the file list.
            model.AnalyzeFiles(bgHandler, files, null, Path.GetTempPath());
            var protocol = new StringBuilder();
            if (model.Outcome.Data != null && model.Outcome.Data.Tables.Count > 0)
            {
                var importOptionsTable = model.ImportOptions;
                // Duplicate import links collapse, so rows with links 5, 5 and 7 give the list [5,
                // 7].
                var savedFormLinksForImport = importOptionsTable.AsEnumerable().Select(r => Convert.ToInt32(r["LINK_IMPORT_SAVED_FORM"])).Distinct().ToList();
                result.SavedFormLinks = savedFormLinksForImport;

                if (savedFormLinksForImport.Count > 0)
                {
                    //2.1 Проверка возможности загрузки 
                    var loadLinks = new List<int>();
                    // Each option row is checked separately. Valid rows add their link to
                    // loadLinks, which is not deduplicated. Invalid rows add the protocol source
                    // and the row details to the protocol, and they are not loaded.
                    foreach (DataRow row in importOptionsTable.Rows)
                    {
                        if (model.ValidateRow(row))
                        {
                            loadLinks.Add(Convert.ToInt32(row["LINK_IMPORT_SAVED_FORM"]));
                        }
                        else
                        {
                            protocol.Append(SavedFormImportModel.ProtocolSource(bgHandler));
                            protocol.AppendLine(model.CreateDetails(row));
                        }
                    }

                    if (loadLinks.Count > 0)
                    {                        
                        //2.2 Загрузка отчетов
                        protocol.Append(SavedFormImportModel.ProtocolSource(bgHandler));
                        // The import options table is read again after SaveData, because the saved
                        // form link and status type are only checked once the data has been saved.
                        protocol.Append(model.SaveData(bgHandler, loadLinks));
                        if (model.Outcome != null && model.Outcome.Data != null && model.Outcome.Data.Tables.Count > 0)
                        {
                            var resultImportOptionsTable = model.ImportOptions;
                            // Only rows that have a saved form link and a positive STATUS_TYPE
                            // count. Rows (10, 1), (null, 2) and (11, 0) give [10].
                            result.AllSavedSavedFormLinks = resultImportOptionsTable.AsEnumerable().Where(r => !r["LINK_SAVED_FORM"].IsNullOrDBNull()
                                    && Convert.ToInt32(r["STATUS_TYPE"]) > 0).Select(r => Convert.ToInt32(r["LINK_SAVED_FORM"])).Distinct().ToList();

                        }
                        
                    }
                }

                // Replace works on the builder itself, so the line breaks from AppendLine are
                // removed and the protocol becomes a single HTML line.
                result.Protocol = protocol.Replace(Environment.NewLine, String.Empty);
            }


            return result;
        }

        /// <summary>
        /// Builds an HTML table of the forms whose status changed, with a success or error message
        /// for each, and appends it to importResult.Protocol.
        /// </summary>
        private static void SetStatus(IBackgroundHandler bgHandler, DataSource dataSource, List<int> savedFormLinks, int statusLink, SavedFormImportModel.SavedFormImportResult importResult)
        {
            var protocol = new StringBuilder();
            var dt = new DataTable();
            dt.AddColumn("Отчет", typeof(string));
            dt.AddColumn("Статус", typeof(string));

            // The description rows give each form's current status and the report, period, budget
            // and organization text used in the protocol.
            var savedFormDescription = LoadDataModel2.GetSavedFormsDescription(bgHandler, savedFormLinks, new LoadDataContext2(dataSource));

            if (savedFormDescription != null)
            {
                foreach (DataRow row in savedFormDescription.Rows)
                {
                    var savedForm = new SavedForm
                    {
                        LinkSavedForm = Convert.ToInt32(row["LINK_SAVED_FORM"]),
                        SavedFormStatusLink = Convert.ToInt32(row["LINK_SAVED_FORM_STATUS"])
                    };
                    // Forms that already have the target status are skipped and do not appear in
                    // the protocol table.
                    if (statusLink != savedForm.SavedFormStatusLink)
                    {
                        var reportName = string.Format("Отчет: {0} {1}<br>", row["FORM_CODE"], row["ATTRIBUTE_LABEL"]) +
                                         string.Format("Период: {0}<br>", row["PERIOD_DESCRIPTION"]) +
                                         string.Format("Бюджет: {0}<br>", row["BUDGET_NAME"]) +
                                         string.Format("Организация: [{0}] {1}", row["ORGANIZATION_CODE"], row["ORGANIZATION_NAME_SHORT"]);

                        var newRow = dt.NewRow();
                        newRow["Отчет"] = reportName;

                        savedForm.SavedFormStatusLink = statusLink;

                        // Statuses are saved one form at a time, so a failure is recorded for that
                        // form only and the loop goes on.
                        var result = SaveDataModel.SaveSavedFormStatuses(bgHandler, dataSource, new List<SavedForm>() { savedForm });
                        if (result.ErrorID == 0)
                        {
                            // The status dictionary is loaded after every successful save, only to
                            // get the name of the status that was set.
                            var dictSavedFormStatuses = LoadDataModel2.GetDictSavedFormStatuses(bgHandler, new LoadDataContext2(dataSource));
                            newRow["Статус"] = "Успешно установлен статус '" + SavedFormStatusUtils.GetSavedFormStatusName(dictSavedFormStatuses, statusLink) + "'";
                        }
                        else
                        {
                            newRow["Статус"] = "Ошибка: " + result.OutputMessage;
                        }
                        dt.Rows.Add(newRow);
                    }
                }

            }

            // If no form changed status, nothing is appended, so the import protocol stays as it
            // was.
            if (dt.Rows.Count > 0)
            {
                // Column names serve both as keys and as captions of the HTML table.
                protocol.AppendLine(SvodHtmlProtocol.GetOnlyTableProtocol(dt, dt.Columns.OfType<DataColumn>().ToDictionary(dc => dc.ColumnName, dc => dc.ColumnName)).ToString());
            }

            importResult.Protocol.Append(protocol.Replace(Environment.NewLine, String.Empty));
        }

        /// <summary>
        /// Every call here passes false, so each protocol row is also written to the main log.
        /// </summary>
        private static void AddProtocol(DataTable dataTable, string result, bool noLog = false)
        {
            var newRow = dataTable.NewRow();
            newRow["RESULT"] = result;
            dataTable.Rows.Add(newRow);
			if (!noLog)
			{
				Loggers.Main.Info(result);
			}
        }
        
        private static List<string> GetFiles(string directory, bool isIncludeSubfolders)
        {
           var files = new List<string>();

            // A directory that does not exist gives an empty list instead of an exception.
            if (Directory.Exists(directory))
            {                
                files = Directory.GetFiles(directory, "*.*", isIncludeSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly).ToList();
            }

            var resultFiles = new List<string>();
            if (files.Any())
            {
                foreach (var file in files)
                {
                    // Each listed path is checked again, so files removed between listing and this
                    // check are left out.
                    if (File.Exists(file))
                    {
                        resultFiles.Add(file);
                    }
                }
            }

            return resultFiles;
        }

        private static void MoveFiles(string directory, List<string> files)
        {
            // The target folder is created when missing, so the moves below have somewhere to go.
            if(!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            foreach (var file in files)
            {
                // Only the file name is kept. When that name is already taken in the target, a
                // counter is added to it.
                var target = Path.Combine(directory, Path.GetFileName(file));
                var index = 1;
                while (File.Exists(target))
                {
                    // The counter starts at 1 for each file. If report.xml and report_1.xml are
                    // already in the target, the file is moved as report_2.xml.
                    target = Path.Combine(directory, string.Format("{0}_{1}{2}", Path.GetFileNameWithoutExtension(file), index++, Path.GetExtension(file)));
                }
                File.Move(file, target);
            }
        }

        private static void SaveLog(IBackgroundHandler bgHandler, DataSource dataSource, DataTable protocol)
        {
            try
            {
                // The empty filter keeps every row, and sorting by ORDER puts them back in
                // insertion order.
                var rows = protocol.Select(String.Empty, "ORDER");
                if (rows.Length > 0)
                {
                    var protocolString = string.Empty;

                    foreach (var row in rows)
                    {
                        // Each message is prefixed with "<br>", so the saved string starts with a
                        // line break.
                        protocolString += "<br>" + row["RESULT"];
                    }

                    SaveDataModel2.SaveData(bgHandler, new SaveDataIdentifier2()
                        {
                            EntityID = "SAVE_PLANNER_BATCH_IMPORT_LOG",
                            StoredProcedure = "RD_PLANNER_BATCH_IMPORT_LOG_SAVE",
                            StoredProcedureStringParams = new Allabex.Utilities.Serialization.SerializableDictionary<string, string>
                                    {
                                        {"@vProtocol", protocolString}
                                    }
                        }, dataSource);
                }
            }
            catch (Exception exc)
            {
                // Errors are logged and not rethrown, so a failed log save does not fail the
                // import itself.
                ErrorHelper.LogError("Ошика сохранения лога: " + exc.Message, exc);
            }
        }


        
    }

}
