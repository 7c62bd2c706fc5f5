/*
 * Prints, exports or saves report saved forms for a presenter. The public OnPrintReportAsync first
 * copies template, procedure and print-form link overrides from the additional dictionary onto the
 * saved forms. It then either stores a multi-form batch on a task-list model for a web view, or
 * calls the private overload to print. The private overload prints synchronously or asynchronously
 * through ReportPrinter. After a synchronous save it wraps each saved form in a completed
 * ReportTask, adds a stamped PDF and files from EArchiveTasks, and sends the tasks to the file
 * archive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.Tasks;
using Allabex.Core.Views.Abstract.DisplayPosition;
using Allabex.Core.Views.Multithreading;
using Allabex.Core.Views.ViewStates;
using Allabex.Reports.Core.Enums;
using Allabex.Reports.DomainControllers;
using Allabex.Reports.DomainObjects;
using Allabex.Reports.DomainObjects.ReportManager;
using Allabex.Reports.DomainObjects.ReportParameters;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainModels.Utils;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Serv;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Utilities.Serialization;
using GenerateStatusEnum = Allabex.Core.ReportManager.Enumerators.GenerateStatusEnum;
using ReportTask = Allabex.Core.DomainObjects.ReportManager.ReportTask;

namespace Allabex.Svod.DomainPresenters.Tasks
{
	/// <summary>
	/// Задачи печати (экспорта) и сохранения отчетов
	/// </summary>
	public class ReportPrinterTasks : IHaveTasks
	{
		private readonly ReportPrinter m_reportPrinter;
		private readonly Lazy<ReportManagerPresenter> m_lazyReportManagerPresenter;
		private readonly EArchiveTasks m_eArchiveTasks;
		private readonly IModelDepot m_modelDepot;
		private readonly ISvodUserAccessor m_svodUserAccessor;

		public ReportPrinterTasks(ReportPrinter reportPrinter, Lazy<ReportManagerPresenter> lazyReportManagerPresenter,
			EArchiveTasks eArchiveTasks, IModelDepot modelDepot, ISvodUserAccessor svodUserAccessor)
		{
			m_reportPrinter = reportPrinter;
			m_lazyReportManagerPresenter = lazyReportManagerPresenter;
			m_eArchiveTasks = eArchiveTasks;
			m_modelDepot = modelDepot;
			m_svodUserAccessor = svodUserAccessor;
		}

		private ReportManagerPresenter ReportManagerPresenter
		{
			get { return m_lazyReportManagerPresenter.Value; }
		}

		public async Task OnPrintReportAsync(IBasePresenter presenter, PrintReportEventArgs printArgs, SerializableDictionary<string> additional,
			CancellationToken cancellationToken)
		{
			// An override applies only when its key is present. It is then written to every saved
			// form, replacing that form's own value.
			if (additional.TryGetValue(@"TEMPLATE", out var template))
			{
				printArgs.SavedForms.ForEach(sf => sf.TemplateName = template.ToString());
			}

			if (additional.TryGetValue(@"PROCEDURE", out var procedure))
			{
				printArgs.SavedForms.ForEach(sf => sf.PrintProcedure = procedure.ToString());
			}

			if (additional.TryGetValue(@"LINK_PRINT_FORM", out var printFormLink))
			{
				// The LINK_PRINT_FORM value is cast directly to int, so it must already hold an
				// integer.
				printArgs.SavedForms.ForEach(sf => sf.PrintFormLink = (int)printFormLink);
			}

			// In Save mode the web view stays null, so saving always goes through the plain print
			// call below.
			var webPrintableView = printArgs.PrintMode != PrintMode.Save ? presenter.View as IWebPrintableView : null;
			if (webPrintableView != null)
			{
				webPrintableView.SetAdditionalPrintOptions(printArgs);
				// With more than one saved form and a task-list model, nothing is printed here.
				// The options and forms are stored on the model and the model is persisted to the
				// depot under its key. The saved form links are returned under BATCH_PRINT in
				// additional, and the method returns without calling SetPrintResultAsync.
				if (printArgs.SavedForms?.Count > 1 && presenter.Model is IReportTaskListModel reportTaskListModel)
				{
					reportTaskListModel.PrintOptions = printArgs.PrintOptions;
					reportTaskListModel.SavedForms = printArgs.SavedForms;
					await m_modelDepot.PutAsync(reportTaskListModel.Key, reportTaskListModel, null, cancellationToken);
					additional.Add(@"BATCH_PRINT", printArgs.SavedForms.Select(sf => sf.SavedFormLink).ToList());
					return;
				}
			}

			// This is reached in Save mode, for views that are not IWebPrintableView, for
			// single-form prints, and for models that are not task lists. A web view then receives
			// the outcome through SetPrintResultAsync.
			await OnPrintReportAsync(presenter, printArgs, cancellationToken);

			if (webPrintableView != null)
			{
				await webPrintableView.SetPrintResultAsync(printArgs, additional, cancellationToken);
			}
		}

		private async Task OnPrintReportAsync(IBasePresenter presenter, PrintReportEventArgs printArgs, CancellationToken cancellationToken = default)
		{
			var dataSource = presenter.DataSource;
			if (printArgs.SyncPrint)
			{
				// In the synchronous case the print runs inside a status-bar task and is awaited,
				// so the steps below see the finished report files.
				await TaskBuilder.FromAsync(async ct =>
				{
					await m_reportPrinter.SyncPrint(dataSource, printArgs, ct);
				}).RunInStatusBar("Синхронная печать...");

				// Archiving follows only a synchronous save that has at least one saved form.
				if (printArgs.PrintMode == PrintMode.Save && printArgs.SavedForms.Count > 0)
				{
					var tasks = new List<ReportTask>();

					foreach (var savedForm in printArgs.SavedForms)
					{
						// Each saved form becomes a new ReportTask with a fresh Guid, already
						// marked Completed. It carries the form's archive parameters, report data,
						// base parameters, document link and result files.
						var task = new ReportTask(Guid.NewGuid()) {
							ResultStatus = GenerateStatusEnum.Completed,
							FileArchiveParams = savedForm.PrintTaskArguments.FileArchiveParams,
							ResultFiles = savedForm.ReportFiles,
							ReportData = savedForm.PrintTaskArguments.ReportData,
							ReportBaseParameters = savedForm.PrintTaskArguments.ReportBaseParameters,
							DocLink = savedForm.PrintTaskArguments.DocLink,
						};

						// A form with null result files still gets a task, but no stamped PDF and
						// no extra archive files are added to it.
						if (task.ResultFiles != null)
						{
							// Stamping is tried only when there is exactly one result file. A
							// non-empty returned path replaces the list with that single stamped
							// PDF; otherwise the original file stays.
							if (task.ResultFiles.Count == 1)
							{
								var exportPath = (await m_svodUserAccessor.GetCurrentUserAsync(cancellationToken)).ExportTempPath;
								var pdfWithStampFile =
									await m_reportPrinter.CreatePdfFileWithStampsAsync(savedForm, exportPath, printArgs, task.ResultFiles[0], null, cancellationToken);
								if (!string.IsNullOrEmpty(pdfWithStampFile))
								{
									task.ResultFiles = new List<string>(1) {pdfWithStampFile};
								}
							}
							// The extra files are appended after the existing entries, so the
							// printed or stamped report stays first in ResultFiles.
							task.ResultFiles.AddRange(await m_eArchiveTasks.GetSavedFormFilesForEaAsync(savedForm, null, cancellationToken));
							task.ResultFiles.AddRange(await m_eArchiveTasks.GetExportResultForEaAsync(savedForm, null, cancellationToken));
						}
						tasks.Add(task);
					}

					// All tasks go to the file archive in one call. A non-empty protocol is shown
					// as HTML only when the view is an IBaseSvodView; otherwise nothing is shown.
					var protocol = await m_eArchiveTasks.SendSvodTasksToFileArchiveAsync(tasks, dataSource, cancellationToken);
					if (!string.IsNullOrEmpty(protocol))
					{
						if (presenter.View is IBaseSvodView baseSvodView)
						{
							baseSvodView.ShowHtmlProtocol(protocol);
						}
					}
				}
			}
			else
			{
				// The asynchronous print task is not awaited. This method and the caller's
				// SetPrintResultAsync therefore do not wait for it to finish, and no archiving
				// step follows it.
				TaskBuilder.FromAsync(async ct =>
				{
					await m_reportPrinter.AsyncPrint(dataSource, printArgs, ct);
				}).RunInStatusBar("Асинхронная печать...");
			}
		}
	}
}
