/*
 * Handles the report task list actions for copying saved reports, opening forms in an Excel
 * client, and finishing an extra step after an EDS signature. The copy and open actions run their
 * long work through TaskBuilder in the view context with a progress caption. They then report
 * results through the view's HTML protocol or ChooseBox warnings. Exceptions from these actions
 * are caught and passed to ExceptionUtils.SaveAndShowError with a fixed message rather than
 * rethrown. The signing step shows the server's output message and refreshes the list only after a
 * successful save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainObjects;
using Allabex.Svod.DomainPresenters.Entities.Common;
using Allabex.Svod.DomainPresenters.Entities.Common.WebStorage;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Config;
using Allabex.Svod.Utils.EDS;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.EDS;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Types.Report.SavedForm;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Utilities.Serialization;
using Allabex.Webservice.Structures.Exceptions.Utils;
using Allabex.Core;
using Allabex.Core.Utils;
using Allabex.Core.DataSources;
using Allabex.Core.DomainControllers.Abstract.Presenters.DeprecatedUtils;
using Allabex.Core.Utils.Abstract.Input;
using Allabex.Core.Utils.Abstract.ViewMessage;
using Allabex.Core.Utils.Misc;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Multithreading;
using Allabex.Svod.Utils.Structures.Config;
using Allabex.Svod.Utils.Utils;
using MKS.Spreadsheet;
using Newtonsoft.Json;
using Allabex.Webservice.Structures.ClientMessages;
using Allabex.Svod.Views.UI.Report.BudgetState;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
	public abstract partial class ReportTaskListPresenter<TViewInterface, TModel> : BaseDictionaryPresenter<TViewInterface, TModel, ReportTaskListPresenterDeps<TViewInterface, TModel>>
		where TViewInterface : IReportTaskListView
		where TModel : IReportTaskListModel
	{
		/// <summary>
		/// The copy target comes from selectedValue keys: the period, nullable budget and
		/// organization links, and the DEL_REPORTS flag, which defaults to false when absent.
		/// </summary>
		protected async Task OnCopyReportAsync(List<ISavedFormInfo> savedForms, SerializableDictionary<string> selectedValue, CancellationToken cancellationToken)
		{
			var period = DictionaryUtils.GetValue<string, object, Period>(selectedValue, "BUSINESS_PERIOD");
			var budgetLink = DictionaryUtils.GetValue<string, object, int?>(selectedValue, "LINK_BUDGET");
			var organizationLink = DictionaryUtils.GetValue<string, object, int?>(selectedValue, "LINK_ORGANIZATION");
			var delReports = DictionaryUtils.GetValue(selectedValue, "DEL_REPORTS", false);
			// The lambda below fills this variable, so it stays null if copying throws or returns
			// nothing, and then no protocol is shown.
			StringBuilder htmlProtocol = null;

			try
			{
				await TaskBuilder
					.FromAsync(async _ =>
					{
						// Passes the model's full forms list along with the selected saved forms,
						// and asks for all reports to be copied.
						htmlProtocol = CopyReportsUtils.CopySavedForms(DataSource, savedForms, Model.AllFormsList, period, budgetLink, organizationLink, delReports, copyAllReports: true);
					}).RunInViewContext(ViewContext, "Копирование отчетов...");

				if (htmlProtocol is not null)
					View.ShowHtmlProtocol(htmlProtocol.ToString());
			}
			catch (Exception ex)
			{
				Utils.Utils.ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при копировании отчета", ex);
			}
		}

		protected async Task OnOpenExcelClientAsync(List<ISavedFormInfo>? savedForms, CancellationToken cancellationToken)
		{
			// Excel support depends on whether the view implements IExcelClientView; otherwise
			// only a warning is shown.
			var excelClient = View as IExcelClientView;
			if (excelClient is null)
			{
				await ChooseBox.ShowAsync("Excel-клиент недоступен", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);
				return;
			}

			// Исключаем из списка все формы, для которых ещё не создан отчёт
			var excelForms = (savedForms ?? new List<ISavedFormInfo>()).Where(sf => sf.SavedFormLink > 0).ToList();
			// A null selection is treated as empty, so null input and selections made only of
			// uncreated reports both stop here; for links 0, 5 and -1, only the form with link 5
			// survives the filter.
			if (excelForms.Count == 0)
			{
				await ChooseBox.ShowAsync("Excel-клиент недоступен для несозданных отчетов" + ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM, "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);
				return;
			}

			try
			{
				// Открываем excel-клиент
				await TaskBuilder
						.FromAction(_ => CreateExcelFiles(excelClient))
						.RunInViewContext(ViewContext, "Открытие excel-клиента...");

				// Открываем загруженные ранее на сервер формы
				var availableForms = excelForms.Where(sf => sf.IsRead && sf.IsWrite).ToList();
				// Only forms that are both readable and writable count; a form with read rights
				// alone is dropped.
				if (availableForms.Count > 0)
				{
					// The comparison ignores case, so "rro" is excluded too; if every editable
					// form is RRO, the RRO warning replaces opening the client.
					availableForms = availableForms.Where(sf => !string.Equals("RRO", sf.FormCode, StringComparison.InvariantCultureIgnoreCase)).ToList();

					if (availableForms.Count > 0)
					{
						// Only the forms with rights and without the "RRO" code are passed on.
						await OnOpenExcelClientInternalAsync(excelClient, availableForms, cancellationToken);
					}
					else
					{
						await ChooseBox.ShowAsync("Редактирование РРО не доступно в excel-клиенте", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);
					}
				}
				else
				{
					// Reached when no created form has both read and write rights.
					await ChooseBox.ShowAsync("Нет прав на редактирование форм", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);
				}
			}
			catch (Exception ex)
			{
				Utils.Utils.ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при открытии excel-клиента", ex);
			}
		}

		/// <summary>
		/// Prepares the Excel files once in the view context. If savedForms is null, nothing else
		/// happens. In a web application the prepared context and forms go to OpenExcelClient.
		/// Otherwise CreateExcelFilesAsync is called again with the same context.
		/// </summary>
		protected async Task OnOpenExcelClientWebAsync(List<ISavedFormInfo> savedForms, IExcelClientView excelClientView, CancellationToken cancellationToken)
		{
			var excelContext = new OpenExcelClientContext();
			try
			{
				await TaskBuilder
						.FromAsync(_ => CreateExcelFilesAsync(excelClientView, excelContext, cancellationToken))
						.RunInViewContext(ViewContext, "Открытие excel-клиента...");

				if (savedForms != null)
				{
					if (AppEnvironment.IsWebApplication)
						excelClientView.OpenExcelClient(excelContext, savedForms);
					else
						await CreateExcelFilesAsync(excelClientView, excelContext, cancellationToken);
				}
			}
			catch (Exception ex)
			{
				Utils.Utils.ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при открытии excel-клиента", ex);
			}
		}

		/// <summary>
		/// Stores the signature result before anything else, even when saveResult is null.
		/// </summary>
		private async Task OnSignAdditionalPostEds(SvodSaveResult saveResult, EdsSignContext signContext, CancellationToken cancellationToken)
		{
			await SaveEdsSignResultAsync(saveResult, signContext, cancellationToken);

			if (saveResult != null)
			{
				// The list is refreshed from the server only when ErrorID is 0, while the output
				// message below is shown for any non-null result. On success, signContext must be
				// an EdsSavedFormSignContext, or the cast throws.
				if (saveResult.ErrorID == 0)
				{
					await UpdateListFromServerAsync(((EdsSavedFormSignContext)(object)signContext).SavedForms, cancellationToken);
				}
				View.ShowHtmlProtocol(saveResult.OutputMessage);
			}
		}
	}
}
