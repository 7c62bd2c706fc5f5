/*
 * Drives the exclusion dictionary. The user picks a report form, a budget hierarchy node or
 * check-sum groups for the edited row, and the picks are written into that row or its copies.
 * Every touched row is then passed to the model's AutoFill, which runs as a background command.
 * Rows to fill are collected in a map keyed by the int value of the model's CloseCode column. The
 * same autofill path can also be started directly with the AUTOFILL operation.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.BudgetHierarchy;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using Allabex.Svod.Views;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
	using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
	public class ExclusionDictionaryPresenter : BaseDictionaryPresenterTemplate<IExclusionDictionaryView, ExclusionDictionaryModel>
	{
		#region Методы
		public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
		{
			switch (selectingViewArgs.RelationID)
			{
				case "REPORT_GENERATOR":
					return new SelectablePresenterKey(typeof(ReportStructDictionaryPresenter));
				case "BUDGET_HIERARCHY":
					return new SelectablePresenterKey(typeof(BudgetHierarchyPresenter), "BUDGET_HIERARCHY",
						new BudgetHierarchyIdentifier() { Version = DateTime.Today, ShowVersions = true },
						new FrameContext(FrameType.FloatingFrameWithCancelBooleanResult));
				case "CHECK_SUMS_GROUPS":
					// Check-sum groups open the generic dictionary presenter on the
					// LIST_MDKS_GROUP list.
					return new SelectablePresenterKey(typeof(BaseDictionaryPresenter), "LIST_MDKS_GROUP");
				default:
					return null;
			}
		}

		public override void OnValuesSelected(object sender, DictionaryList selectedValues, Allabex.Core.DomainModels.Abstract.BaseSelectModifyingContext modifyingContext)
		{
			int currentIndex = Convert.ToInt32(modifyingContext.Current);
			// Current is a row link. An unmatched link skips both autofill and View.Select.
			DataRow row = SimpleModel.GetRowByLink(currentIndex);
			Dictionary<int, DataRow> rowsForAutoFill = new Dictionary<int, DataRow>();
			if (row != null)
			{
				string relationID = modifyingContext.RelationID;
				switch (relationID)
				{
					case "REPORT_GENERATOR":
						for (int i = 0; i < selectedValues.Count; i++)
						{
							// Extra picks are copied with CopyItem(row, false), while budget picks
							// below pass true. The flag's meaning belongs to the model.
							DataRow work = (i == 0) ? row : SimpleModel.CopyItem(row, false);
							work["FORM_CODE"] = selectedValues[i]["CODE"];
							// Dictionary.Add throws on a duplicate key, so the original row and
							// each copy must hold distinct CloseCode values.
							rowsForAutoFill.Add(work[SimpleModel.CloseCode].ConvertToInt(), work);
						}
						break;
					case "BUDGET_HIERARCHY":
						for (int i = 0; i < selectedValues.Count; i++)
						{
							DataRow work = (i == 0) ? row : SimpleModel.CopyItem(row, true);
							work["LINK_ORGANIZATION"] = selectedValues[i]["LINK_ORGANIZATION"];
							work["ORGANIZATION"] = string.Format("{0} - {1}", selectedValues[i]["ORGANIZATION_CODE"], selectedValues[i]["ORGANIZATION_NAME_SHORT"]);
							work["LINK_BUDGET"] = selectedValues[i]["LINK_BUDGET"];
							work["BUDGET"] = string.Format("{0} - {1}", selectedValues[i]["BUDGET_CODE"], selectedValues[i]["BUDGET_NAME"]);
							rowsForAutoFill.Add(work[SimpleModel.CloseCode].ConvertToInt(), work);
						}
						break;
					case "CHECK_SUMS_GROUPS":
						DataRow updatingRow = row;
						// This case updates only the current row and makes no copies. The picked
						// codes are joined with semicolons, so picks A, B and C give "A;B;C". With
						// no picks, codes stays null.
						string codes = null;
						for (int i = 0; i < selectedValues.Count; i++)
						{
							codes += ((codes == null) ? "" : ";") + selectedValues[i]["CODE"];
						}
						updatingRow["MDKS"] = codes;
						rowsForAutoFill.Add(updatingRow[SimpleModel.CloseCode].ConvertToInt(), updatingRow);
						break;

				}
				// For an unhandled relation the map stays empty, and ExecuteAutoFill returns
				// without starting anything.
				ExecuteAutoFill(rowsForAutoFill);
				View.Select(sender, selectedValues, modifyingContext, SimpleModel);
			}
			
		}

		public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
		{
			if (String.Equals(args.OperationCode, "AUTOFILL"))
			{
				// Reads the row map from Additional. A null or empty map makes ExecuteAutoFill do
				// nothing.
				ExecuteAutoFill(args.GetAdditional<Dictionary<int, DataRow>>(null));
			}
			else
			{
				base.BackgroundOperation(args);
			}
		}

		/// <summary>
		/// Starts a background command that runs the model's AutoFill on the given rows, keyed by
		/// CloseCode. Null or empty input returns immediately.
		/// </summary>
		private void ExecuteAutoFill(Dictionary<int, DataRow> rowsForAutoFill)
		{
			if (rowsForAutoFill == null || rowsForAutoFill.Count == 0)
			{
				return;
			}

			BeginBackgroundCommand("Автозаполнение справочника...",
					BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand((IBackgroundHandler bghandler, out object result, object[] parameters) =>
					{
						result = null;
						SimpleModel.AutoFill(bghandler, rowsForAutoFill);
						return true;
					}))
					.OnFailed((s3, e3) =>
					{
						// Failures are saved and shown with a fixed message plus the exception. No
						// completion handler is attached, so the view is not called back here.
						Tasks.SaveAndShowSvodError("Ошибка при автозаполнении", e3);
					})
				, null);
		}
		#endregion
	}
}
