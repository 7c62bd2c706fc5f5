using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.CalculateOptions
{
    /// <summary>
    /// View of the calculate form opt settings screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ICalculateFormOptSettingsView : IView
    {
    }
}
