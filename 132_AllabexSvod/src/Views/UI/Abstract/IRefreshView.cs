using Allabex.Core.Multithreading;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// View of the refresh screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IRefreshView : IView
    {
        void AfterRefresh(CompleteState completeState);
        void BeforeRefresh();
    }
}
