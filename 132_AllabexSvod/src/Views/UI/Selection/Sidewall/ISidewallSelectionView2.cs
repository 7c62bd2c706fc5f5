using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Selection.Sidewall
{
    /// <summary>
    /// View of the sidewall selection 2 screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISidewallSelectionView2 : IView
    {
    }
}
