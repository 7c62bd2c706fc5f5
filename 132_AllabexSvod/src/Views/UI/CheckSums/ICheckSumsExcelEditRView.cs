using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.CheckSums
{
    /// <summary>
    /// View of the check sums excel edit R screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ICheckSumsExcelEditRView : IView
    {
    }
}
