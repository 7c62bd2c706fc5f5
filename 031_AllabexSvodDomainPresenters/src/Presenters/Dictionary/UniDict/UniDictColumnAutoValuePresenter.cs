namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict
{
  using Allabex.Core.Collections;
  using Allabex.Core.Multithreading;
  using Allabex.Core.Views.Events;
  using Allabex.Svod.DomainModels.Dictionary.UniDict;
  using Allabex.Svod.Views.UI.Dictionary.UniDict;

  /// <summary>
  /// Управляющий формой редактироания справочника
  /// </summary>
  public class UniDictColumnAutoValuePresenter : BaseSvodSimplePresenter<IUniDictColumnAutoValueView, UniDictColumnAutoValueModel>
  {
  }
}
