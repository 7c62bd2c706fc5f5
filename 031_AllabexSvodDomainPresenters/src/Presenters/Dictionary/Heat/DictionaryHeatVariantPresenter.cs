using System.Collections.Generic;
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Svod.Views.UI.Dictionary.Heat;
using Allabex.Svod.DomainModels.Dictionary.Heat;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.Heat
{
    /// <summary>Презентер справочника "Варианты"</summary>
    public class DictionaryHeatVariantPresenter : BaseDictionaryPresenterTemplate<IDictionaryHeatVariantView, DictionaryHeatVariantModel>
    {        
    }
}
