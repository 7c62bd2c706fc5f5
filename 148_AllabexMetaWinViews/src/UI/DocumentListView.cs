/*
 * A Windows Forms window that meets IBaseView with one grid filling its client area. Showing and
 * closing map to the form's Show and Close, the caption is the form's title, and the other view
 * calls change nothing or only mark the view initialized.
 */
using System;
using System.Windows.Forms;
using Allabex.Core.DomainModels;
using Allabex.Core.Events;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.ViewStates;
using Allabex.Meta.WinViews.KSControls;
using ViewContext = Allabex.Core.Views.Abstract.ViewContext.ViewContext;

namespace Allabex.Meta.WinViews.UI
{
    /// <summary>
    /// The form of a list of documents: the documents in one grid (<see cref="Grid"/>); a view of an outcome, as the
    /// document form is.
    /// </summary>
    public class DocumentListView : Form, IBaseView
    {
        public DocumentListView()
        {
            // Filling the dock keeps the grid the size of the form as it is resized.
            Grid = new KSGrid2 { Dock = DockStyle.Fill };
            Controls.Add(Grid);
        }

        public KSGrid2 Grid { get; private set; }

        /// <summary>
        /// None of these four events is raised within this class.
        /// </summary>
        public event ViewEH CallHandler;
        public event ViewEventHandler<IBaseView, ViewEventArgs> ViewOutcomeEvent;
        public event EventHandler<DataEventArgs<IBaseView>> ViewLoad;
        public event ViewEventHandler<IBaseView, ClosedViewEventArgs2> ViewClosed;
        public ViewContext ViewContext { get; set; }
        public bool IsInitialized { get; set; }
        public IOutcomeInfo OutcomeInfo { get; set; }
        public string Caption { get { return Text; } set { Text = value; } }
        public void Configure() { IsInitialized = true; }
        /// <summary>
        /// LoadView, RefreshView and Draw ignore the state they are given.
        /// </summary>
        public void LoadView(IViewState viewState) { }
        public void ShowView(IViewState viewState) { Show(); }
        public void RefreshView(IViewState viewState) { }
        public void CloseView() { Close(); }
        public void Draw(IViewState viewState) { }
    }
}
