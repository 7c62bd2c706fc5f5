/*
 * Declares a presenter for the NPA type form 6.7 dictionary. It adds no members of its own, so all
 * of its behavior comes from BaseDictionaryPresenterTemplate, closed over
 * IDictionaryNPATypeForm_6_7_View and DictionaryNPATypeForm_6_7_Model.
 */
using System.Collections.Generic;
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
	public class DictionaryNPATypeForm_6_7_Presenter : BaseDictionaryPresenterTemplate<IDictionaryNPATypeForm_6_7_View, DictionaryNPATypeForm_6_7_Model>
	{
	}
}
