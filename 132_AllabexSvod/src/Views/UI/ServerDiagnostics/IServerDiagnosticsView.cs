using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.ServerDiagnostics
{
    /// <summary>
    /// The view of the diagnostics of the application server.
    /// </summary>
    public interface IServerDiagnosticsView : IView
    {
    }
}
