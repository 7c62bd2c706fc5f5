using System.Threading;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.EOD
{
    /// <summary>
    /// View of the csr filter export screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ICsrFilterExportView : IBaseDoExportView
    {
        System.Threading.Tasks.Task ShowExportProtocolOrCloseAsync(string errorProtocol, object directotyToSave, CancellationToken cancellationToken);
    }
}
