/*
 * Loads a sidewall dictionary for the sidewall selection window. On the view's LoadSidewall event,
 * a background command loads a DataSet through UniDictModel using the presenter's data source and
 * the model's dictionaries. On completion, the result goes back to the view. A failure is shown
 * and logged instead.
 */
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainModels.Selection;
using Allabex.Svod.Views.ViewStates.Selection;
using Allabex.Svod.Views.UI.Selection;
using Allabex.Svod.Views;
using Allabex.Svod.DomainModels.Dictionary.UniDict;


namespace Allabex.Svod.DomainPresenters.Presenters.Selection
{
	/// <summary>
	/// Представление окна выбора боковика
	/// </summary>
	public class SidewallSelectionPresenter :
	  BaseSvodSimplePresenter<ISidewallSelectionView, SidewallSelectionModel>
	{
		public SidewallSelectionPresenter(SidewallSelectionModel model) : base(model) { }

		/// <summary>
		/// Подписка на события пользовательского интерфейса
		/// </summary>
		public override void SubscribeToViewEvents()
		{
			base.SubscribeToViewEvents();

			View.LoadSidewall += new Core.Views.Events.ViewEventHandler<ISidewallSelectionView, LoadSidewallEventArgs>(View_LoadSidewall);
		}

		/// <summary>
		/// Отписка от событий пользовательского интерфейса
		/// </summary>
		public override void UnsubscribeFromViewEvents()
		{
			// Removing a freshly created delegate works because delegate equality compares the
			// target and the method, so this removes the handler added on subscription.
			View.LoadSidewall -= new Core.Views.Events.ViewEventHandler<ISidewallSelectionView, LoadSidewallEventArgs>(View_LoadSidewall);
			base.UnsubscribeFromViewEvents();
		}

		/// <summary>
		/// Обработчик события загрузки боковика из бд
		/// </summary>
		void View_LoadSidewall(ISidewallSelectionView sender, LoadSidewallEventArgs args)
		{
			int dictionLink = args.DictionLink;
			// This captured local is written by the background delegate and read by the completion
			// callback, so it carries the loaded DataSet between threads.
			System.Data.DataSet sidewall = null;
			BackgroundCommand command = new BackgroundCommand(delegate(IBackgroundHandler bgHandler, out object result, object[] arguments)
			  {
				  // The command reports success with a null result, so only the captured local
				  // carries the data.
				  result = null;
				  sidewall = UniDictModel.LoadDictionary(DataSource, SimpleModel.Dictionaries, dictionLink);
				  return true;
			  });

			BeginBackgroundCommand("Загрузка боковика...", new BackgroundHandlerInViewContextBuilder(command)
				.OnCompleted(delegate(object s, Core.Multithreading.CompleteState e) { sender.AfterLoadSidewall(dictionLink, sidewall); })
				.OnFailed(delegate(object s, System.Exception e)
				{
				  // Only the error is reported here, and AfterLoadSidewall is not called on
				  // failure.
				  ErrorHelper.ShowAndLogError(e.Message, e);
				})); 
		}

	}
}
