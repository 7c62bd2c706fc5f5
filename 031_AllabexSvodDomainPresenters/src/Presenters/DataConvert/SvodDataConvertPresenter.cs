/*
 * Runs the data conversion screen in expert mode. Data is loaded by event name in the background
 * and its tables are added to the view's relational outcome. Other view requests open a saved
 * form, a report structure or the template converter through the domain provider, and then load
 * nothing further themselves.
 */
using System;
using Allabex.Svod.Views.UI.DataConvert;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.Views.Events;
using System.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainObjects.ModelIdentifiers.DataConvert;
using Allabex.Svod.DomainObjects.ModelIdentifiers.ReportStruct;
using Allabex.Svod.Utils.Constants;
using Allabex.Core.Configuration;
using Allabex.Svod.Views.UI.EOD.SavedForm;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.EOD;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Views.UI.ReportStruct;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainObjects;
using System.Linq;
using Allabex.Core.Utils;
using Allabex.Svod.DomainModels.Tasks;

namespace Allabex.Svod.DomainPresenters.Presenters.DataConvert
{
	public class SvodDataConvertPresenter : BaseSvodDataConvertPresenter<ISvodDataConvertView>
	{
		public override void SubscribeToViewEvents()
		{
			base.SubscribeToViewEvents();
			View.LoadConvertData += View_LoadConvertData;
			View.OpenForm += View_OpenForm;
			View.OpenReport += View_OpenReport;
			View.OpenTemplateConverter += View_OpenTemplateConverter;
		}

		public override void UnsubscribeFromViewEvents()
		{
			View.LoadConvertData -= View_LoadConvertData;
			View.OpenForm -= View_OpenForm;
			View.OpenReport -= View_OpenReport;
			View.OpenTemplateConverter -= View_OpenTemplateConverter;
			base.UnsubscribeFromViewEvents();
		}

		private void View_LoadConvertData(ISvodDataConvertView sender, LoadConvertDataEventArgs args)
		{
			// The outcome is read from the view before the background command starts, and the
			// background delegate then writes into that same DataSet.
			IOutcomeInfo outcomeInfo = sender.OutcomeInfo;
			string eventName = args.EventName;
			BeginBackgroundCommand("Загрузка данных...",
				BghInViewContextBuilder.
					FromBackgroundCommand((BackgroundCommand)delegate(IBackgroundHandler bgHandler, out object result, object[] arguments)
	                              {
	                                  result = null;
	                                  // A null DataSet is allowed: nothing is added, but
	                                  // AfterLoadData is still raised for the event name.
	                                  DataSet data = SimpleModel.GetData(bgHandler, eventName, args.Additional);
	                                  if(data != null)
	                                  {
										 RelationalOutcome outcome = (RelationalOutcome)outcomeInfo.Outcome;
									  	 DataSet outcomeData = outcome.Data;
                                           data.Tables.OfType<DataTable>().ToList().ForEach(delegate(DataTable dt)
	                                       {
	                                           // Each table is copied because a DataTable can
	                                           // belong to only one DataSet. If the outcome already
	                                           // holds a table with the same name, Add throws and
	                                           // the failure goes to OnFailed.
	                                           outcomeData.Tables.Add(dt.Copy());
	                                       });
									  }
	                                  return true;
	                              }).
					OnCompleted((OnCompletedCommand)delegate(object s3, CompleteState e3)
											{
												sender.AfterLoadData(eventName);
											}).
					OnFailed((OnFailedCommand)delegate(object s2, Exception e2)
											{
												// Errors here go through ErrorHelper.ShowError
												// rather than the Tasks error handler that the
												// settings presenters use.
												ErrorHelper.ShowError(e2.Message, e2);
											}));
		}
		
		private void View_OpenReport(ISvodDataConvertView sender, OpenReportEventArgs args)
		{
			SavedFormTasks.OpenSavedFormByLink(SimpleModel, args.SavedFormLink);
		}

		private void View_OpenForm(ISvodDataConvertView sender, OpenFormEventArgs args)
		{
			// Only the link is set on the identifier, and the resolved presenter is opened at once
			// without waiting for any result.
			ReportStructIdentifier identifier = new ReportStructIdentifier() { Link = args.FormLink };
			DomainProvider.ResolvePresenter<ReportStructPresenter>(DataSource, identifier).BeginOpen();
		}

		private void View_OpenTemplateConverter(ISvodDataConvertView sender, EventArgs args)
		{
			TemplateConverterPresenter p = DomainProvider.ResolvePresenter<TemplateConverterPresenter>(DataSource);
			p.BeginOpen();
		}
	}
}
