using Allabex.Svod.Views.UI.Dictionary;

namespace Allabex.Svod.Views.UI.Dictionary.SystemDictions
{
    /// <summary>
    /// View of the dictionary EOD msk earc screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IDictionaryEODMskEarcView : IBaseDictionaryView2
    {
        object ActiveRowLink { get; }
    }
}
