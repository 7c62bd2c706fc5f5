using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Dictionary
{
    /// <summary>
    /// View of the svod entity manager screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISvodEntityManagerView : IView
    {
    }
}
