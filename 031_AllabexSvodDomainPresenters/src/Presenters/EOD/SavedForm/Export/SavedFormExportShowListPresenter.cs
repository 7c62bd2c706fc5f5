/*
 * Backs the list view of the saved-form export. A chosen format selects which model routine runs
 * on the selected rows as a background command. When the Xml, Xlsx or SvodKS export finishes
 * successfully with an EodOutcome, that outcome goes to the SavedFormExportPresenter, whose
 * DoNextBrick carries on the script in this presenter's host container.
 */
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.EOD.DomainControllers.Presenters;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.EOD.SavedForm.Export;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI.EOD;
using System;
using System.Linq;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Views;
using Allabex.Svod.Utils.Constants;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm.Export
{
	[EODScriprtBrick("show-list-export", "urn:allabex:svod:eod:transform")]
	public class SavedFormExportShowListPresenter : BaseSvodSimplePresenter<IShowListExportView, SavedFormExportShowListModel>
	{
		public SavedFormExportShowListPresenter(SavedFormExportShowListModel model)
			: base(model)
		{ 
		}


		public override void SubscribeToViewEvents()
		{
			base.SubscribeToViewEvents();
			View.Export += OnExport;
			View.ExportFormat += OnExportFormat;
		}

		public override void UnsubscribeFromViewEvents()
		{
			base.UnsubscribeFromViewEvents();
			View.Export -= OnExport;
			View.ExportFormat -= OnExportFormat;
		}

		/// <summary>
		/// Only Xlsx is handled. It runs GetExportFormat in the background and configures the view
		/// only on Success; any other format does nothing.
		/// </summary>
		void OnExportFormat(IShowListExportView sender, ExportFormatEventArgs args)
		{
			switch (args.ExportFormat)
			{
				case SavedFormExportFormatType.Xlsx:
					BeginBackgroundCommand("Получение кода выгружаемого файла", (new BackgroundHandlerInViewContextBuilder(SimpleModel.GetExportFormat, args.ExportFormat))
					.OnCompleted((sender2, completeState) =>
					{
						if (completeState == CompleteState.Success)
						{
							sender.ConfigureExportFormat(args.ExportFormat);
						}
					}).OnProgress(OnProgress));
					break;
			}
		}

		void OnExport(IShowListExportView sender, ExportEventArgs args)
		{
			// The selected rows are copied into a list when the event fires. Any format other than
			// the three listed starts no export.
			switch (args.ExportFormat)
			{
				case SavedFormExportFormatType.Xml:
					// Xml and SvodKS receive the folder path, the archive flag and the version.
					BeginBackgroundCommand("Экспорт отчетов...", (new BackgroundHandlerInViewContextBuilder(SimpleModel.Export, args.SelectedRows.ToList(), sender.Path, sender.IsArchive, sender.Version))
						.OnCompleted((sender2, completeState) =>
						{
							OnCompletedExport(sender2, completeState, sender);
						}).OnProgress(OnProgress));
					break;
				case SavedFormExportFormatType.Xlsx:
					// Xlsx goes to ExportInternal with the folder and file name combined into one
					// path, the fixed value -1 and the archive flag, and with no version.
					BeginBackgroundCommand("Экспорт отчетов...", (new BackgroundHandlerInViewContextBuilder(SimpleModel.ExportInternal, args.SelectedRows.ToList(), PathHelper.Combine(sender.Path, sender.FileName), -1, sender.IsArchive))
						.OnCompleted((sender2, completeState) =>
						{
							OnCompletedExport(sender2, completeState, sender);
						}).OnProgress(OnProgress));
					break;
				case SavedFormExportFormatType.SvodKS:
					BeginBackgroundCommand("Экспорт отчетов...", (new BackgroundHandlerInViewContextBuilder(SimpleModel.ExportSvodKS, args.SelectedRows.ToList(), sender.Path, sender.IsArchive, sender.Version))
						.OnCompleted((sender2, completeState) =>
						{
							OnCompletedExport(sender2, completeState, sender);
						}).OnProgress(OnProgress));
					break;
			}
		}

		/// <summary>
		/// Nothing follows unless the command succeeded and its Result is an EodOutcome. Otherwise
		/// the script is left on its current step.
		/// </summary>
		private void OnCompletedExport(object sender, CompleteState completeState, IShowListExportView view)
		{
			if (completeState == CompleteState.Success)
			{
				var transformOutcome = ((IBackgroundHandler)sender).Result as Core.EOD.Models.EodOutcome;
				if (transformOutcome != null)
				{
					var exportPersenter = ((IBasePresenter)this).ResolveSimplePresenter<SavedFormExportPresenter>();
					var exportModel = exportPersenter.SimpleModel;
					if (exportModel != null)
					{
						// The export model's outcome is replaced before DoNextBrick, so the next
						// brick works on the data this export produced.
						exportModel.Outcome = transformOutcome;
						exportPersenter.DoNextBrick(ViewContext.HostContainer, new Core.Views.Events.EOD.ProcessBrickEventArgs());
					}
				}
			}
		}
	}
}
