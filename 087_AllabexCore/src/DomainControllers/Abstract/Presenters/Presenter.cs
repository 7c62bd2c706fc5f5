using System;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using ViewContext = Allabex.Core.Views.Abstract.ViewContext.ViewContext;

namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// A presenter of the older kind, made for one entity (<see cref="EntityID"/>) and driven only
    /// by the commands its view sends through <see cref="IView.CallHandler"/>; it has no model of its own.
    /// </summary>
    public class Presenter : IPresenter
    {
        public Presenter(string entityID)
        {
            EntityID = entityID;
        }

        /// <summary>
        /// The entity the presenter was made for.
        /// </summary>
        public string EntityID { get; private set; }

        public IView View { get; private set; }

        /// <summary>
        /// None: this presenter works without a model.
        /// </summary>
        public virtual IBaseModel Model
        {
            get { return null; }
        }

        public ViewContext ViewContext { get; set; }

        public DataSource DataSource { get; set; }

        /// <summary>
        /// Takes <paramref name="view"/> and listens to its commands.
        /// </summary>
        public virtual void Open(IView view)
        {
            View = view;
            if (ViewContext != null)
                view.ViewContext = ViewContext;
            SubscribeToViewEvents(view);
        }

        /// <summary>
        /// Stops listening to the view and closes it.
        /// </summary>
        public virtual void Close()
        {
            if (View == null)
                return;
            UnsubscribeFromViewEvents(View);
            View.CloseView();
        }

        public virtual void SubscribeToViewEvents(IView view)
        {
            view.CallHandler += DefaultViewUICallHandler;
        }

        public virtual void UnsubscribeFromViewEvents(IView view)
        {
            view.CallHandler -= DefaultViewUICallHandler;
        }

        /// <summary>
        /// A command of the view; a command no presenter knows stays unhandled.
        /// </summary>
        protected virtual void DefaultViewUICallHandler(object sender, ViewEventArgs2 e)
        {
        }
    }
}
