using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Dictionary.SystemDictions
{
    /// <summary>
    /// View of the base dictionary import screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IBaseDictionaryImportView : IBaseSvodImportView
    {
    }
}
