using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.AppUpdate
{
    /// <summary>
    /// View of the update scripts log screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IUpdateScriptsLogView : IBaseDictionaryView
    {
    }
}
