using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// Settings of the portal notification task (TaskSettingsViewState with PortalNotifySettings).
    /// </summary>
    public interface IPortalNotifySettingsView : IBaseView
    {
    }
}
