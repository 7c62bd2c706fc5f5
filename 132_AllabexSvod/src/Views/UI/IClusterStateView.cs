using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI
{
    /// <summary>
    /// The state of the server cluster ("CLUSTER_STATE"); it asks its presenter nothing of its own.
    /// </summary>
    public interface IClusterStateView : IView
    {
    }
}
