using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.Views.UI.TaskScheduler
{
    /// <summary>
    /// The choice of the task scheduler to connect to: this computer or another one (RemoteConnectionViewState).
    /// </summary>
    public interface IRemoteConnectionView : IBaseView
    {
    }
}
