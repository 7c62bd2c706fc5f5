/*
 * Handles the Excel import settings dictionary. It chooses the picker for the form and
 * organization columns and writes the picked values into the edited row, cloning that row for each
 * extra pick. For the EDIT_EXCEL_SETTINGS operation it loads the row's form structure in the
 * background. The loaded data is handed back through the event arguments' Additional map under
 * DATA, and the view's AfterBackgroundOperation runs once the command completes.
 */
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using Allabex.Svod.Views;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
	using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
	public class ExcelImportSettingsPresenter : BaseDictionaryPresenterTemplate<IExcelImportSettingsView, ExcelImportSettingsModel>
	{
		#region Методы
		public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
		{
			switch (selectingViewArgs.RelationID)
			{
				case "LINK_FORM":
					return new SelectablePresenterKey(typeof(ReportStructDictionaryPresenter));
				case "LINK_ORGANIZATION":
					// The organization picker is the budget hierarchy as of today's date, with
					// versions shown, in a floating frame that returns a cancel or boolean result.
					return new SelectablePresenterKey(typeof(BudgetHierarchyPresenter), "BUDGET_HIERARCHY", new BudgetHierarchyIdentifier() { Version = DateTime.Today, ShowVersions = true },
						new FrameContext(FrameType.FloatingFrameWithCancelBooleanResult));
				default:
					// Any other relation gets a null key rather than the base class's key.
					return null;
			}
		}

		public override void OnValuesSelected(object sender, DictionaryList selectedValues, Allabex.Core.DomainModels.Abstract.BaseSelectModifyingContext modifyingContext)
		{
			// Here Current is treated as a row link and resolved with GetRowByLink. If no row
			// matches, nothing is written and the view is not notified.
			int currentIndex = Convert.ToInt32(modifyingContext.Current);
			DataRow row = SimpleModel.GetRowByLink(currentIndex);
			if (row != null)
			{
				string relationID = modifyingContext.RelationID;
				switch (relationID)
				{
					case "LINK_FORM":
						for (int i = 0; i < selectedValues.Count; i++)
						{
							// The first pick overwrites the current row, and each further pick
							// gets a CopyItem copy of it. For example, three picked forms give the
							// original row plus two copies, each holding one form's link, code and
							// dates.
							DataRow work = (i == 0) ? row : SimpleModel.CopyItem(row);
							work["LINK_FORM"] = selectedValues[i]["LINK_FORM"];
							work["FORM_CODE"] = selectedValues[i]["CODE"];
							work["BEGIN_DATE"] = selectedValues[i]["BEGIN_DATE"];
							work["END_DATE"] = selectedValues[i]["END_DATE"];
						}
						break;
					case "LINK_ORGANIZATION":
						for (int i = 0; i < selectedValues.Count; i++)
						{
							DataRow work = (i == 0) ? row : SimpleModel.CopyItem(row);
							work["LINK_ORGANIZATION"] = selectedValues[i]["LINK_ORGANIZATION"];
							// The display text joins code and short name. For example, code 101
							// and short name Finance give "101 - Finance"; BUDGET below is built
							// the same way.
							work["ORGANIZATION"] = string.Format("{0} - {1}", selectedValues[i]["ORGANIZATION_CODE"], selectedValues[i]["ORGANIZATION_NAME_SHORT"]);
							work["LINK_BUDGET"] = selectedValues[i]["LINK_BUDGET"];
							work["BUDGET"] = string.Format("{0} - {1}", selectedValues[i]["BUDGET_CODE"], selectedValues[i]["BUDGET_NAME"]);
						}
						break;

				}
				View.Select(sender, selectedValues, modifyingContext, SimpleModel);
			}
		}

		public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
		{
			string operationCode = args.OperationCode;
			switch (operationCode)
			{
				case "EDIT_EXCEL_SETTINGS":
					// The caller must put the edited row in Additional under ROW.
					DataRow row = (DataRow)args.Additional["ROW"];
					DataSet data = null;
					
					BeginBackgroundCommand("Загрузка настроек...",
						BghInViewContextBuilder.FromBackgroundCommand(new BackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
							{
								result = null;
								// When the row has no form link, no load happens, but DATA is
								// still added with a null value.
								if (!row["LINK_FORM"].IsNullOrDBNullOrEmpty())
								{
									data = Svod.DomainModels.Abstract.LoadDataModel2.GetFormStructForExcelImport(bgHandler, (int)row["LINK_FORM"], false, new LoadDataContext2(DataSource));
								}
								args.Additional.Add("DATA", data);
								return true;
							}))
							.OnCompleted((s, e) => { View.AfterBackgroundOperation(args); })
							.OnFailed((s3, e3) =>
							{
								// On failure the error is saved and shown with the exception's
								// message, and this code does not call AfterBackgroundOperation.
								Tasks.SaveAndShowSvodError(e3.Message, e3);
							})
					, null);
					break;
				default:
					// Every other operation code is left to the base presenter.
					base.BackgroundOperation(args);
					break;
			}
		}
		#endregion
	}
}
