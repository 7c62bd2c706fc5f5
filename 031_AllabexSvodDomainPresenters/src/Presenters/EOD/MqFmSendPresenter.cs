/*
 * Keeps a list of organizations filled from the budget hierarchy picker, and sends data for the
 * view's year, period and organizations in a background job. The "START" operation starts the
 * send, and every other code goes to the base presenter. Each picked organization becomes a new
 * record in the model before the view receives the whole selection.
 */
using System;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.EOD;
using Allabex.Core.Collections;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD
{
	public class MqFmSendPresenter : BaseDictionaryPresenterTemplate<IMqFmSendView, MqFmSendModel>
	{
		public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
		{
			string code = args.OperationCode;

			switch (code)
			{
				case "START":
					SyncSend();
					break;
				default:
					base.BackgroundOperation(args);
					break;
			}
		}

		public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
		{
			string relationID = selectingViewArgs.RelationID;

			if (relationID == "BUDGET_HIERARCHY")
			{
				// Opens the hierarchy as a modal child at today's version with versions shown.
				// Other relations get null.
				return new SelectablePresenterKey(typeof(BudgetHierarchyPresenter), "BUDGET_HIERARCHY", new BudgetHierarchyIdentifier
				{
					Version = DateTime.Today,
					ShowVersions = true
				}, new FrameContext(Core.Views.Abstract.Frame.FrameType.ModalChild));
			}
			return null;
		}

		public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
		{
			// Adds one new record per picked value. An empty selection adds nothing but still
			// reaches the view below.
			foreach (SerializableDictionary<string> orgValues in selectedValues)
			{
				var newRow = SimpleModel.CreateNewRecord();
				// A null record from the model skips that value without stopping the loop.
				if (newRow != null)
				{
					string relationID = modifyingContext.RelationID;

					if (relationID == "BUDGET_HIERARCHY")
					{
						newRow["LINK_ORGANIZATION"] = orgValues["LINK_ORGANIZATION"];
						newRow["CODE"] = orgValues["ORGANIZATION_CODE"];
						newRow["NAME"] = orgValues["ORGANIZATION_NAME"];
						// EndEdit commits the link, code and name copied from the hierarchy into
						// the new record.
						newRow.EndEdit();
					}
				}

			}
			View.Select(sender, selectedValues, modifyingContext, base.SimpleModel);
		}

		private object m_lockThis = new Object();

		private void SyncSend()
		{
			// Carries the send result from the worker to the completion delegate. Zero leaves the
			// view alone, and any other value shows an error protocol.
			int res = 0;
			base.BeginBackgroundCommand("Отправка данных в систему финансового менеджмента...", BghInViewContextBuilder.FromBackgroundCommand(delegate(IBackgroundHandler bghandler, out object result, object[] parameters)
			{
				// The view's year, period and organizations are read inside the worker, along with
				// the current user's original data source.
				res = SavedFormExportKSP.SendMQFM(bghandler, SvodApplication.CurrentUser.OriginalDataSource, View.Year, View.Period, View.Organizations);

				result = null;
				return true;
			})
				.OnCompleted(delegate(object s, CompleteState e)
				{
					if (res != 0)
					{
						View.ShowHtmlProtocol("Ошибки при отправке данных");
					}
				})
				.OnFailed(delegate(object s3, Exception e3)
				{
					DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при отправке данных", e3);
				}));
		}
	}
}
