using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.ServerDiagnostics
{
    /// <summary>
    /// The view of the settings of the server diagnostics job.
    /// </summary>
    public interface IServerDiagSettingsView : IView
    {
    }
}
