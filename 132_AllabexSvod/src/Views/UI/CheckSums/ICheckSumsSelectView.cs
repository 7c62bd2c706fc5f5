using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.CheckSums
{
    /// <summary>
    /// View of the check sums select screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ICheckSumsSelectView : IView
    {
    }
}
