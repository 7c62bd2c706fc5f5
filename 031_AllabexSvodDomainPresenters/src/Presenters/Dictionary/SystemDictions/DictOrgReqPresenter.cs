/*
 * Routes selection requests from the organisation-requisite attribute grid to a dictionary tree
 * picker or a dictionary column picker, writes the picked values back into the current attribute
 * row, and loads the linked dictionary in the background before an attribute edit.
 * GetSelectablePresenterKey and OnValuesSelected switch on the same RelationID strings, so a new
 * relation has to be added to both. The column picker is scoped to the LINK_DICTION already in the
 * row, so a tree choice normally comes first and fills it.
 */
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.Dictionary.UniDict;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using System.Data;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Multithreading;
using Allabex.Svod.Utils;
using Allabex.Svod.DomainModels.Tasks;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
	public class DictOrgReqPresenter : BaseDictionaryPresenterTemplate<IDictRegOrqView, DictOrgReqModel>
	{
		public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
		{
			// An unknown RelationID falls through to return null, meaning no picker is offered for
			// it.
			switch (selectingViewArgs.RelationID)
			{
				case "ATTRIBUTE_UNIDICT_TREE":
					return new SelectablePresenterKey(typeof(UniDictTreePresenter));
				case "ATTRIBUTE_UNIDICT_COLUMN":
					// The cast requires LINK_DICTION in the current row to hold an int, as written
					// by the tree selection below.
					return new SelectablePresenterKey(typeof(UniDictItemSelectPresenter), relationID: "UNIDICT_SELECT", outcomeIdentifier: new UniDictItemSelectIdentifier { DictionLink = (int)((DataRow)selectingViewArgs.Current)["LINK_DICTION"], Date = new System.DateTime(2079, 6, 6) });
			}
			return null;
		}

		public override void OnValuesSelected(object sender, Core.Collections.DictionaryList selectedValues, Core.DomainModels.Abstract.BaseSelectModifyingContext modifyingContext)
		{
			switch (modifyingContext.RelationID)
			{
				case "ATTRIBUTE_UNIDICT_TREE":
					// Only the first selected line is used, so selectedValues must hold at least
					// one entry.
					var line1 = selectedValues[0];
					var row1 = (DataRow)modifyingContext.Current;
					// TYPE_DATA is defaulted to 1 only when it is empty; an existing value is
					// kept.
					if (Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty(row1["TYPE_DATA"]))
					{
						row1["TYPE_DATA"] = 1;
					}
					row1["LINK_DICTION"] = line1["LINK_DICTION"];
					// A newly linked dictionary invalidates any column picked from the previous
					// one, so the column order is cleared.
					row1["DICTION_COL_ORDER"] = System.DBNull.Value;
					// EndEdit commits the pending changes to the row.
					row1.EndEdit();
					break;
				case "ATTRIBUTE_UNIDICT_COLUMN":
					var line2 = selectedValues[0];
					var row2 = (DataRow)modifyingContext.Current;
					if (Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty(row2["TYPE_DATA"]))
					{
						row2["TYPE_DATA"] = 1;
					}
					// Only the column order is copied; LINK_DICTION stays as the tree selection
					// left it.
					row2["DICTION_COL_ORDER"] = line2["DICTION_COL_ORDER"];
					row2.EndEdit();
					break;
			}

			// The view is notified for every relation, including ones neither case handled.
			this.View.Select(sender, selectedValues, modifyingContext, SimpleModel);
		}

		public override void BackgroundOperation(Allabex.Svod.Views.UI.Dictionary.Abstract.ObjectGroupOperationEventArgs args)
		{
			switch (args.OperationCode)
			{
				case "TRY_EDIT_ATTRIBUTE":
					var row = (DataRow)args.Additional["ROW"];
					DataSet uniDict = null;
					// uniDict stays null when the row has no linked dictionary, yet DICTION is
					// still added, so the view always finds the key. On completion the same args,
					// now holding DICTION, go to View.AfterBackgroundOperation; on failure the
					// error is saved and shown.
					this.BeginBackgroundCommand("Подготовка справочника...", BghInViewContextBuilder.FromBackgroundCommand((BackgroundCommand)((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
					{
						result = null;
						if (!row["LINK_DICTION"].IsNullOrDBNullOrEmpty())
						{
							uniDict = UniDictModel.LoadDictionary(bgHandler, DataSource, this.SimpleModel.Dictionaries, (int)row["LINK_DICTION"]);
						}
						args.Additional.Add("DICTION", uniDict);
						return true;
					})).OnCompleted((object s2, CompleteState e2) => this.View.AfterBackgroundOperation(args)).OnFailed((object s3, System.Exception e3) => Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError(e3.Message, e3)));
					break;
				default:
					// Every other operation code is left to the base presenter.
					base.BackgroundOperation(args);
					break;
			}
		}
	}
}
