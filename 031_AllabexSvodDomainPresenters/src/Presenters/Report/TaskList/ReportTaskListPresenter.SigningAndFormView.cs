/*
 * Signs, unsigns and opens the electronic archive view for saved report forms in the task list.
 * Signing and unsigning first keep only forms with a positive SavedFormLink and show a warning
 * when none remain. Signing then branches on the model's ReportEdsSchema, while unsigning runs the
 * model call with progress, shows its protocol and reloads the list. Viewing reads the form's
 * archive link, loads its card data and either opens each archive card or shows the system monitor
 * log.
 */
namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Allabex.Core.Data;
using Allabex.Core.Utils;
using Allabex.Core.Views.Multithreading;
using Allabex.EOD.Core.Models;
using Allabex.FileArchive.DomainObjects.OutcomeIdentifiers;
using Allabex.Reports.DomainControllers;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.EDS;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Utilities;

/// <summary>
/// Презентатор "Список задачников к отправке"
/// </summary>
/// <typeparam name="TViewInterface">Тип представления, реализующего интерфейс <see cref="IReportTaskListView"/>.</typeparam>
/// <typeparam name="TModel">Тип данных, реализующих интерфейс <see cref="IReportTaskListModel"/>.</typeparam>
public abstract partial class ReportTaskListPresenter<TViewInterface, TModel> : BaseDictionaryPresenter<TViewInterface, TModel, ReportTaskListPresenterDeps<TViewInterface, TModel>>
	where TViewInterface : IReportTaskListView
	where TModel : IReportTaskListModel
{
	/// <summary>
	/// Наложить подпись на сохраненные формы
	/// </summary>
	/// <param name="savedForms">Данные о сохранненных формах</param>
	/// <param name="cancellationToken">Токен отмены операции</param>
	/// <returns></returns>
	public async Task SaveFormSignAsync(List<ISavedFormInfo> savedForms, CancellationToken cancellationToken = default)
	{
		// не найдено отчетов по параметру, отображаем сообщение
		var savedCandidateSave = savedForms
			.Where(sf => sf.SavedFormLink > 0)
			.ToList();

		// Only forms with SavedFormLink above zero count as created; for example, links 0, 5 and 7
		// leave two candidates, while all zeros end here with a warning and nothing is signed.
		if (savedCandidateSave.Count == 0)
		{
			await ChooseBox.ShowAsync($"Подписание недоступно для несозданных отчетов{ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM}", "Внимание", cancellationToken: cancellationToken).ConfigureAwait(false);
			return;
		}

		// The Operational schema signs the candidates at once through TrySignObjectsAsync; any
		// other schema goes through the model and a selection event instead.
		switch (this.Model.Settings.ReportEdsSchema)
		{
			case ReportEdsSchema.Operational:
				var context = new EdsSavedFormSignContext
				{
					SavedForms = savedCandidateSave,
				};

				await this.TrySignObjectsAsync(context, cancellationToken).ConfigureAwait(false);

				break;
			default:

				// The model receives the full list, including uncreated forms, while the selection
				// event keyed "SAVED_FORM_SIGN_MODEL" carries only the filtered candidates.
				this.Model.FillSavedForms(savedForms);

				await this.OnValuesSelectingAsync(new Core.Views.Events.SelectingViewEventArgs("SAVED_FORM_SIGN_MODEL", savedCandidateSave), cancellationToken).ConfigureAwait(false);

				break;
		}
	}

	/// <summary>
	/// Снять подпись с сохраненных форм
	/// </summary>
	/// <param name="savedForms">Данные о сохранненных формах</param>
	/// <param name="cancellationToken">Токен отмены операции</param>
	/// <returns></returns>
	public async Task SaveFormUnSignAsync(List<ISavedFormInfo> savedForms, CancellationToken cancellationToken = default)
	{
		// не найдено отчетов по параметру, отображаем сообщение
		var formsToUnsign = savedForms
			.Where(sf => sf.SavedFormLink > 0)
			.ToList();

		if (formsToUnsign.Count == 0)
		{
			await ChooseBox.ShowAsync($"Снятие подписи недоступно для несозданных отчетов{ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM}", "Внимание", cancellationToken: cancellationToken).ConfigureAwait(false);
		}
		else
		{
			try
			{
				// The model call runs through TaskBuilder in the view context under a progress
				// caption and gets the builder's token ct, not the method's cancellationToken.
				var result = await TaskBuilder
					.FromAsync<SvodSaveResult>(async (progress, ct) => await this.Model.SaveFormUnSignAsync(formsToUnsign, progress, ct).ConfigureAwait(false))
					.RunInViewContext(this.ViewContext, "Снятие подписи...")
					.ConfigureAwait(false);

				// A null result is shown as a refusal to unsign, and in that case the list is not
				// reloaded.
				if (result != null)
				{
					if (!result.Protocol.IsNullOrDBNullOrEmpty())
					{
						this.View.ShowHtmlProtocol(result.Protocol);
					}

					// Reloading happens only after a non-null result, so the list shows the
					// changed signature state.
					await this.ReloadAsync(cancellationToken: cancellationToken).ConfigureAwait(false);
				}
				else
				{
					this.View.ShowHtmlProtocol("Снятие подписи запрещено");
				}
			}
			catch (Exception ex)
			{
				// Any exception here, including one from the reload, is saved and shown rather
				// than rethrown.
				ExceptionUtils.SaveAndShowError(this.DataSource, "Ошибка при снятии подписи", ex);
			}
		}
	}

	/// <summary>
	/// Просмотр электронного архива для формы сохранения
	/// </summary>
	public async Task OpenFormView(ISavedFormInfo savedForm)
	{
		var sectionText = string.Empty;
		var protocol = string.Empty;

		var row = this.Model.GetSavedFormRow(savedForm);

		var archLink = row.GetString("R_SAVED_FORM_EARCHIVE_LINK");

		// A form without an archive link has nothing to view, so the method returns without any
		// message.
		if (string.IsNullOrEmpty(archLink))
		{
			return;
		}

		try
		{
			var ds = await TaskBuilder
				.FromAsync<DataTable>(ct => this.Model.GetFormEcardAsync(archLink, ct))
				.RunInViewContext(this.ViewContext, "Чтение информации...")
				.ConfigureAwait(false);

			if (DataSetUtils.HasRows(ds))
			{
				// Only the first row is read: DATA is parsed as a link string holding card ids,
				// and PROTOCOL is the log shown when no card ids are found.
				var mainRow = ds.Rows[0];

				sectionText = mainRow.GetString("DATA");
				protocol = mainRow.GetString("PROTOCOL");

				// A null data source, whether the extension is absent or returns null, leads to
				// the "module not connected" error below.
				var ds1 = ReportManagerPresenter.EcardsExtension?.GetDataSource();

				if (ds1 != null)
				{
					var linkData = new LinkString(sectionText);

					var records = linkData.Ecards;

					if (records is { Count: > 0 })
					{
						// Each card id is opened separately; if the view does not implement
						// IFileArchiveView, nothing is opened and nothing is shown.
						if (this.View is IFileArchiveView view)
						{
							foreach (var recordId in linkData.Ecards)
							{
								view.EcardOpen(
									ds1,
									recordId);
							}
						}
					}
					else
					{
						// Карточка архива не сформирована, поэтому мы выводим лог системного монитора.
						this.View.ShowHtmlProtocol(protocol, "Системный монитор");
					}
				}
				else
				{
					ChooseBox.ShowError("Модуль \"Электронный архив\" не подключен или не может быть использован текущим пользователем...", null, null);
				}
			}
		}
		catch (Exception ex)
		{
			// Failures while loading or opening cards are saved and shown with a generic caption.
			ExceptionUtils.SaveAndShowError(this.DataSource, "Ошибка", ex);
		}
	}
}
