using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Dictionary.SystemDictions
{
    /// <summary>
    /// View of the dictionary database edit screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IDictionaryDatabaseEditView : IBaseSvodView, ISelectedView
    {
    }
}
