using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// View of the uni dict import screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IUniDictImportView : IBaseSvodImportView
    {
    }
}
