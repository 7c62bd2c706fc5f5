/*
 * Runs export actions, registered by Task attributes, on lists of saved forms. Most public methods
 * only pick an MskExportMode and pass it to ExportInViewAsync. That method checks the selection,
 * may ask for confirmation, resolves an MskExportModel, builds it, runs the export and shows the
 * returned HTML protocol. The FM export and the two 86N model methods repeat that order
 * themselves: resolve the model, set its inputs, BuildAsync, then the export or status call.
 * Errors from building or exporting are caught and shown through ExceptionUtils; failures while
 * resolving the model are not caught here.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Multithreading;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainModels.EOD.BFT;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.DomainPresenters.Presenters.EOD.BFT;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.BFT;
using Allabex.Utilities;
using EnumUtils = Allabex.Core.Utils.EnumUtils;
using Allabex.Utilities.Serialization;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Views.Controls;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.DomainPresenters.Tasks
{
	public class MskExportTasks 
        : IHaveTasks
    {
        /// <summary>
        /// Передать в ГКУ
        /// </summary>
        /// <remarks>Кнопка 'Выгрузить для ГКУ' в списке сохраненных форм.</remarks>
        [Task("Svod.ExportToGKU")]
        public static Task ExportToGKUAsync(IPresenter presenter, List<ISavedFormInfo> savedForms,CancellationToken cancellationToken = default(CancellationToken))
        {
            // Passing true for checkStatus makes ExportInViewAsync ask for confirmation when any
            // selected form has a SavedFormStatusLink other than 80; the other exports that pass
            // true behave the same way.
            return ExportInViewAsync(presenter, DomainObjects.ModelIdentifiers.EOD.MskExportMode.ToGKU, savedForms, true, cancellationToken);
        }

        /// <summary>
        /// Передать в КСП
        /// </summary>
        /// <remarks>Кнопка 'Выгрузить для КСП' в списке сохраненных форм.</remarks>
        [Task("Svod.ExportToKSP")]
        public static Task ExportToKSPAsync(IPresenter presenter, List<ISavedFormInfo> savedForms, CancellationToken cancellationToken = default(CancellationToken))
        {
			return ExportInViewAsync(presenter, DomainObjects.ModelIdentifiers.EOD.MskExportMode.ToKSP, savedForms, true, cancellationToken);
        }

		/// <summary>
		/// Передать в Мск ЭА
		/// </summary>
		[Task("Svod.ExportToMskEA")]
		public static Task ExportToMskEAAsync(IPresenter presenter, List<ISavedFormInfo> savedForms, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Passing false for checkStatus means no status confirmation is asked before this
			// export, whatever the forms' status links are.
			return ExportInViewAsync(presenter, DomainObjects.ModelIdentifiers.EOD.MskExportMode.ToMskEA, savedForms, false, cancellationToken);
		}

		/// <summary>
		/// Передать в АМ
		/// </summary>
		/// <remarks>Кнопка 'Выгрузить для АМ' в списке сохраненных форм.</remarks>
		[Task("Svod.ExportToAM")]
        public static Task ExportToAMAsync(IPresenter presenter, List<ISavedFormInfo> savedForms, CancellationToken cancellationToken = default(CancellationToken))
        {
			return ExportInViewAsync(presenter, DomainObjects.ModelIdentifiers.EOD.MskExportMode.ToAM, savedForms, true, cancellationToken);
        }

        /// <summary>
        /// Передать в Пакет отчетов по УБП в ГКУ
        /// </summary>
        /// <remarks>Кнопка 'Выгрузить в пакет УБП' в списке сохраненных форм.</remarks>
        [Task("Svod.ExportToUBP")]
        public static Task ExportToUBPAsync(IPresenter presenter, List<ISavedFormInfo> savedForms, CancellationToken cancellationToken = default(CancellationToken))
        {
            return ExportInViewAsync(presenter, DomainObjects.ModelIdentifiers.EOD.MskExportMode.ToUBP, savedForms, true, cancellationToken);
        }

		/// <summary>
		/// Передать в ГИС ДЭПР (УБП)
		/// </summary>
		[Task("Svod.ExportToDEPR")]
		public static Task ExportToDEPRAsync(IPresenter presenter, List<ISavedFormInfo> savedForms, CancellationToken cancellationToken = default(CancellationToken))
		{
			return ExportInViewAsync(presenter, DomainObjects.ModelIdentifiers.EOD.MskExportMode.ToDEPR, savedForms, true, cancellationToken);
		}
		/// <summary>
		/// Передать отчет(ы) в БАРС УБП
		/// </summary>
		/// <remarks>Кнопка 'Выгрузить в БАРС УБП' в списке сохраненных форм.</remarks>
		[Task("Svod.ExportToBARS")]
        public static Task ExportToBARSAsync(IPresenter presenter, List<ISavedFormInfo> savedForms, CancellationToken cancellationToken = default(CancellationToken))
        {
			return ExportInViewAsync(presenter, DomainObjects.ModelIdentifiers.EOD.MskExportMode.ToBARS, savedForms, true, cancellationToken);
        }

		/// <summary>
		/// Передать отчет(ы) в МЗ РС@(Я) УБП
		/// </summary>
		[Task("Svod.ExportToBI")]
		public static Task ExportToBIAsync(IPresenter presenter, List<ISavedFormInfo> savedForms, CancellationToken cancellationToken = default(CancellationToken))
		{
			return ExportInViewAsync(presenter, DomainObjects.ModelIdentifiers.EOD.MskExportMode.ToBI, savedForms, true, cancellationToken);
		}

		/// <summary>
		/// Передать отчет(ы) в ФО УБП
		/// </summary>
		[Task("Svod.ExportToKGH")]
		public static Task ExportToKGHAsync(IPresenter presenter, List<ISavedFormInfo> savedForms, CancellationToken cancellationToken = default(CancellationToken))
		{
			return ExportInViewAsync(presenter, DomainObjects.ModelIdentifiers.EOD.MskExportMode.ToKGH, savedForms, true, cancellationToken);
		}

		/// <summary>
		/// Передать отчет(ы) в АМ МОД УБП
		/// </summary>
		[Task("Svod.ExportToAMMOD")]
        public static async Task ExportToAMMODAsync(IPresenter presenter, List<ISavedFormInfo> savedForms, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Any answer other than Yes, including closing the dialog, ends the task before
            // anything is resolved or exported.
            var ChooseBoxDialogResult = await ChooseBox.ShowAsync("Вы хотите отправить отчеты в АМ МОД АИС УБП?",
                                                                  "Внимание",
                                                                  ChooseBoxButtons.YesNo,
                                                                  ChooseIcons.Question,
                                                                  cancellationToken);
            if (ChooseBoxDialogResult != ChooseBoxDialogResult.Yes) return;

			// checkStatus is false, so after the Yes above no second status dialog appears.
			await ExportInViewAsync(presenter, DomainObjects.ModelIdentifiers.EOD.MskExportMode.ToAMMod, savedForms, false, cancellationToken);
        }

		/// <summary>
		/// Works on a year, a period and a list of organization ids instead of selected saved
		/// forms; all three may be null and go into the identifier unchanged.
		/// </summary>
		public static async Task ExportToFMAsync(IPresenter presenter, int? year, byte? period, List<int> organizations, CancellationToken cancellationToken = default(CancellationToken))
		{
			var identifier = new MskExportIdentifier(DomainObjects.ModelIdentifiers.EOD.MskExportMode.ToFM, null)
			{
				Year = year,
				Period = period,
				Organizations = organizations
			};
			// Model resolution sits outside the try block, so a failure here reaches the caller
			// rather than the error dialog below.
			var model = await SvodStaticModelProvider.ResolveModelAsync<MskExportModel>(presenter.DataSource, identifier, cancellationToken);
			try
			{
				// BuildAsync completes before ExportAsync starts; both run with a progress message
				// in the presenter's view context.
				await TaskBuilder
					.FromAsync<bool>(async (ct) => await model.BuildAsync(ct: ct))
					.RunInViewContext(presenter.ViewContext, "Получение данных...");
				string protocol = await TaskBuilder
					.FromAsync<string>(async (ct) => await model.ExportAsync(true, ct: ct))
					.RunInViewContext(presenter.ViewContext, "Экспорт в ФМ...");
				// A null or empty protocol shows nothing, and the protocol is only shown when the
				// view implements IBaseSvodView.
				if (!string.IsNullOrEmpty(protocol))
                    (presenter.View as IBaseSvodView)?.ShowHtmlProtocol(protocol, @"Протокол отправки в ФМ");
			}
			catch (System.Exception e)
			{
				ExceptionUtils.SaveAndShowError(presenter.DataSource, "Ошибка при отправке в ФМ", e);
			}
		}

        /// <summary>
        /// Отправка формы 86Н
        /// </summary>
        /// <remarks>Кнопка 'Отправка формы 86Н' в списке сохраненных форм.</remarks>
        [Task("Svod.Export86NMSK", "Svod.ReExport86NMSK")]
        public static async Task Export86NMSKAsync(IPresenter presenter, List<ISavedFormInfo> savedForms, CancellationToken cancellationToken = default(CancellationToken))
        {
            // A null or empty selection returns silently, without the warning the other methods
            // show.
            if (savedForms == null || savedForms.Count <= 0) return;

            var identifier = new SavedFormsDictionaryIdentifier() { SavedForms = savedForms };
            // The dialog presenter is created with the selected forms in its identifier and opened
            // with the frame title set through ViewContextOverride.
            Msk86NSendPresenter saveFormPresenter = await PresenterProvider.ResolvePresenterAsync<Msk86NSendPresenter>(presenter.DataSource, identifier, FrameType.Dialog, null, cancellationToken);

            await saveFormPresenter.OpenAndBuildAsync(contextOverride: new ViewContextOverride() 
            {
                FrameInfo = new FrameInfo()
                {
                    Text = "Отправка 86Н"
                }
            }, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Передача формы 86Н
        /// </summary>
        public static async Task Export86NMSKAsync(IPresenter presenter, List<ISavedFormInfo> savedForms,
            SerializableDictionary<int, string> files, SerializableDictionary<int, List<string>> signs,
            CancellationToken cancellationToken = default(CancellationToken))
		{
            // A single form with a negative SavedFormLink blocks the whole send, unlike
            // ExportInViewAsync; an empty list passes because Exists returns false on it.
            if (savedForms == null || savedForms.Exists(s => s.SavedFormLink < 0))
            {
                await ChooseBox.ShowAsync("Передача не доступна для несозданных отчетов", "Внимание", 
                                          ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);
                return;
            }

            var identifier = new MskExportIdentifier(DomainObjects.ModelIdentifiers.EOD.MskExportMode.Send86N, null);
            var model = await SvodStaticModelProvider.ResolveModelAsync<MskExportModel>(presenter.DataSource, identifier, cancellationToken);
            // The selection is assigned to the model before BuildAsync is run.
            model.SavedForms = savedForms;

            try
            {
                await TaskBuilder
                    .FromAsync<bool>(async (ct) => await model.BuildAsync(ct: ct))
                    .RunInViewContext(presenter.ViewContext, "Получение списка отчетов...");

                // The file and signature dictionaries, keyed by int, are passed to the model
                // unchanged.
                string protocol = await TaskBuilder
                    .FromAsync<string>(async (ct) => await model.ExportTo86NAsync(files, signs, ct: ct))
                    .RunInViewContext(presenter.ViewContext, "Передача отчета в ПИВ АСУ ГФ (86Н)...");

                if (!string.IsNullOrEmpty(protocol))
                    (presenter.View as IBaseSvodView)?.ShowHtmlProtocol(protocol, @"Протокол отправки в ПИВ АСУ ГФ (86Н)");

                // The refresh only happens when the caller is a ReportTaskListPresenter; other
                // presenters are left untouched.
                var taskListPresenter = presenter as ReportTaskListPresenter;
                if (taskListPresenter != null)
                    taskListPresenter.UpdateListFromServer(savedForms.Cast<object>().ToList());
            }
			catch (System.Exception e)
			{
				ExceptionUtils.SaveAndShowError(presenter.DataSource, "Ошибка при отправке отчета в ПИВ АСУ ГФ (86Н)", e);
			}
		}
		/// <summary>
		/// Получить статус формы 86Н по отчету
		/// </summary>
		[Task("Svod.Export86NMSKStatus")]
		public static async Task Export86NMSKStatusAsync(IPresenter presenter, List<ISavedFormInfo> savedForms, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Same guard as the send: a null list or any form with a negative SavedFormLink shows
			// a warning and stops.
			if (savedForms == null || savedForms.Exists(s => s.SavedFormLink < 0))
			{
				await ChooseBox.ShowAsync("Получение статуса отправки не доступно для несозданных отчетов", "Внимание",
										  ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);
				return;
			}

			// The Send86N mode also serves status queries; only the final call differs,
			// GetStatus86NAsync instead of an export.
			var identifier = new MskExportIdentifier(DomainObjects.ModelIdentifiers.EOD.MskExportMode.Send86N, null);
			var model = await SvodStaticModelProvider.ResolveModelAsync<MskExportModel>(presenter.DataSource, identifier, cancellationToken);
			model.SavedForms = savedForms;

			try
			{
				await TaskBuilder
					.FromAsync<bool>(async (ct) => await model.BuildAsync(ct: ct))
					.RunInViewContext(presenter.ViewContext, "Получение списка отчетов...");

				string protocol = await TaskBuilder
					.FromAsync<string>(async (ct) => await model.GetStatus86NAsync(ct: ct))
					.RunInViewContext(presenter.ViewContext, "Получение статуса отправки (86Н)...");

				// Unlike the send, no task list refresh follows a status query.
				if (!string.IsNullOrEmpty(protocol))
					(presenter.View as IBaseSvodView)?.ShowHtmlProtocol(protocol, @"Протокол отправки в ПИВ АСУ ГФ (86Н)");
			}
			catch (System.Exception e)
			{
				ExceptionUtils.SaveAndShowError(presenter.DataSource, "Ошибка при получении статуса отправки отчета в ПИВ АСУ ГФ (86Н)", e);
			}
		}

		/// <summary>
		/// Shared path for the mode-based exports; checkStatus decides whether forms whose status
		/// link is not 80 trigger a Yes/No confirmation before sending.
		/// </summary>
		private static async Task ExportInViewAsync(IPresenter presenter, DomainObjects.ModelIdentifiers.EOD.MskExportMode mode,
			List<ISavedFormInfo> savedForms, bool checkStatus, CancellationToken cancellationToken)
		{
			// Stops only when every form has a negative SavedFormLink: links {12, -1} pass, {-1,
			// -3} are rejected. An empty list is rejected too, since TrueForAll returns true on
			// it. Forms with negative links that pass this check stay in the list given to the
			// model.
			if (savedForms == null || savedForms.TrueForAll(s => s.SavedFormLink < 0))
			{
				await ChooseBox.ShowAsync("Передача не доступна для несозданных отчетов", "Внимание",
										  ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);
				return;
			}

			// With checkStatus true, status links {80, 80} skip the dialog and {80, 10} show it.
			var showDialog = checkStatus && savedForms.Exists(sf => sf.SavedFormStatusLink != 80);

			if (showDialog && (await ChooseBox.ShowAsync("Не у всех отчетов поставлен статус \"Принят\"\n Продолжить передачу?", "Внимание",
							   ChooseBoxButtons.YesNo, ChooseIcons.Question, cancellationToken)) != ChooseBoxDialogResult.Yes) return;

			// The enum description supplies the recipient text for the progress message, the
			// protocol title and the error message.
			string exportModeDescription = EnumUtils.GetEnumDescription(mode);
			var identifier = new MskExportIdentifier(mode, null);
			var model = await SvodStaticModelProvider.ResolveModelAsync<MskExportModel>(presenter.DataSource, identifier, cancellationToken);
			model.SavedForms = savedForms;

			try
			{
				await TaskBuilder
					.FromAsync<bool>(async (ct) => await model.BuildAsync(ct: ct))
					.RunInViewContext(presenter.ViewContext, "Получение списка отчетов...");

				string protocol;
				// ToKSP reports progress in the status bar, every other mode in the presenter's
				// view context; both pass the progress reporter p to ExportAsync.
				if (mode == DomainObjects.ModelIdentifiers.EOD.MskExportMode.ToKSP)
					protocol = await TaskBuilder.FromAsync<string>(async (p, ct) => await model.ExportAsync(true, p, ct))
					   .RunInStatusBar("Экспорт отчетов в " + exportModeDescription + "...");
				else
					protocol = await TaskBuilder
						.FromAsync<string>(async (p, ct) => await model.ExportAsync(true, p, ct))
						.RunInViewContext(presenter.ViewContext, "Экспорт отчетов в " + exportModeDescription + "...");

				if (!string.IsNullOrEmpty(protocol))
                    (presenter.View as IBaseSvodView)?.ShowHtmlProtocol(protocol, "Протокол отправки в " + exportModeDescription);

                // Reloads the selected rows from the server after a send, but only when called
                // from the report task list.
                var taskListPresenter = presenter as ReportTaskListPresenter;
                if (taskListPresenter != null)
                    taskListPresenter.UpdateListFromServer(savedForms.Cast<object>().ToList());
			}
			catch (System.Exception e)
			{
				// Any error from building or exporting lands here, and the list refresh above is
				// then skipped.
				ExceptionUtils.SaveAndShowError(presenter.DataSource, "Ошибка при отправке отчета в " + exportModeDescription, e);
			}

		}

	}
}
