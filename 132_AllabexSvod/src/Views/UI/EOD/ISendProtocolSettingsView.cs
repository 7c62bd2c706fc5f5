using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.EOD
{
    /// <summary>
    /// Settings view of the send-protocol job: it edits the settings object of its TaskSettingsViewState.
    /// </summary>
    public interface ISendProtocolSettingsView : IView
    {
    }
}
