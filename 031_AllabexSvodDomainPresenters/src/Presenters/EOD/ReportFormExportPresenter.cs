/*
 * Exports the report forms checked in the view as a background job when the view raises DoExport.
 * On success it tells the user the save directory and closes the view. The handler is attached
 * after the base subscription and detached before the base unsubscription.
 */
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.DomainObjects.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.EOD;
using System;

// ReSharper disable once CheckNamespace
namespace Allabex.Svod.DomainPresenters.Presenters.EOD
{
	/// <summary>
	/// Представлений для экспорта форм отчетности.
	/// </summary>
	public class ReportFormExportPresenter : BaseSvodSimplePresenter<IReportFormExportView, ReportFormExportModel>
	{

		public override void SubscribeToViewEvents()
		{
			base.SubscribeToViewEvents();

			View.DoExport += View_DoExport;
		}

		public override void UnsubscribeFromViewEvents()
		{
			View.DoExport -= View_DoExport;
			base.UnsubscribeFromViewEvents();
		}

		#region Обработчики событий представления

		void View_DoExport(IBaseDoExportView sender, EventArgs args)
		{
			// Read before the job starts, so the success message can name the directory to save
			// to.
			BaseSvodExportIdentifier identifier = SimpleModel.OutcomeIdentifier;
			BeginBackgroundCommand("Экспорт форм...",
								   BghInViewContextBuilder.FromBackgroundCommand(delegate(IBackgroundHandler bgHandler, out object result, object[] arguments)
								   {
									   result = null;
									   SimpleModel.Export2(bgHandler, View.CheckedLinks);
									   return true;
								   }).OnCompleted(delegate(object s, CompleteState e)
								   {
									   // The temporary folder is cleared on every completion
									   // state, and the failure path clears it as well.
									   EODUtils.ClearTempFolder();

									   if (e == CompleteState.Completed)
									   {
										   // Shown only for a completed export, and the view
										   // closes right after.
										   ChooseBox.Show(string.Format("Экспорт успешно завершен. Файлы сохранены в директории {0}", identifier.DirectotyToSave), "Экспорт", ChooseBoxButtons.OK, ChooseIcons.OK);
										   View.CloseView();
									   }
								   })
													 .OnFailed(delegate(object s, Exception e)
													 {
														 EODUtils.ClearTempFolder();
														 DomainModels.Tasks.Tasks.SaveAndShowSvodError(e.Message, e);
													 })
													 .OnProgress(OnProgress), null);
		}

		#endregion
	}
}
