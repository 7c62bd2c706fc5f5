using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI
{
    /// <summary>
    /// View of the assign columns screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IAssignColumnsView : IBaseDictionaryView
    {
    }
}
