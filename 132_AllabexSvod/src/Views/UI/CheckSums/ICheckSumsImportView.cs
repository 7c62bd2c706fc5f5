using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.CheckSums
{
    /// <summary>
    /// View of the check sums import screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ICheckSumsImportView : IBaseSvodImportView
    {
    }
}
