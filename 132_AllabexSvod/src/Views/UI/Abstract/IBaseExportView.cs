using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// View of the base export screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IBaseExportView : IView
    {
        event ViewEventHandler<IBaseExportView, BaseSvodExportEventArgs> Export;
    }
}
