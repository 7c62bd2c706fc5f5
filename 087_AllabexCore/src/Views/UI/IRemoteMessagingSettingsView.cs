using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.Views.UI
{
    /// <summary>
    /// The settings page of a remote messaging job: the data base and application server it works
    /// through.
    /// </summary>
    public interface IRemoteMessagingSettingsView : IBaseNestedView
    {
    }
}
