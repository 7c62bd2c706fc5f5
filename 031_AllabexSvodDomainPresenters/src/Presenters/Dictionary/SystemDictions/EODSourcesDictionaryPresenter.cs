/*
 * Connects the EOD sources dictionary to three selection forms and writes what the user picks back
 * into dictionary rows. GetSelectablePresenterKey chooses which form opens for a relation.
 * OnValuesSelectedAsync then receives the picked values for that same relation. It fills the row
 * the selection was started from, adds a copy of that row for each further value, and passes the
 * selection on to the view. BackgroundOperationAsync loads form table data in the background for
 * the column settings operation and sends any other operation to the base presenter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Collections;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Multithreading;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
	/// <summary>
	/// Презентер справочника источников данных ЭОД.
	/// </summary>
	public class EODSourcesDictionaryPresenter : BaseDictionaryPresenter<IEODSourcesDictionaryView, EODSourcesDictionaryModel>
	{
		/// <summary>
		/// Конструктор класса <see cref="EODSourcesDictionaryPresenter"/>.
		/// </summary>
		/// <param name="deps"> Зависимости презентера справочника.</param>
		public EODSourcesDictionaryPresenter(BaseDictionaryPresenterDeps<IEODSourcesDictionaryView, EODSourcesDictionaryModel> deps)
			: base(deps)
		{
		}

		/// <summary>
		/// Возвращает ключ презентера для формы уточняющего выбора
		/// </summary>
		protected override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
		{
			// Any other RelationID falls through to return null.
			switch (selectingViewArgs.RelationID)
			{
				case "REPORT_GENERATOR": return new SelectablePresenterKey(typeof(ReportStructDictionaryPresenter));
				// The hierarchy opens as a dialog with today's date as its version.
				case "BUDGET_HIERARCHY": return new SelectablePresenterKey(typeof(BudgetHierarchyPresenter), "BUDGET_HIERARCHY", new BudgetHierarchyIdentifier()
				{
					Version = DateTime.Today, ShowVersions = true, OutcomeSchemaID = "SELECT"
				}, FrameType.Dialog);
				case "UNIDICT_SELECT": return new SelectablePresenterKey(typeof(UniDictItemSelectPresenter), selectingViewArgs.RelationID);
			}
			return null;
		}

		/// <summary>
		/// Вызывается при выборе уточняющих значений.
		/// </summary>
		/// <param name="sender"> Источник события.</param>
		/// <param name="selectedValues"> Выбранные уточняющие значения.</param>
		/// <param name="modifyingContext"> Контекст выбора (какое операционное действие вызвало выбор).</param>
		/// <param name="cancellationToken"> Токен отмены выполнения метода.</param>
		public override async Task OnValuesSelectedAsync(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext, CancellationToken cancellationToken = default)
		{
			// UNIDICT_SELECT values are not applied to rows here, and the view's SelectAsync is
			// not called for them either.
			if (modifyingContext.RelationID == "UNIDICT_SELECT") return;

			var items = new Dictionary<int, DataRow>();
			// Current holds the link of the row the selection started from. If no row matches it,
			// nothing is changed and the view is not notified.
			var closeId = Convert.ToInt32(modifyingContext.Current);
			var baseRow = Model.GetRowByLink(closeId);
			if (baseRow != null)
			{
				switch (modifyingContext.RelationID)
				{
					case "REPORT_GENERATOR":
						for (int i = 0; i < selectedValues.Count; i++)
						{
							// The first selected value is written into the existing row, and each
							// later value gets a copy of it. For example, three picked forms give
							// the original row plus two copies, each with its own FORM_CODE.
							var row = i == 0 ? baseRow : Model.CopyItem(baseRow);
							row["FORM_CODE"] = selectedValues[i]["CODE"];
							// The key is the row's CloseCode value, or 0 when it is absent.
							// Dictionary.Add throws if two rows share a key.
							items.Add(Utils.Utils.DataSetUtils.GetValue<int>(row, Model.CloseCode, 0), row);
						}
						break;
					case "BUDGET_HIERARCHY":
						for (int i = 0; i < selectedValues.Count; i++)
						{
							var row = i == 0 ? baseRow : Model.CopyItem(baseRow);
							// Each pair of fields is filled only when the table has that link
							// column. The display text is built as "code - name".
							if (row.Table.Columns.Contains("LINK_ORGANIZATION"))
							{
								row["LINK_ORGANIZATION"] = selectedValues[i]["LINK_ORGANIZATION"];
								row["ORGANIZATION"] = $"{selectedValues[i]["ORGANIZATION_CODE"]} - {selectedValues[i]["ORGANIZATION_NAME_SHORT"]}";
							}
							if (row.Table.Columns.Contains("LINK_BUDGET"))
							{
								row["LINK_BUDGET"] = selectedValues[i]["LINK_BUDGET"];
								row["BUDGET"] = $"{selectedValues[i]["BUDGET_CODE"]} - {selectedValues[i]["BUDGET_NAME"]}";
							}
							items.Add(Utils.Utils.DataSetUtils.GetValue<int>(row, Model.CloseCode, 0), row);
						}
						break;
				}
				
				// For REPORT_GENERATOR, BUDGET_HIERARCHY and any other relation whose base row was
				// found, the view is told about the selection after the rows are filled.
				await ((ISelectedView)View).SelectAsync(sender, selectedValues, modifyingContext, cancellationToken);
			}
		}

		/// <summary>
		/// Обработка операций с выбранными объектами.
		/// </summary>
		/// <param name="args"> Информация об операции.</param>
		/// <param name="token"> Уведомление об отмене операции</param>
		public override async Task BackgroundOperationAsync(ObjectGroupOperationEventArgs args, CancellationToken token)
		{
			if (args.OperationCode == "OPEN_COLUMNS_SETTINGS")
			{
				try
				{
					// RunInViewContext runs the load under the view context with a progress
					// message.
					await TaskBuilder.FromAsync(async ct =>
					{
						// args.Additional must be a Dictionary<string, object> that holds
						// FORM_CODE. The loaded DataSet is added to the same dictionary under
						// DATASET, which is how the view gets it.
						var loadDataIdent = new LoadDataIdentifier()
						{
							StoredProcedure = "dbo.raa_get_saved_form_tables_info",
							StoredProcedureStringParams = new()
							{
								{ "vFormCode", ((Dictionary<string, object>)args.Additional)["FORM_CODE"].ToString() }
							}
						};
						var ds = await LoadDataProxy.GetDataSetAsync(DataSource, loadDataIdent, ct);
						((Dictionary<string, object>)args.Additional).Add("DATASET", ds);
					}).RunInViewContext(ViewContext, "Получение данных о форме...");

					// This runs only after the load has finished, so DATASET is already present
					// when the view handles the operation.
					await ((IBaseDictionaryView)View).AfterBackgroundOperationAsync(args, token);
				}
				catch (Exception ex)
				{
					// Load or view errors, including a repeated DATASET key or a missing
					// FORM_CODE, are saved and shown here rather than rethrown.
					Utils.Utils.ExceptionUtils.SaveAndShowError(DataSource, ex.Message, ex);
				}
			}
			else
			{
				// All other operation codes keep the base presenter's handling.
				await base.BackgroundOperationAsync(args, token);
			}
		}
	}
}
