using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI;

namespace Allabex.Svod.DomainPresenters.Presenters
{
    /// <summary>
    /// Присвоение служебным полям колонок
    /// </summary>
    public class AssignColumnsPresenter : BaseDictionaryPresenterTemplate<IAssignColumnsView, AssignColumnsModel>
    {
    }
}
