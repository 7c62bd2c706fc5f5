using Allabex.Svod.Views.UI.Dictionary;

namespace Allabex.Svod.Views.UI.Dictionary.SystemDictions
{
    /// <summary>
    /// View of the form files screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IFormFilesView : IBaseDictionaryView2
    {
    }
}
