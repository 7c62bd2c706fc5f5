/*
 * Dictionary presenter for heat prikaz groups that adds nothing of its own. All its behaviour
 * comes from BaseDictionaryPresenterTemplate, bound to IDictionaryHeatPrikazGroupView and
 * DictionaryHeatPrikazGroupModel. DictionaryHeatPrikazEditPresenter returns this type as the
 * picker for its PRIKAZ_GROUP relation.
 */
using System.Collections.Generic;

using Allabex.Svod.DomainModels.Dictionary.Heat;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.Heat;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Heat;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.Collections;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.Views.Events;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Views.Events;
namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.Heat
{
    public class DictionaryHeatPrikazGroupPresenter :
    BaseDictionaryPresenterTemplate<IDictionaryHeatPrikazGroupView, DictionaryHeatPrikazGroupModel>
    {
    }
}
