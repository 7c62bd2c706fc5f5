using System.Threading;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.EOD
{
    /// <summary>
    /// View of the base dictionary export screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IBaseDictionaryExportView : IBaseDoExportView
    {
        System.Threading.Tasks.Task CloseViewAsync(CancellationToken cancellationToken);
        System.Threading.Tasks.Task ShowExportProtocolOrCloseAsync(string errorProtocol, object directotyToSave, CancellationToken cancellationToken);
    }
}
