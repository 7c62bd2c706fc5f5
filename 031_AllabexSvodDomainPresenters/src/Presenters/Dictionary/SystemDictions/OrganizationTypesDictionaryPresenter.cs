/*
 * Presenter for the organization types dictionary that adds no behaviour to
 * BaseDictionaryPresenterTemplate. It is bound to IOrganizationTypesDictionaryView and
 * OrganizationTypesDictionaryModel.
 */
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.Utils.Structures.Dictionary;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Core.DomainControllers.Abstract.Select;
using System.Collections.Generic;
using Allabex.Core.Collections;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
    /// <summary>
    /// Its direct base is the generic template, which is one of the conditions
    /// BaseDictionaryPresenter.GetDictPresenter checks. A KnownEntityIDAttribute on the model can
    /// therefore route an entity code here.
    /// </summary>
    [KnownViewType(typeof(IOrganizationTypesDictionaryView))]
    [KnownModelType(typeof(OrganizationTypesDictionaryModel))]
    public class OrganizationTypesDictionaryPresenter : BaseDictionaryPresenterTemplate<IOrganizationTypesDictionaryView, OrganizationTypesDictionaryModel>
    {
    }
}
