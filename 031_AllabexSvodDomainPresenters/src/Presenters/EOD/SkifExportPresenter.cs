/*
 * Lists reports from a named Skif database and exports the selected ones, both as background
 * commands started by view events. Loading clears the model's report list, fills it from
 * DataSource with the cache bypassed, and then tells the view. Exporting first makes sure the save
 * catalog exists, then runs the model's export. The protocol it returns is shown once the command
 * completes. Missing settings stop either action with a message before any background work starts.
 */
using System;
using System.IO;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Data;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Views.UI.EOD;
using System.Text;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD
{
	/// <summary>
	/// Представление модуля "Экспорт в СККС БП"
	/// </summary>
	public class SkifExportPresenter : 
        BaseSvodSimplePresenter<ISkifExportView, SkifExportModel>
	{
		#region Constructors

        /// <summary>
        /// Конструктор
        /// </summary>
		public SkifExportPresenter()
            : base()
		{
		}

		#endregion
		#region SubscribeToViewEvents

        /// <summary>
        /// подписаться на события представления
        /// </summary>
		public override void SubscribeToViewEvents()
		{
			// The base subscription runs first, and unsubscription reverses this order.
			base.SubscribeToViewEvents();
			View.LoadReports += new Core.Views.Events.ViewEventHandler<ISkifExportView, Core.Views.Events.ViewEventArgs>(View_LoadReports);
			View.ExportReports += new Core.Views.Events.ViewEventHandler<ISkifExportView, SkifExportReportsEventArgs>(View_ExportReports);
		}

        /// <summary>
        /// отписаться от событий представления
        /// </summary>
		public override void UnsubscribeFromViewEvents()
		{
			// New delegate instances still remove the handlers, because delegate equality compares
			// target and method.
			View.LoadReports -= new Core.Views.Events.ViewEventHandler<ISkifExportView, Core.Views.Events.ViewEventArgs>(View_LoadReports);
			View.ExportReports -= new Core.Views.Events.ViewEventHandler<ISkifExportView, SkifExportReportsEventArgs>(View_ExportReports);
			base.UnsubscribeFromViewEvents();
		}

		#endregion
		#region LoadReports
		private void View_LoadReports(ISkifExportView sender, Core.Views.Events.ViewEventArgs args)
		{
			// An empty database name stops the load here, before the report list is cleared.
			if (string.IsNullOrEmpty(SimpleModel.Settings.DataBaseName))
			{
				ChooseBox.Show("Введите наименование базы данных Скиф БП", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Info);
				return;
			}

			BeginBackgroundCommand("Загрузка списка отчетов...", new BackgroundHandlerInViewContextBuilder(new BackgroundCommand(delegate(IBackgroundHandler bgHandler, out object result, object[] parameters)
			{
				// The list is cleared first so that a failed load leaves no list from an earlier
				// load.
				SimpleModel.SkifReports = null;

				// CACHE_MODE.DontUse makes the list come from the database rather than from a
				// cache.
				SimpleModel.SkifReports = LoadDataModel.GetReportsListFromSkif(DataSource, SimpleModel.Settings.DataBaseName, new LoadDataContext(false, CACHE_MODE.DontUse));

				result = null;
				return true;
			}
			)).OnCompleted(delegate(object s2, CompleteState e2)
			{
				// AfterLoadReports runs for every completion state, not only success.
				View.AfterLoadReports();
			}).OnFailed(delegate(object s3, Exception e3)
			{
                ErrorHelper.ShowAndLogError(e3.Message, e3);
			}));
		}
		#endregion

		#region ExportReports
        private void View_ExportReports(ISkifExportView sender, SkifExportReportsEventArgs args)
		{
			// Both checks run on the calling thread, so a missing or uncreatable catalog is
			// reported without starting the export.
			if (string.IsNullOrEmpty(SimpleModel.Settings.SaveCatalog))
			{
				ChooseBox.Show("Не указан каталог для экспорта", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Info);
				return;
			}
			try
			{
                PathHelper.CreateDirectory(SimpleModel.Settings.SaveCatalog);
			}
			catch (Exception ex)
			{
                ErrorHelper.ShowAndLogError(ex.Message, ex);
				return;
			}

            // The closure shares this variable: the background delegate assigns it, and the
            // completion callback reads it.
            StringBuilder protocol = null;
			
			BeginBackgroundCommand("Экспорт отчетов...", new BackgroundHandlerInViewContextBuilder(new BackgroundCommand(delegate(IBackgroundHandler bgHandler, out object result, object[] parameters)
			{
				protocol = SimpleModel.ExportReports(bgHandler, args);
				result = null;
				return true;
			}
			)).OnCompleted(delegate
			{
                // The protocol stays null when the export did not assign one, and then nothing is
                // shown.
                if (protocol != null)
                {
				    View.ShowProtocol(protocol.ToString());
                }
			}).OnFailed(delegate(object s3, Exception e3)
			{
                // On failure the protocol is not shown; the error is shown and logged instead.
                ErrorHelper.ShowAndLogError(e3.Message, e3);
			}).OnProgress(this.OnProgress));
		}
		#endregion

	}
}
