/*
 * Starts KS and MDKS checks, total calculation and autofill for a list of saved forms, and
 * finishes the checks and autofill once a context comes back. Each starting method first rejects a
 * list with no created form (SavedFormLink > 0). It then runs Model.FillSavedForms inside the view
 * context under a progress caption and filters the same list by the flags on its entries. If forms
 * remain, it raises a selecting event or calls ReportCalculationsPresenter directly; otherwise it
 * shows a warning. The finishing methods read a "CONTEXT" entry from the first selected value and
 * pass it to the check or autofill routine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Collections;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Multithreading;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Report.TaskList;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;

public abstract partial class ReportTaskListPresenter<TViewInterface, TModel> : BaseDictionaryPresenter<TViewInterface, TModel, ReportTaskListPresenterDeps<TViewInterface, TModel>>
	where TViewInterface : IReportTaskListView
	where TModel : IReportTaskListModel
{
	/// <summary>
	/// Проверить контрольные соотношения
	/// </summary>
	public async Task TryCheckKSAsync(List<SavedFormCheckKSInfo> savedForms, CheckKSMode checkMode, CancellationToken cancellationToken)
	{
		// A form counts as created only when its SavedFormLink is positive; for example, two
		// entries both with link 0 produce the warning, and nothing further runs.
		if (savedForms.Where(sf => sf.SavedFormLink > 0).ToList().Count == 0)
		{
			await ChooseBox.ShowAsync($"Проверка невозможна для несозданных отчетов{ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM}", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);
			return;
		}

		try
		{
			// The filter runs after FillSavedForms on the same objects, so it sees whatever that
			// call sets; only created forms with IsCheck set are kept.
			var canCheckMeldaDex = await TaskBuilder
				.FromFunc(_ =>
				{
					// Заполним информацию о формах отчетов
					Model.FillSavedForms(savedForms);
					return savedForms.Where(sf => sf.SavedFormLink > 0 && sf.IsCheck).ToList();
				})
				.RunInViewContext(ViewContext, "Проверка КС...")
				.ConfigureAwait(false);

			// The property pattern also fails on null, so a null result falls through to the
			// warning below.
			if (canCheckMeldaDex is { Count: > 0 })
			{
				// This identifier travels as the outcome of the selecting event, carrying the
				// action type, the filtered forms and the requested mode together.
				var reportCalculationsSettingsIdentifier = new ReportCalculationsSettingsIdentifier
				{
					ActionType = ActionType.CheckKS,
					SavedForms = canCheckMeldaDex,
					CheckKSMode = checkMode
				};

				// The "CHECK_KS" key with a blocking view context and multi-select is what
				// distinguishes this request from the MDKS one below.
				await OnValuesSelectingAsync(new SelectingViewEventArgs.Builder("CHECK_KS")
					.BlockingViewContext(ViewContext)
					.OutcomeIdentifier(reportCalculationsSettingsIdentifier)
					.MultiSelect(true)
					.Build(), cancellationToken);
				return;
			}

			// Reached when created forms exist but none has IsCheck set after filling.
			await ChooseBox.ShowAsync("Нет прав на проверку контрольных соотношений", "Внимание",
				ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);
		}
		catch (Exception ex)
		{
			// Any exception from the block, including a cancellation raised inside it, is logged
			// and shown here rather than rethrown.
			ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при проверке контрольных соотношений", ex);
		}
	}

	/// <summary>
	/// Проверить контрольные соотношения
	/// </summary>
	private async Task CheckKSAsync(DictionaryList selectedValues, CancellationToken cancellationToken)
	{
		// A null or empty list, a first entry without "CONTEXT", or a context of another type
		// makes the method return silently.
		if (selectedValues != null &&
		    selectedValues.Count > 0 &&
		    selectedValues[0].TryGetValue("CONTEXT", out var outcome) &&
		    outcome is SavedFormCheckKSContext context)
		{
			// Runs the inside check for the context; the MDKS path calls CheckOutsideKSAsync
			// instead.
			await SavedFormCheckKsTasks.CheckInsideKSAsync(DataSource, context, cancellationToken);
		}
	}

	/// <summary>
	/// Проверить контрольные соотношения
	/// </summary>
	private async Task TryCheckMDKSAsync(List<SavedFormCheckKSInfo> savedForms, CheckKSMode checkMode, CancellationToken cancellationToken)
	{
		// Same gate as the KS path; only the progress caption, the action type and the event key
		// differ.
		if (savedForms.Where(sf => sf.SavedFormLink > 0).ToList().Count == 0)
		{
			await ChooseBox.ShowAsync($"Проверка невозможна для несозданных отчетов{ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM}", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);
			return;
		}

		try
		{
			var canCheckMeldaDex = await TaskBuilder
				.FromFunc(_ =>
				{
					// Заполним информацию о формах отчетов
					Model.FillSavedForms(savedForms);
					return savedForms.Where(sf => sf.SavedFormLink > 0 && sf.IsCheck).ToList();
				})
				.RunInViewContext(ViewContext, "Проверка МДКС...")
				.ConfigureAwait(false);

			if (canCheckMeldaDex is { Count: > 0 })
			{
				var reportCalculationsSettingsIdentifier = new ReportCalculationsSettingsIdentifier
				{
					ActionType = ActionType.CheckMDKS,
					SavedForms = canCheckMeldaDex,
					CheckKSMode = checkMode
				};

				await OnValuesSelectingAsync(new SelectingViewEventArgs.Builder("CHECK_MDKS")
					.BlockingViewContext(ViewContext)
					.OutcomeIdentifier(reportCalculationsSettingsIdentifier)
					.MultiSelect(true)
					.Build(), cancellationToken);
				return;
			}

			await ChooseBox.ShowAsync("Нет прав на проверку контрольных соотношений", "Внимание",
				ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);
		}
		catch (Exception ex)
		{
			ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при проверке контрольных соотношений", ex);
		}
	}

	/// <summary>
	/// Проверить контрольные соотношения
	/// </summary>
	private async Task CheckMDKSAsync(DictionaryList selectedValues, CancellationToken cancellationToken)
	{
		// Same guard as CheckKSAsync; only the first selected value is read, even when several are
		// present.
		if (selectedValues != null &&
		    selectedValues.Count > 0 &&
		    selectedValues[0].TryGetValue("CONTEXT", out var outcome) &&
		    outcome is SavedFormCheckKSContext context)
		{
			await SavedFormCheckKsTasks.CheckOutsideKSAsync(DataSource, context, cancellationToken);
		}
	}

	private async Task CalculateResultsAsync(List<SavedFormCheckKSInfo> savedForms, bool checkKSAfter, CancellationToken cancellationToken)
	{
		// Uses the same created-form gate as the checks, with the calculation wording in the
		// warning.
		if (savedForms.Where(sf => sf.SavedFormLink > 0).ToList().Count == 0)
		{
			await ChooseBox.ShowAsync($"Расчет невозможен для несозданных отчетов{ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM}", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);
			return;
		}

		try
		{
			var canCalcForms = await TaskBuilder
				.FromFunc(_ =>
				{
					// Заполним информацию о формах отчетов
					Model.FillSavedForms(savedForms);
					// A form is calculated only if it is created, writable, unsigned and in an
					// edited status; for example, a signed form with IsWrite set is dropped.
					return savedForms.Where(sf => sf.SavedFormLink > 0 && sf.IsWrite && !sf.IsSigned && Model.Statuses.IsStatusEdited(sf.SavedFormStatusLink)).ToList();
				})
				.RunInViewContext(ViewContext, "Расчет итогов...")
				.ConfigureAwait(false);

			if (canCalcForms is { Count: > 0 })
			{
				// The CheckKS flag asks the calculation to follow with a KS check on the same
				// forms.
				var context = new Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations.SavedFormCalculationContext
				{
					CheckKS = checkKSAfter,
					SavedForms = canCalcForms
				};

				// Unlike the checks, the calculation needs no selection step and is started here
				// directly.
				await ReportCalculationsPresenter.CalculateResultsAsync(this, context, cancellationToken);
			}
			else await ChooseBox.ShowAsync("Нет прав на расчет итогов", "Внимание",
				ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);
		}
		catch (Exception ex)
		{
			ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при расчете итогов", ex);
		}
	}

	/// <summary>
	/// Проверка возможности автозаполнения
	/// </summary>
	/// <param name="savedForms">Выбранные запросы на заполнение форм</param>
	/// <param name="cancellationToken">ИД отмены задачи</param>
	private async Task TryAutoFillAsync(List<SavedFormCheckKSInfo> savedForms, CancellationToken cancellationToken)
	{
		// Если только шаблоны, то делать нечего
		if (savedForms.Where(sf => sf.SavedFormLink > 0).ToList().Count == 0)
		{
			await ChooseBox.ShowAsync($"Автозаполнение невозможно для несозданных отчетов{ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM}", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);
			return;
		}

		try
		{
			var canCalcForms = await TaskBuilder
				.FromFunc(_ =>
				{
					// Заполним информацию о формах отчетов
					Model.FillSavedForms(savedForms);
					// Uses the same eligibility filter as CalculateResultsAsync.
					return savedForms.Where(savedForm => savedForm.SavedFormLink > 0 && savedForm.IsWrite && !savedForm.IsSigned && Model.Statuses.IsStatusEdited(savedForm.SavedFormStatusLink)).ToList();
				})
				.RunInViewContext(ViewContext, "Автозаполнение...")
				.ConfigureAwait(false);

			if (canCalcForms is { Count: > 0 })
			{
				// Distinct collapses the forms to their set of data sources; the query is lazy, so
				// Count and FirstOrDefault below each enumerate it again.
				var canCalcFormsOnDifferentDataSources = canCalcForms.Select(sf => sf.DataSource).Distinct();

				//если выбранные формы попадают на разные источники, то выведем предупреждение
				if (canCalcFormsOnDifferentDataSources.Count() > 1)
				{
					// For example, three eligible forms spread over two data sources stop the
					// whole autofill here, without filling any of them.
					await ChooseBox.ShowAsync("Выбранные отчеты должны находиться на одной БД", "Внимание",
						ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);
					return;
				}

				// Exactly one distinct data source exists at this point, so this is the one shared
				// by every eligible form.
				var dataSource = canCalcFormsOnDifferentDataSources.FirstOrDefault();

				// The eligible forms go into the builder itself, and the event targets their
				// shared data source rather than the presenter's own DataSource.
				await OnValuesSelectingAsync(new SelectingViewEventArgs.Builder("AUTOFILL", canCalcForms)
					.BlockingViewContext(ViewContext)
					.DataSource(dataSource)
					.Build(), cancellationToken);
			}
			else await ChooseBox.ShowAsync("Нет прав на автозаполнение", "Внимание",
				ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);
		}
		catch (Exception ex)
		{
			ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при автозаполнении", ex);
		}
	}

	/// <summary>
	/// Автозаполнение
	/// </summary>
	private async Task AutoFillAsync(DictionaryList selectedValues, CancellationToken cancellationToken)
	{
		// Same guard pattern, but the context must be a SavedFormAutoFillContext.
		if (selectedValues != null &&
		    selectedValues.Count > 0 &&
		    selectedValues[0].TryGetValue("CONTEXT", out var outcome) &&
		    outcome is SavedFormAutoFillContext context)
		{
			// Passes SvodUserAccessor along with the context, which the check calls above do not.
			await ReportCalculationsPresenter.AutoFillAsync(this, context, SvodUserAccessor, cancellationToken);
		}
	}
}
