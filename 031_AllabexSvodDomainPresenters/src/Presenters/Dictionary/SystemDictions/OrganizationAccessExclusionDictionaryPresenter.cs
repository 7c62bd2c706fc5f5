/*
 * Adds organizations to the access exclusion list by picking them from the organizations
 * dictionary. One new row is appended to SimpleModel.Data for each picked organization that is not
 * already listed. Unlike the other presenters here, it does not call the view's Select afterwards.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using Allabex.Svod.Views;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using System.Data.SqlClient;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
	public class OrganizationAccessExclusionDictionaryPresenter : BaseDictionaryPresenterTemplate<IOrganizationAccessExclusionDictionaryView, OrganizationAccessExclusionDictionaryModel>
	{
		#region Методы
		/// <summary>
		/// Every relation opens the organizations picker.
		/// </summary>
		public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
		{
			return new SelectablePresenterKey(typeof(OrganizationsDictionaryPresenter));
		}

		public override void OnValuesSelected(object sender, DictionaryList selectedValues, Allabex.Core.DomainModels.Abstract.BaseSelectModifyingContext modifyingContext)
		{
			var table = SimpleModel.Data;
			foreach (var item in selectedValues)
			{
				var link = (int)item["LINK_ORGANIZATION"];
				// Deleted rows are skipped, so an organization removed earlier can be added again.
				// An organization picked twice is added only once, because its first new row is
				// already in the table when the second is checked.
				if (!table.AsEnumerable().Any(r => r.RowState != DataRowState.Deleted && (int)r["LINK_ORGANIZATION"] == link))
				{
					var row = table.NewRow();
					row["LINK_ORGANIZATION"] = link;
					row["CODE"] = item["CODE"];
					row["NAME"] = item["NAME"];
					table.Rows.Add(row);
				}
			}
		}
		#endregion
	}
}
