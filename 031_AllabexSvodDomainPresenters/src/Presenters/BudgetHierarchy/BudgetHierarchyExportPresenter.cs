/*
 * Runs the organization and budget tree export as a background command when the view raises
 * DoExport. The model's Export receives the background handler and the links checked in the view.
 * The temp folder is cleared both on completion and on failure. On success the user is shown the
 * target directory and the view closes; a failure is shown and logged.
 */
using System;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Utils;
using Allabex.Svod.DomainModels.BudgetHierarchy;
using Allabex.Svod.DomainObjects.ModelIdentifiers.BudgetHierarchy;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.DomainObjects.Utils;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Core.Multithreading;

namespace Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy
{
	/// <summary>
	/// Действия для представления "Экспорт"
	/// </summary>
	public class BudgetHierarchyExportPresenter : 
        BaseSvodSimplePresenter<IBudgetHierarchyExportView, BudgetHierarchyExportModel>
	{
		public override void SubscribeToViewEvents()
		{
			base.SubscribeToViewEvents();
			// Base subscriptions come first, and DoExport is added after them.
			View.DoExport += new Core.Views.Events.ViewEventHandler<Svod.Views.UI.Abstract.IBaseDoExportView, Core.Views.Events.ViewEventArgs>(View_DoExport);
		}

		public override void UnsubscribeFromViewEvents()
		{
			// A new delegate instance still removes the handler, because delegate equality
			// compares target and method.
			View.DoExport -= new Core.Views.Events.ViewEventHandler<Svod.Views.UI.Abstract.IBaseDoExportView, Core.Views.Events.ViewEventArgs>(View_DoExport);
			base.UnsubscribeFromViewEvents();
		}
		private void View_DoExport(Svod.Views.UI.Abstract.IBaseDoExportView sender, Core.Views.Events.ViewEventArgs args)
		{
			// The identifier is read before the background work starts, so the completion callback
			// can show its DirectotyToSave.
			var identifier = (BudgetHierarchyExportIdentifier)SimpleModel.OutcomeIdentifier;

			BeginBackgroundCommand("Экспорт дерева организаций и бюджетов...",
				new BackgroundHandlerInViewContextBuilder(ExportBudgetHierarchy)
					.OnCompleted(delegate(object s2, Core.Multithreading.CompleteState e2)
					{
                        // The temp folder is cleared on every completion state, and on failure
                        // below as well.
                        EODUtils.ClearTempFolder();
						// Only success shows the message and closes the view; any other completion
						// state only clears the temp folder.
						if (e2 == CompleteState.Success)
						{ 
							ChooseBox.Show(string.Format("Экспорт успешно завершен. Файлы сохранены в директории {0}",
							identifier.DirectotyToSave), "Экспорт", ChooseBoxButtons.Ok, ChooseIcons.Info);
							View.CloseView();
						}
					})
					.OnFailed(delegate(object s3, Exception e3)
					{
                        EODUtils.ClearTempFolder();
                        ErrorHelper.ShowAndLogError(e3.Message, e3);
					})
					.OnProgress(this.OnProgress));
		}
		/// <summary>
		/// Always returns true with a null result; export errors reach the OnFailed callback as
		/// exceptions.
		/// </summary>
		private bool ExportBudgetHierarchy(IBackgroundHandler bgHandler, out object result, object[] arguments)
		{
			result = null;
			SimpleModel.Export(bgHandler, View.CheckedLinks);
			return true;
		}
	}
}
