using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.EOD
{
    /// <summary>
    /// View of the save screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISaveView : IView
    {
    }
}
