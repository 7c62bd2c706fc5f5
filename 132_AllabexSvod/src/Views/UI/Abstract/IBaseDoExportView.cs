using Allabex.Core.Views.Events;

namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// View of the base do export screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IBaseDoExportView : IBaseSvodView
    {
        event ViewEventHandler<IBaseDoExportView, ViewEventArgs> DoExport;

        /// <summary>The user asks to export the checked items.</summary>
        event AsyncViewEventHandler<IBaseDoExportView, BaseSvodExportEventArgs> DoExportAsync;
    }
}
