/*
 * Presenter for a map view over a MapModel; it attaches OnOpenMap to the view's OpenMap event
 * after the base subscription and detaches it before the base unsubscription, keeping the two in
 * reverse order.
 */
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Models;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels;
using Allabex.Svod.Views.UI;

namespace Allabex.Svod.DomainPresenters.Presenters
{
    [KnownModelType(typeof(MapModel))]
    [KnownViewType(typeof(IMapView))]
    public class MapPresenter : BaseSvodSimplePresenter<IMapView, MapModel>
    {
        public MapPresenter(MapModel model)
            : base(model)
        {
        }

        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            View.OpenMap += OnOpenMap;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.OpenMap -= OnOpenMap;

            base.UnsubscribeFromViewEvents();
        }

        private void OnOpenMap(IMapView sender, OpenMapEventArgs args)
        {
        }
    }
}
