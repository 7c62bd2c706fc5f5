/*
 * Runs a two-stage import from the view. First the chosen files are analysed in the background and
 * the resulting DataSet is handed to the view. Then the rows the user passes back are imported,
 * and an HTML protocol is shown. Both stages arrive as background operations whose code picks the
 * handler, with the payload carried in a string-keyed dictionary. Rows can also take an
 * organization and budget picked from the budget hierarchy, and those values are written into each
 * row before the view is told of the selection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.EOD;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD
{
	public class ImportSufdPresenter : BaseDictionaryPresenterTemplate<IImportSufdView, ImportSufdModel>
	{
		public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
		{
			switch (args.OperationCode)
			{
				case "START_IMPORT":
					// The "files" entry must hold a List<string>. A missing key or another type
					// throws before any background work starts.
					OnStartImport((List<string>)((Dictionary<string, object>)args.Additional)["files"]);
					break;
				case "IMPORT":
					OnImportSufd((List<DataRow>)((Dictionary<string, object>)args.Additional)["rows"]);
					break;
				default:
					base.BackgroundOperation(args);
					break;
			}
		}

		private void OnStartImport(List<string> files)
		{
			// Shared by the worker and the completion delegate, so the analysis result passes from
			// the background job to the completion callback through this local.
			DataSet ds = null;
			base.BeginBackgroundCommand("Анализ файлов для импорта", BghInViewContextBuilder.FromBackgroundCommand(delegate(IBackgroundHandler bgHandler, out object result, object[] parameters)
			{
				result = null;
				ds = base.SimpleModel.AnalyzeFiles(bgHandler, files);
				return true;
			}).OnProgress(OnProgress)
				.OnCompleted(delegate(object sender, CompleteState e)
				{
					// Only a fully completed run shows the analysis, and other completion states
					// leave the view untouched.
					if (e == CompleteState.Completed)
					{
						base.View.ShowAnalyzeResult(ds);
					}
				})
				.OnFailed(delegate(object sender, Exception e)
				{
					// The view still receives a result call, with null, before the error is saved
					// and shown.
					base.View.ShowAnalyzeResult(null);
					DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при анализе импортируемых файлов", e);
				}));
		}

		private void OnImportSufd(List<DataRow> rows)
		{
			// Holds the protocol returned by Import for the completion delegate, and stays empty
			// until the worker sets it.
			string protocol = "";
			base.BeginBackgroundCommand("Импорт...", BghInViewContextBuilder.FromBackgroundCommand(delegate(IBackgroundHandler bgHandler, out object result, object[] parameters)
			{
				result = null;
				protocol = base.SimpleModel.Import(bgHandler, rows);
				return true;
			}).OnProgress(OnProgress)
				.OnCompleted(delegate(object sender, CompleteState e)
				{
					if (e == CompleteState.Completed)
					{
						((IBaseSvodView)base.View).ShowHtmlProtocol(protocol);
					}
				})
				.OnFailed(delegate(object sender3, Exception e3)
				{
					DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при импорте", e3);
				}));
		}

		public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
		{
			string relationID = selectingViewArgs.RelationID;

			if (relationID == "BUDGET_HIERARCHY")
			{
				// The hierarchy opens as a modal child at today's version with versions shown. Any
				// other relation yields null, and no picker is offered.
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
			// The context's Current must be the list of rows being edited. Another type throws
			// InvalidCastException.
			List<DataRow> rows = (List<DataRow>)modifyingContext.Current;

			// Only a single picked value is applied. With zero or several values nothing is
			// written and the view is not notified.
			if (rows != null && selectedValues.Count == 1)
			{
				string relationID = modifyingContext.RelationID;

				if (relationID == "BUDGET_HIERARCHY")
				{
					foreach (DataRow row in rows)
					{
						row["LINK_ORGANIZATION"] = selectedValues[0]["LINK_ORGANIZATION"];
						// The display text joins code and short name with a space, so code "01"
						// and name "Dept" give "01 Dept". Budget is built the same way below.
						row["ORGANIZATION"] = string.Format("{0} {1}", selectedValues[0]["ORGANIZATION_CODE"], selectedValues[0]["ORGANIZATION_NAME_SHORT"]);
						row["LINK_BUDGET"] = selectedValues[0]["LINK_BUDGET"];
						row["BUDGET"] = string.Format("{0} {1}", selectedValues[0]["BUDGET_CODE"], selectedValues[0]["BUDGET_NAME"]);
					}
				}

				// Called after the loop for any relation, once a single value was picked and rows
				// exist.
				base.View.Select(sender, selectedValues, modifyingContext, base.SimpleModel);
			}
		}
	}
}
