/*
 * Binds the cluster state entity ID and the IClusterStateView view type to a presenter that adds
 * nothing to the base Presenter.
 */
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels;
using Allabex.Svod.Views.UI;

namespace Allabex.Svod.DomainPresenters.Presenters
{
  /// <summary>
  /// Представление состояния кластера
  /// </summary>
  [KnownEntityID("CLUSTER_STATE")]
  [KnownViewType(typeof(IClusterStateView))]
  public class ClusterStatePresenter : Presenter<IClusterStateView>
  {
    /// <summary>
    /// The entity ID goes straight to the base constructor; this class keeps no state of its own.
    /// </summary>
    public ClusterStatePresenter(string entityID) : base(entityID)
    {
    }
  }
}
