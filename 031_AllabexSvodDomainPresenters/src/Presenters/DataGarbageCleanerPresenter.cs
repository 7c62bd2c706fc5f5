using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Utils;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI;

namespace Allabex.Svod.DomainPresenters.Presenters
{
    /// <summary>
    /// Очистка мусорных данных
    /// </summary>
    public class DataGarbageCleanerPresenter : BaseDictionaryPresenterTemplate<IDataGarbageCleanerView, DataGarbageCleanerModel>
    {
    }
}
