using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Dictionary.SystemDictions
{
    /// <summary>
    /// View of the dictionary database screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IDictionaryDatabaseView : IBaseDictionaryView
    {
    }
}
