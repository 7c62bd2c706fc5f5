/*
 * Three task entry points move Svod documents into the electronic archive, and the first two run
 * their work through a background handler built with BghBuilder. The scheduled task checks its
 * settings and runs the transfer in the background. Its callbacks then copy the outcome into the
 * TaskState it returns. The PDF print hook closes the report manager form for the task, stamps the
 * single result PDF and, on completion, sends the task to the file archive. The upload-completed
 * hook saves each transferred card's link in Svod against the document it belongs to.
 */
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers.Tasks.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.ReportManager;
using Allabex.Core.EOD;
using Allabex.Core.EOD.Models;
using Allabex.Core.Multithreading;
using Allabex.Core.ReportGenerator;
using Allabex.Core.ReportManager;
using Allabex.Core.ReportManager.Enumerators;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.FileArchive.DomainObjects.OutcomeIdentifiers;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.EDS;
using Allabex.Svod.DomainModels.Utils;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Core.Addins;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Tasks;
using Allabex.Core.AddinManager;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Utils;

namespace Allabex.Svod.DomainPresenters.Tasks
{
	static public partial class EArchiveTasks
	{
		#region Public methods

		/// <summary>
		/// Задача передачи документов в ЭА(по статусу)
		/// </summary>
		/// <param name="settings">Параметры задачи</param>
		/// <returns>результат задачи</returns>
		[TaskScheduler("Svod.SendDocumentInEArc", "Передача документов в ЭА(по статусу)", "Передача документов в Электронный архив(по статусу)", new[] { typeof(ScheduledTrigger) }, typeof(RemoteMessagingSettingsPresentable))]
		static public TaskState SendDocumentInEArc(ICustomTaskSettings settings)
		{
			// The handler callbacks capture this state and write its result fields, so the
			// returned object carries their outcome.
			var taskState = new TaskState();

			var remoteMessagingSettings = settings as RemoteMessagingSettings;

			// A null settings object, or one that is not RemoteMessagingSettings, ends the task as
			// Error before any background work is built.
			if (remoteMessagingSettings == null)
			{
				taskState.ResultType = TaskResultType.Error;
				return taskState;
			}

			var bgh = BghBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
				{
					result = null;

					// The overload that takes the handler and the settings does the actual
					// transfer; its text and result type are copied into the outer state.
					var ts = SendDocumentInEArc(bgHandler, remoteMessagingSettings);
					taskState.ResultText = ts.ResultText;
					taskState.ResultType = ts.ResultType;

					return true;
				})
				.OnCompleted((s2, e2) =>
				{
					// A mutex lock failure is reported as Postponed rather than Error.
					if (e2 == CompleteState.MutexLockFailed)
					{
						taskState.ResultType = TaskResultType.Postponed;
					}
				})
				.OnFailed((s3, e3) =>
				{
					// The exception message becomes the task's result text.
					taskState.ResultType = TaskResultType.Error;
					taskState.ResultText = e3.Message;
				}).Build();

			// If the handler is not ready, no work runs and the state keeps the ResultType that
			// TaskState starts with.
			if (bgh.IsReady)
			{
				bgh.ExecuteOperation();
			}

			return taskState;
		}

		/// <summary>
		/// Срабатывает при открытии отчета в PDF, используется для передачи отчета в ЭА
		/// </summary>
		[Task("OnPdfReportPrintCompleted")]
		static public void OnPdfReportPrintCompleted(ReportTask reportTask)
		{
			// The progress type is set and this task's report manager form is closed before the
			// background work is built.
			reportTask.ProgressType = ReportTaskPingEnum.CloseReportManager;

			PrintManager.ReportManagerPresenterInstance.View.CloseForm(reportTask.GetTaskId());

			// The handler is a WinForm-type handler, keyed by the report task's id.
			var bgh = BghBuilder.FromBackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
			{
				result = null;
				// Stamping happens only when there is exactly one result file; with none or
				// several, the files go to the archive unchanged.
				if (reportTask.ResultFiles != null && reportTask.ResultFiles.Count == 1)
				{
					// The saved form is identified by the report's DocLink and read from the
					// current user's original data source.
					var @params = new SavedFormOpenInfo { SavedFormLink = Convert.ToInt32(reportTask.DocLink), DataSource = SvodApplication.CurrentUser.OriginalDataSource };
					var concatFilePath = SavedFormSignModel.CreatePdfFileWithStamps(bgHandler, @params, reportTask.ResultFiles[0]);

					// If stamping returns null or an empty path, the original file stays in
					// ResultFiles.
					if (!string.IsNullOrEmpty(concatFilePath))
					{
						reportTask.ResultFiles = new List<string> { concatFilePath };
					}
				}
				return true;
			})
			.BGHandlerType(BGHandlerTypes.WinForm)
			.OnCompleted((s3) =>
			{
				// If FileArchiveParams is null, the catalog, card type and title are all passed as
				// null.
				PrintManager.ReportManagerPresenterInstance.SendTaskToFileArchive(reportTask,
					reportTask.FileArchiveParams?.Catalog,
					reportTask.FileArchiveParams?.CardType,
					reportTask.FileArchiveParams?.Title);
			})
			.OnFailed((s2, e2) =>
			{
				Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при отправке отчета в архив", e2);
			})
			.Build(new BackgroundHandlerContext(), new BackgroundHandlerKey(new List<string>() { reportTask.GetTaskId().ToString() }));

			if (bgh.IsReady)
			{
				bgh.ExecuteOperation();
			}
		}

		/// <summary>
		/// Срабатывает по завершении загрузки документа в ЭА, используется для регистрации документа в ЭА
		/// </summary>
		[Task("OnSvodDocumentUploadToArchiveCompleted")]
		static public void OnSvodDocumentUploadToArchiveCompleted(EcardUploadIdentifier ecardUploadIdentifier)
		{
			// With no file transfers there is nothing to record.
			if (ecardUploadIdentifier.FileTransfers == null) return;

			// The data source comes from the first active IEcardsExtension; if there is none, the
			// loop below never runs and nothing is saved.
			var dataSource = PlatformAddinManager.GetActiveExtensions<IEcardsExtension>().FirstOrDefault()
				?.GetDataSource();

			if (dataSource != null)
			{
				foreach (var fileTransfer in ecardUploadIdentifier.FileTransfers)
				{
					var keyLinks = new List<string>
					{
						Allabex.Core.Utils.Utils.ConvertToString(fileTransfer.EcardLink)
					};

					// The identifier joins the server, the database and the card link, and its
					// string form is what is saved against the document's link.
					var ecardsIdentifier = new LinkString(dataSource.Connection.Server, dataSource.Connection.DataBase, keyLinks);

					// пишем ссылку на документ в Свод
					SaveDataModel2.SaveEArchiveDocument(null, SvodApplication.CurrentUser.OriginalDataSource, Allabex.Core.Utils.Utils.ConvertToInt(fileTransfer.DocLink), ecardsIdentifier.ToString(), isFail: false);
				}
			}
		}
		#endregion
	}
}
