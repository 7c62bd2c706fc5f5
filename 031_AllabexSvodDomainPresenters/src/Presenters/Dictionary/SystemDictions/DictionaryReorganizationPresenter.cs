/*
 * Customizes a dictionary presenter so that a DICTIONARY_UCHR field opens the organizations
 * dictionary as its picker. The picked organization's columns are then copied into the current
 * tree row. Other relations use the base class's picker choice. Every selection, handled or not,
 * ends with View.Select refreshing the view.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using System.Data.SqlClient;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Core.Collections;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.BudgetHierarchy;
using Allabex.Core.Views.Abstract.Frame;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
	public class DictionaryReorganizationPresenter : BaseDictionaryPresenterTemplate<IDictionaryReorganizationView, DictionaryReorganizationModel>
	{
		#region Методы
		public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
		{
			switch (selectingViewArgs.RelationID)
			{
				case "DICTIONARY_UCHR":
					return new SelectablePresenterKey(typeof(OrganizationsDictionaryPresenter));
				default:
					return base.GetSelectablePresenterKey(selectingViewArgs);
			}
		}

		public override void OnValuesSelected(object sender, DictionaryList selectedValues, Allabex.Core.DomainModels.Abstract.BaseSelectModifyingContext modifyingContext)
		{
			string relationID = modifyingContext.RelationID;
			switch (relationID) 
			{
				case "DICTIONARY_UCHR":
					// Current is converted to an int and used as a position in
					// SimpleModel.Tree.Rows, not as a link. Only the first selected value is
					// copied.
					DataRow row = SimpleModel.Tree.Rows[Convert.ToInt32(modifyingContext.Current)];
					row["LINK_ORGANIZATION"] = selectedValues[0]["LINK_ORGANIZATION"];
					row["CODE"] = selectedValues[0]["CODE"];
					row["NAME"] = selectedValues[0]["NAME"];
					row["NAME_SHORT"] = selectedValues[0]["NAME_SHORT"];
					row["INN"] = selectedValues[0]["INN"];
					// EndEdit closes the row's edit so the five column changes are committed
					// together.
					row.EndEdit();
				break;
			}
			// Runs for every relation, including ones the switch leaves untouched.
			View.Select(sender, selectedValues, modifyingContext, SimpleModel);
		}
		#endregion
	}
}
