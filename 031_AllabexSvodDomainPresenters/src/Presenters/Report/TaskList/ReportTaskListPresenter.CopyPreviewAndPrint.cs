/*
 * These partial-class handlers copy, preview and print saved forms from the task list. Each
 * handler first requires at least one form with a positive SavedFormLink and otherwise shows a
 * warning. It then runs a model call through TaskBuilder in the view context under a progress
 * caption. The resulting forms go to OnValuesSelectingAsync with an operation key ("COPY_REPORTS",
 * "PREVIEW_REPORTS" or "PRINT_REPORTS"). Exceptions from the model call or the forwarding step are
 * handed to ExceptionUtils.SaveAndShowError with DataSource.
 */
using Allabex.Core.Constants;
using Allabex.Core.Data;
using Allabex.Core.DataSelecting;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Utils;
using Allabex.Core.Utils.Comparers;
using Allabex.Core.Utils.Extensions;
using Allabex.Core.Utils.Filter;
using Allabex.Core.Utils.Info;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Multithreading;
using Allabex.DbClient;
using Allabex.DbClient.Dialect;
using Allabex.ReportCalculation;
using Allabex.Svod.DomainModels.Report.OperativeInformation;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Report.OperativeInformation;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList.OperativeIncome;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.Report.TreeDataSelecting;
using Allabex.Svod.DomainPresenters.Presenters.Report.TreeDataSelecting.ExternalSource;
using Allabex.Svod.DomainPresenters.Presenters.Report.TreeDataSelecting.Tree;
using Allabex.Svod.DomainPresenters.Presenters.Settings;
using Allabex.Svod.Reports;
using Allabex.Svod.Reports.Utils;
using Allabex.Svod.SignatureService.Common;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Extensions;
using Allabex.Svod.Utils.Structures.Report;
using Allabex.Svod.Utils.Structures.Report.Calculation;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Views.UI.Report.SetCreation;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
	public abstract partial class ReportTaskListPresenter<TViewInterface, TModel> : BaseDictionaryPresenter<TViewInterface, TModel, ReportTaskListPresenterDeps<TViewInterface, TModel>>
		where TViewInterface : IReportTaskListView where TModel : IReportTaskListModel
	{
		public virtual async Task OnCopyAsync(List<ISavedFormInfo> savedForms, CancellationToken cancellationToken)
		{
			// Only forms with a positive link are kept. For example, links 5, 0 and 12 leave two
			// forms, and the unlinked one is dropped without a message.
			var formsToCopy = savedForms.Where(sf => sf.SavedFormLink > 0).ToList();
			if (formsToCopy.Count is 0)
			{
				await ChooseBox.ShowAsync("Копирование недоступно для несозданных отчетов" + ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM, "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);
			}
			else
			{
				try
				{
					// The clone call receives every linked form, including those that the
					// read/write filter below leaves out.
					await TaskBuilder
						.FromAction(ct => DomainModel.CloneSavedForms(formsToCopy, ct))
						.RunInViewContext(ViewContext, "Копирование отчетов...");

					// A form is forwarded for further copy handling only when both IsRead and
					// IsWrite are true.
					var savedFormsTemp = formsToCopy.Where(sf => sf.IsRead && sf.IsWrite).ToList();
					if (savedFormsTemp.Count > 0)
					{
						await OnValuesSelectingAsync(new("COPY_REPORTS", savedFormsTemp), cancellationToken);
					}
					else
					{
						await ChooseBox.ShowAsync("Нет прав на копирование форм", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);
					}
				}
				catch (Exception ex)
				{
					// This catch covers both the cloning and the forwarding. The exception is not
					// rethrown, so the returned task completes normally after the error is shown.
					Allabex.Svod.Utils.Utils.ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при копировании отчетов", ex);
				}
			}
		}

		public virtual async Task OnPreviewSavedFormsAsync(List<ISavedFormInfo> savedForms, CancellationToken cancellationToken)
		{
			// This link count only decides whether to continue. The unfiltered savedForms list,
			// including unlinked entries, is what reaches ReChecksAccessByIDsSelect.
			if (savedForms.Where(sf => sf.SavedFormLink > 0).ToList().Count is 0)
			{
				await ChooseBox.ShowAsync("Предварительный просмотр невозможен для несозданных отчетов" + ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM,
										"Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);
			}
			else
			{
				try
				{
					// The forms to preview are whatever the model's access re-check returns, not
					// the caller's selection as passed.
					var selectedFormsForPreview = await TaskBuilder
						.FromFunc(ct => DomainModel.ReChecksAccessByIDsSelect(savedForms, ct))
						.RunInViewContext(ViewContext, "Предварительный просмотр...");

					// A null result and an empty result both lead to the no-rights message.
					if (selectedFormsForPreview is not null and { Count: > 0 })
					{
						await OnValuesSelectingAsync(new("PREVIEW_REPORTS", selectedFormsForPreview), cancellationToken);
					}
					else
					{
						await ChooseBox.ShowAsync("Нет прав на предварительный просмотр", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);
					}
				}
				catch (Exception ex)
				{
					Allabex.Svod.Utils.Utils.ExceptionUtils.SaveAndShowError(DataSource, "Ошибка в предварительном просмотре", ex);
				}
			}
		}
		
		public virtual async Task OnPrintSavedFormsAsync(List<ISavedFormInfo> savedForms, CancellationToken cancellationToken)
		{
			// Unlike the preview handler, this filter also skips null entries, and the null test
			// comes first so SavedFormLink is never read on null.
			if (savedForms.Where(sf => sf is not null && sf.SavedFormLink > 0).ToList().Count is 0)
			{
				await ChooseBox.ShowAsync("Печать невозможна для несозданных отчетов" + ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM, "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);
			}
			else
			{
				try
				{
					// As in preview, the whole savedForms list is passed here, not only the
					// linked, non-null entries counted above.
					var selectedFormsForPrint = await TaskBuilder
						.FromFunc(ct => DomainModel.ReChecksAccessByIDsSelect(savedForms, ct))
						.RunInViewContext(ViewContext, "Печать отчетов...");

					// Printing is forwarded only when the re-check returns a non-null, non-empty
					// list.
					if (selectedFormsForPrint is not null and { Count: > 0 })
					{
						await OnValuesSelectingAsync(new("PRINT_REPORTS", selectedFormsForPrint), cancellationToken);
					}
					else
					{
						await ChooseBox.ShowAsync("Нет прав на печать форм", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);
					}
				}
				catch (Exception ex)
				{
					// The print error is logged and shown here and is not rethrown to the caller.
					Allabex.Svod.Utils.Utils.ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при печати отчетов", ex);
				}
			}
		}
	}
}
