/*
 * Lists RRO dictionary entries through the shared dictionary template without changes. The class
 * supplies only the view and model types, so loading, editing, selection and export all follow the
 * base presenter.
 */
using System.Collections.Generic;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.Utils;
using Allabex.Svod.DomainModels.Dictionary.RRO;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.RRO;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.RRO;
using Allabex.Core.Views.Abstract.ViewContext;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.RRO
{
    public class DictionaryRROListPresenter : BaseDictionaryPresenterTemplate<IDictionaryRROListView, DictionaryRROListModel>
    {
    }
}
