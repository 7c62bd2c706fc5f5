/*
 * Supplies the picker for the organization merge. For relation "ID_ORGANIZATION_MERGING" it opens
 * BaseDictionaryPresenter under that same dictionary key, with an identifier carrying the source
 * organizations' links. The chosen row comes back to OnValuesSelected with the same relation. Any
 * other relation returns null.
 */
using Allabex.Core.Collections;
using Allabex.Core.Multithreading;
using Allabex.Core.Reflection;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Utils;
using Allabex.Core.DomainModels.Abstract;
using System.Collections.Generic;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.Utils.Structures.Dictionary;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainModels.Utils;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainObjects;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Heat;
using Allabex.Svod.DomainModels;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions
{
    public partial class OrganizationsDictionaryPresenter : BaseDictionaryPresenterTemplate<IOrganizationsDictionaryView, OrganizationsDictionaryModel>
    {
        /// <summary>
        /// Получить представление для ручного выбора объектов
        /// </summary>
        /// <param name="selectingViewArgs">Параметры создания представления для ручного выбора объектов</param>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            // Dispatches on the relation id given to OnValuesSelecting.
            switch (selectingViewArgs.RelationID)
            {
                case "ID_ORGANIZATION_MERGING":
                    // Current holds the links placed there by BackgroundOperation when the merge
                    // was requested; the cast needs a List<int>.
                    List<int> orgIds = (List<int>)selectingViewArgs.Current;
                    // The links are passed as ObjectLinks of the identifier, and no view context
                    // is supplied.
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter), "ID_ORGANIZATION_MERGING", new BaseDictionaryIdentifier() { ObjectLinks = orgIds }, (ViewContext)null);
            }
            return null;
        }
    }
}
