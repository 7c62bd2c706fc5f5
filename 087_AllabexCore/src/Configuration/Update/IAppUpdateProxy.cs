using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.Configuration.Update
{
    /// <summary>
    /// The application's update component as the framework sees it.
    /// </summary>
    public interface IAppUpdateProxy
    {
        /// <summary>
        /// The update component itself.
        /// </summary>
        object AppUpdateObject { get; set; }

        /// <summary>
        /// The view that owns the update's windows.
        /// </summary>
        IBaseView OwnerView { get; set; }

        UpdateMode UpdateMode { get; set; }

        void StartUpdate();

        void StopUpdate();
    }
}
