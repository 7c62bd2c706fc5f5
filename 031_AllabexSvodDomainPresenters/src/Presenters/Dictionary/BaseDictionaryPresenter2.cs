using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary
{
  /// <summary>
  /// Основное представление дополнительного справочника ССКС
  /// </summary>
  public class BaseDictionaryPresenter2 : BaseDictionaryPresenterTemplate<IBaseDictionaryView2, BaseDictionaryModel2>
  {
  }
}
