/*
 * Adds a manual import of powers to a dictionary item presenter. When the view is built, it sets
 * the caption of the custom import button and then runs the base build step. On manual import it
 * gets a client from the MCHD service factory and runs the import in the view context with a
 * progress caption. Only after that does it show a success message and reload the dictionary. An
 * exception from any of these steps is passed, with the data source, to the error saver and
 * display helper.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Presenters.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.Identifiers;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Abstract.ViewContext.Methods;
using Allabex.Core.Views.Multithreading;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.UniDict;
using Allabex.Svod.DomainModels.EDS.MCHD;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Dictionary.UniDict;
using Allabex.WCF.Common.Docs;
using Allabex.WCF.Common.Views.Multithreading;
using Allabex.WCF.Imaging.MKS.Docs.Views.Docs;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
	// Presenter для словаря "Полномочия"
	public class DictionaryPowersPresenter : UniDictItemPresenter
	{
		// Фабрика клиента для работы с МЧД
		private readonly Func<IMchdService> m_mchdServiceFactory;

		/// <summary>
		/// All dependencies except the service factory go to the base presenter; the factory is
		/// kept so each import can call it for a client.
		/// </summary>
		public DictionaryPowersPresenter(SvodPresenterDeps<IUniDictItemView, UniDictItemModel> deps, SaveDataProxy saveDataProxy, UniDictLoader uniDictLoader, UniDictTasks uniDictTasks, UiDataRunner<SyncOptionsPresenter> syncOptionsPresenterRunner, IUiSeeker<UniDictTreePresenter> uniDictTreePresenterSeeker, Func<IMchdService> mchdServiceFactory) : base(deps, saveDataProxy, uniDictLoader, uniDictTasks, syncOptionsPresenterRunner, uniDictTreePresenterSeeker)
		{
			m_mchdServiceFactory = mchdServiceFactory;
		}

		/// <summary>
		/// The caption is set again on every build, and the base task is returned unchanged, so
		/// completion still depends on the base build step.
		/// </summary>
		public override Task OnBuiltAsync(CompleteState completeState, IViewState viewState, CancellationToken cancellationToken = default)
		{
			// Настройка кнопки ручного вызова импорта, которая расположена на титульном окне справочника
			Model.Settings.CustomImport = "Импорт полномочий";
			return base.OnBuiltAsync(completeState, viewState, cancellationToken);
		}

		// Логика ручного импорта
		protected override async Task CustomImport(CancellationToken cancellationToken)
		{
			// The try covers the import, the message box and the reload, so a cancellation or
			// failure in any of them also reaches the catch below.
			try
			{
				// The success message and reload run only if this import task completes without
				// throwing.
				await TaskBuilder.FromAsync(async ct =>
				{
					// The factory is called on every import, and the service receives the token
					// that the task builder passes into the delegate.
					await m_mchdServiceFactory().ImportPowersAsync(DataSource, ct);
				}).RunInViewContext(ViewContext, "Импорт полномочий...");

				await ChooseBox.ShowAsync("Импорт выполнен успешно", cancellationToken: cancellationToken);

				// The reload comes after the user closes the success message.
				await ReloadAsync(cancellationToken: cancellationToken);
			}
			catch (Exception ex)
			{
				// Отлавливание ошибок необходимо, тк они никуда больше не записываются
				ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при импорте полномочий", ex);
			}
		}
	}
}
