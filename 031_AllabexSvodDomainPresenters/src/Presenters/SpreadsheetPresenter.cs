using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Svod.DomainModels;
using Allabex.Svod.Views.UI;

namespace Allabex.Svod.DomainPresenters.Presenters
{
    /// <summary>
    /// Электронные таблицы офисный коробок
    /// </summary>
    public class SpreadsheetPresenter : SimplePresenter<ISpreadsheetView, SpreadsheetModel>
    {
    }
}
