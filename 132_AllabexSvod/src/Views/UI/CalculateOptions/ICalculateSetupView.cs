using Allabex.Core.Views.Abstract.HostContainer;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.CalculateOptions
{
    /// <summary>
    /// View of the calculate setup screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ICalculateSetupView : IView
    {
        event Action<int, IHostContainer> OpenTab;
    }
}
