using Allabex.Svod.DomainModels.Dictionary.UniDict;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict
{
  using Allabex.Svod.Views.UI.Dictionary.UniDict;

  /// <summary>
  /// Управляющий формой редактироания справочника
  /// </summary>
  public class UniDictTreePresenter2 : DomainPresenters.Presenters.Dictionary.Abstract.BaseDictionaryPresenterTemplate<IUniDictTreeView2, UniDictTreeModel2>
  {
  }
}
