using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Dictionary
{
    /// <summary>
    /// View of the dictionary group screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IDictionaryGroupView : IBaseExportView, IBaseImportView
    {
    }
}
