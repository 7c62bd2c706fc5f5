using System;
using System.Windows.Forms;
using Allabex.Core.DomainModels;
using Allabex.Core.Events;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.WinViews.Abstract;

using ViewContext = Allabex.Core.Views.Abstract.ViewContext.ViewContext;

namespace Allabex.Core.WinViews.UI.Abstract
{
    /// <summary>
    /// A view that is a form: it is drawn for the outcome it shows, shown, refreshed and closed on the
    /// presenter's call, and tells the presenter when it has loaded and when it closes.
    /// </summary>
    public class FormView : NestedForm, IBaseView
    {
        public event ViewEH CallHandler;

        public event ViewEventHandler<IBaseView, ViewEventArgs> ViewOutcomeEvent;

        public event EventHandler<DataEventArgs<IBaseView>> ViewLoad;

        public event ViewEventHandler<IBaseView, ClosedViewEventArgs2> ViewClosed;

        public ViewContext ViewContext { get; set; }

        public bool IsInitialized { get; set; }

        public IOutcomeInfo OutcomeInfo { get; set; }

        public virtual string Caption
        {
            get { return Text; }
            set { Text = value; }
        }

        public virtual void Configure()
        {
            IsInitialized = true;
        }

        public virtual void Draw(IViewState viewState)
        {
        }

        /// <summary>Draws the view and tells it has loaded.</summary>
        public void LoadView(IViewState viewState)
        {
            if (!IsInitialized)
                Configure();
            Draw(viewState);
            var handler = ViewLoad;
            if (handler != null)
                handler(this, new DataEventArgs<IBaseView>(this));
        }

        public virtual void ShowView(IViewState viewState)
        {
            Show();
        }

        public virtual void RefreshView(IViewState viewState)
        {
            Draw(viewState);
        }

        public virtual void CloseView()
        {
            Close();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            var handler = ViewClosed;
            if (handler != null)
                handler(this, new ClosedViewEventArgs2());
        }
    }
}
