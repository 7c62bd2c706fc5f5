using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// A <see cref="Presenter"/> of a view of type <typeparamref name="TView"/>, which also
    /// listens to the events of that view type.
    /// </summary>
    public class Presenter<TView> : Presenter
        where TView : IView
    {
        public Presenter(string entityID)
            : base(entityID)
        {
        }

        public new TView View
        {
            get { return (TView)base.View; }
        }

        public override void SubscribeToViewEvents(IView view)
        {
            base.SubscribeToViewEvents(view);
            OnSubscribeViewEvents((TView)view);
        }

        /// <summary>
        /// Subscribes to the events of <typeparamref name="TView"/>.
        /// </summary>
        public virtual void OnSubscribeViewEvents(TView view)
        {
        }
    }
}
