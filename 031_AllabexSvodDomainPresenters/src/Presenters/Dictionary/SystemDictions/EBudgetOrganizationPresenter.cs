/*
 * Declares a presenter with no members of its own. All of its behavior comes from
 * BaseSvodSimplePresenter for IEBudgetOrganizationView and EBudgetOrganizationModel, rather than
 * from the dictionary template the neighboring presenters use.
 */
using System.Collections.Generic;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.Views;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
	public class EBudgetOrganizationPresenter : BaseSvodSimplePresenter<IEBudgetOrganizationView, EBudgetOrganizationModel>
	{
	}
}
