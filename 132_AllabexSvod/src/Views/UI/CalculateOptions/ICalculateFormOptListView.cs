using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.CalculateOptions
{
    /// <summary>
    /// View of the calculate form opt list screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ICalculateFormOptListView : IBaseDictionaryView
    {
    }
}
