using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// View of the base svod import screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IBaseSvodImportView : IView
    {
        event ViewEventHandler<IBaseSvodImportView, ViewEventArgs<string>> Import;
        event ViewEventHandler<IBaseSvodImportView, ViewEventArgs<string>> New;

        void BindGrid(bool success);
    }
}
