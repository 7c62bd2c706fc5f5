/*
 * Two view events start background jobs. New analyses the event's data and rebinds the grid, and
 * Import runs the model's import, whose result is an SvodSaveResult. A successful import with
 * ErrorID zero sends its protocol to an open report-structure presenter, reloads that presenter,
 * and closes this view. Handlers are attached before the base subscription and detached before the
 * base unsubscription.
 */
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainModels.ReportStruct;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.EOD;
using Allabex.Svod.Views.UI.ReportStruct;

// ReSharper disable once CheckNamespace
namespace Allabex.Svod.DomainPresenters.Presenters.EOD
{
	/// <summary>
	/// Представлений для импорта форм отчетности.
	/// </summary>
	public class ReportFormImportPresenter : BaseSvodSimplePresenter<IReportFormImportView, ReportFormImportModel>
	{

		public override void SubscribeToViewEvents()
		{
			View.Import += ViewOnImport;
			View.New += ViewOnNew;
			base.SubscribeToViewEvents();
		}

		public override void UnsubscribeFromViewEvents()
		{
			View.Import -= ViewOnImport;
			View.New -= ViewOnNew;
			base.UnsubscribeFromViewEvents();
		}

		#region Обработчики событий представления

		private void ViewOnImport(IBaseSvodImportView sender, ViewEventArgs<string> args)
		{
			// The model's Import method is the background command itself, and its result is read
			// from the handler in the completion delegate.
			BeginBackgroundCommand("Импорт форм...",
								   BghInViewContextBuilder.FromBackgroundCommand(SimpleModel.Import).OnCompleted(delegate(object sender2, CompleteState completeState)
								   {
									   if (completeState == CompleteState.Completed)
									   {
										   // The cast uses as, so any other result type becomes
										   // null and the view stays open.
										   SvodSaveResult res = ((BackgroundHandler)sender2).Result as SvodSaveResult;
										   if (res != null && res.ErrorID == 0)
										   {
											   // Looks up the presenter registered under
											   // "REPORT_GENERATOR" for this data source. Without
											   // it or its view, the protocol is not shown, but the
											   // reload and close below still run.
											   ReportStructDictionaryPresenter reportStructPresenter = DomainProvider.ResolvePresenter<ReportStructDictionaryPresenter>(DataSource, "REPORT_GENERATOR", null, null);
											   if (reportStructPresenter != null && reportStructPresenter.View != null)
											   {
												   // показать протокол импорта
												   reportStructPresenter.View.ShowHtmlProtocol(res.Protocol);
											   }
											   // Asks an already opened report-structure dictionary
											   // presenter for the same data source and key to
											   // reload.
											   BaseDictionaryPresenterTemplate<IBaseDictionaryView, BaseDictionaryModel>.TryReloadOpenedPresenter<ReportStructDictionaryPresenter, ReportStructDictionaryModel, IReportStructDictionaryView>(DataSource, "REPORT_GENERATOR");
											   View.CloseView();
										   }
									   }
								   })
								   .OnProgress(OnProgress), null);
		}

		private void ViewOnNew(IBaseSvodImportView sender, ViewEventArgs<string> e)
		{
			// The lambda passes the event's string data to Analyze. Its return value and out
			// result become the job's outcome.
			BeginBackgroundCommand("Анализ файла...",
								  BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler h, out object r, object[] a) => SimpleModel.Analyze(h, out r, e.Data)).OnCompleted(delegate(object sender2, CompleteState completeState)
								  {
									  // The view may already be gone when the job ends, so it is
									  // fetched once and checked for null.
									  IBaseSvodImportView view = View;
									  if (view != null)
									  {
										  // BindGrid receives true only for a completed analysis,
										  // and false for any other completion state.
										  view.BindGrid(completeState == CompleteState.Completed);
									  }
								  })
								  .OnProgress(OnProgress), null);
		}

		#endregion
	}
}
