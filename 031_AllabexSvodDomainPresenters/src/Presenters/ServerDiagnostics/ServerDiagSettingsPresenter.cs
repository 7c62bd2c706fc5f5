/*
 * Binds the server diagnostics settings view to its model through the simple presenter base,
 * adding no behaviour of its own.
 */
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Svod.DomainModels.ServerDiagnostics;
using Allabex.Svod.Views.UI.ServerDiagnostics;

namespace Allabex.Svod.DomainPresenters.Presenters.ServerDiagnostics
{
    public class ServerDiagSettingsPresenter : SimplePresenter<IServerDiagSettingsView, ServerDiagSettingsModel>
    {
    }
}
