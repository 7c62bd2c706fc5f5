/*
 * Runs a scheduled job that writes saved forms to a folder. ExportToPathAuto accepts only
 * RemoteMessagingSettings and runs ExportToPath through a BghBuilder operation. The completion and
 * failure callbacks write their outcome into the TaskState instance that the entry point returns.
 * ExportToPath builds a data source from the settings and loads the saved forms queued for export.
 * It builds one export model over them, reads the EXPORT_PATH option, and exports each form on its
 * own, saving a protocol per form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Svod.Utils.Constants;
using Allabex.Core.Tasks;
using Allabex.Core.DomainControllers.Tasks;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using System.Net.Mail;
using System.Security;
using Allabex.Core.DomainControllers.Tasks.Triggers;
using ICSharpCode.SharpZipLib.Core;
using Allabex.Core.DomainObjects;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.DomainModels.EOD.SavedForm;
using Allabex.Svod.Utils;
using Allabex.Svod.DomainModels.Options;


using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Localization;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainModels.Report;
using Allabex.Svod.DomainObjects;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.Report;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    public class P243nTasks
    {
        private static int ExportToPath(RemoteMessagingSettings settings)
        {
            DataSource dataSource = new DataSource()
            {
                Id = SvodConstants.GetFakeLink(),
                Connection = settings.ConnectionSettings,
                Name = "dataSource"
            };
            // The decrypted password is placed on the connection before any load, so the queries
            // below can log in.
            dataSource.Connection.Password = settings.DecryptedPassword;

            List<SavedFormOpenInfo> savedFormIds = new List<SavedFormOpenInfo>();

            // A fresh LoadDataContext2 over the same data source is created for each database call
            // in this method.
            var formsTable = LoadDataModel2.GetSavedFormsForExport(null, new LoadDataContext2(dataSource, false));
            
            // An empty or null result returns before the model is built or EXPORT_PATH is read, so
            // a missing export path is not reported when there is nothing to export.
            if (formsTable == null || formsTable.Rows.Count == 0) return 0;

            // Each row's LINK_SAVED_FORM becomes one SavedFormOpenInfo; Convert.ToInt32 throws on
            // a DBNull value, which would stop the whole run.
            foreach (DataRow r in formsTable.Select())
            {
                savedFormIds.Add(new SavedFormOpenInfo()
                                     {
                                         SavedFormLink = Convert.ToInt32(r["LINK_SAVED_FORM"]), 
                                         DataSource = dataSource
                                     });
            }

            // A new Guid is generated on every run, so each run's identifier is distinct.
            var id = new SavedFormsDictionaryIdentifier
                                     {
                                         Guid = Guid.NewGuid(),
                                         SavedForms = savedFormIds
                                     };

          
            var model = SimpleModelProvider.ResolveModel<SavedFormExportModel>(dataSource, id);

            // The model's map holds only this one data source, keyed by the fake link assigned
            // above.
            model.DataSourcesMap = new SvodDataSourcesMap();
                                            model.DataSourcesMap.AllDataSources = new Allabex.Utilities.Serialization.SerializableDictionary<int, DataSource>();
                                            model.DataSourcesMap.AllDataSources.Add(dataSource.Id, dataSource);

            model.Build(null);

            List<string> optionsNeeded = new List<string>()
                                         {
                                             "EXPORT_PATH"
                                         };
            // A missing option yields the default "", which leads to the exception below.
            string path = SvodOptionsModel.GetStringValue(
                LoadDataModel2.GetCalculatedOptionsValues(null, optionsNeeded, new LoadDataContext2(dataSource, false)),
                "EXPORT_PATH", "");

            if (path == "")
            {
                // Throwing here ends the run before any form is exported or any protocol saved.
                throw new Exception("Не указан путь для выгрузки файлов (Настройки\\Электронный обмен\\Путь выгрузки) ");
            }

            // Exporting one form per call ties each protocol to a single SavedFormLink; if a later
            // form fails, earlier forms are already exported and their protocols saved.
            foreach(var item in savedFormIds)
            {
                // Each form goes to its own uncompressed output directly under the configured
                // path, without child forms or attached files.
                var paramz = new SavedFormExportModel.SavedFormsExportContext()
                                 {
                                     SavedForms = new List<SavedFormOpenInfo>() { item },
                                     ExportFormat = (SavedFormExportFormatType)17,
                                     PackToArchive = false,
                                     Path = path,
                                     RelativePath = "",
                                     WithChildren = Allabex.Svod.Views.UI.SavedFormsWithChildren.Never,
                                     OneFile = false,
                                     ExportFiles =false
                                 };
                var result = model.ExportSavedForms(null, paramz);

                Allabex.Svod.DomainModels.Abstract.LoadDataModel2.SaveSavedFormExportProtocol(null, item.SavedFormLink, result.Protocol, new LoadDataContext2(dataSource, false));
            }

            // The return value carries no information; the method returns 0 on every non-throwing
            // path.
            return 0;
        }

        [TaskSchedulerAttribute("Svod.ExportToPath.Auto",
            "Выгрузка отчетов",
            "Выгрузка отчетов в папку",
            new[] { typeof(ScheduledTrigger) },
            typeof(RemoteMessagingSettingsPresentable),
            true,
            new string[] { })]
        public static TaskState ExportToPathAuto(ICustomTaskSettings settings)
        {
            TaskState ts = new TaskState();

            var context = settings as RemoteMessagingSettings;
            // Any other settings type is reported as an error immediately, with no ResultText and
            // no background work started.
            if (context == null)
            {
                ts.ResultType = TaskResultType.Error;
                return ts;
            }


            //ТЕКУЩИЙ СРЕЗ: все операции по загрузке данных и формированию пакетов должны быть вынесены в отдельный поток
            //(индикатор прогресса), иначе получаем ошибку

            BghBuilder.FromFunc(() => ExportToPath(context))
                .OnCompleted((cs, res) => TaskCompleted(cs, res, ts))
                .OnFailed(ex => TaskFailed(ex, ts))
                .Build()
                .ExecuteOperation();

            return ts;
        }

        /// <summary>
        /// Any completion state other than Succeeded is mapped to Error; ResultText is left
        /// unchanged here.
        /// </summary>
        private static void TaskCompleted(CompleteState completeState, int result, TaskState taskState)
        {
            if (completeState != CompleteState.Succeeded)
            {
                taskState.ResultType = TaskResultType.Error;
            }
            else
            {
                taskState.ResultType = TaskResultType.Succeeded;
            }
        }

        /// <summary>
        /// Only this path fills ResultText, using the exception message, for example the missing
        /// export path message thrown by ExportToPath.
        /// </summary>
        private static void TaskFailed(Exception error, TaskState taskState)
        {
            taskState.ResultText = error.Message;
            taskState.ResultType = TaskResultType.Error;
        }

    }
}
