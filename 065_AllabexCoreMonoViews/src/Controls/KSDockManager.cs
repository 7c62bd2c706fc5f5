using System.ComponentModel;
using System.Linq;
using Allabex.Core.MonoViews.Abstract;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.MonoControls.Dock;
using Allabex.Core.MonoControls;
using Allabex.Core.Views.Abstract.HostContainer;

namespace Allabex.Core.MonoViews.Controls
{
    #region PaneClosingEventArgs

    public class PaneClosingEventArgs : CancelableControlPaneEventArgs
    {
        public PaneClosingEventArgs(MonoDockableControlPane pane) : base(pane) {}
    }

    #endregion

    #region PaneClosedEventArgs

    public class PaneClosedEventArgs : ControlPaneEventArgs
    {
        public PaneClosedEventArgs(MonoDockableControlPane pane) : base(pane) {}
    }
    #endregion

    public class KSDockManager : MonoDockManager
    {
        #region Ctor
        public KSDockManager(IContainer components) : base(components)
        {
        }
        
        #endregion

        #region Events

        #region PaneClosing

        /// <summary>
        /// Event fires before the pane closes.
        /// </summary>
        /// <remarks>
        /// <p class="body">The PaneClosing event fires when
        /// the <see cref="MonoDockableControlPane"/> is about to close. This event can be cancelled. This allows an application to control the closing of the pane.</p>
        /// </remarks>
        public event PaneClosingEventHandler PaneClosing;
        #endregion

        #region BeforePaneButtonClick

        /// <summary>
        /// Forwarded, event notification before a pane button has been clicked.
        /// </summary>
        /// <param name="e">CancelablePaneButtonEventArgs with information about the click</param>
        protected void OnBeforePaneButtonClick(CancelablePaneButtonEventArgs e)
        {
            MonoDockableControlPane pane = e.Pane as MonoDockableControlPane;
            if (pane == null)
                return;

            PaneButton button = (PaneButton)e.Button;
            if (button != PaneButton.Close)
                return;
            //-- Does this pane contain a close form? --//
            MonoControl control = pane.Control;
            // Subscribers to PaneClosing are asked first. If any of them cancels, the embedded
            // form is never consulted.
            if (FirePaneClosing(pane))
            {
                e.Cancel = true;
                return;
            }

            // Only the first NestedForm found under the pane's control takes part in the close
            // decision.
            NestedForm inner = (NestedForm)ControlUtils.FindControls(control, c => c is NestedForm, true, true).FirstOrDefault();
            if (inner != null)
            {
                // The form's closing logic runs as a user close that starts uncancelled, so it can
                // veto the pane close the same way it would veto its own window close.
                MonoFormClosingEventArgs args = new MonoFormClosingEventArgs(MonoCloseReason.UserClosing, false);
                inner.InternalOnFormClosing(args);
                // A form that refuses to close sets Cancel, and that keeps the pane open.
                e.Cancel = args.Cancel;
                if (e.Cancel)
                    return;
            }
        }

        
        #endregion

        #region PaneClosed
        
        #region FirePaneClosed
        
        /// <summary>
        /// Internal method that fires the <see cref="PaneClosed"/> event.
        /// </summary>
        /// <param name="pane"></param>
        internal void FirePaneClosed(MonoDockableControlPane pane)
        {
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot lead to a null invocation.
            PaneClosedEventHandler eh = this.PaneClosed;

            if (eh != null)
            {
                eh(this, new PaneClosedEventArgs(pane));
            }
        }
        /// <summary>
        /// Event fires after the pane closed.
        /// </summary>
        /// <remarks>
        /// <p class="body">The PaneClosed event is fired after the pane
        /// has been closed by its close button. Use the <see cref="PaneClosing"/> event if you wish to cancel closing the pane.</p>
        /// </remarks>
        public event PaneClosedEventHandler PaneClosed;
        #endregion

        /// <summary>
        /// Forwarded, event notification after a pane button has been clicked.
        /// </summary>
        /// <param name="e">PaneEventArgs with information about the click</param>
        protected void OnAfterPaneButtonClick(PaneButtonEventArgs e) 
        {
            MonoDockableControlPane pane = e.Pane as MonoDockableControlPane;
            if (pane == null)
                return;

            PaneButton button = (PaneButton)e.Button;
            if (button != PaneButton.Close)
                return;

            //-- Does this pane contain a close form? --//
            MonoControl control = pane.Control;

            NestedForm inner = (NestedForm)ControlUtils.FindControls(control, c=>c is NestedForm, true, true).FirstOrDefault();
            if (inner != null)
            {
                // The form has already agreed to close in OnBeforePaneButtonClick.
                // SuppressFormClosing is set first so Close does not ask again.
                inner.SuppressFormClosing = true;
                // The form is detached from the pane before it closes, so closing it does not act
                // on the pane's control tree.
                inner.Parent = null;
                inner.Close();
            }
            
            // PaneClosed fires while the pane and its control still exist, so handlers can inspect
            // them before disposal.
            FirePaneClosed(pane);
            // Only host containers are disposed together with their pane. Any other control stays
            // alive for reuse.
            if (pane.Control != null && pane.Control is IHostContainer)
            {
                pane.Control.Dispose();
                pane.Control = null;
                pane.Dispose();
            }
        }


        #endregion

        #region AfterDockChange

        /// <summary>
        /// Forwarded, event notification after a pane has been added or changed its dock location.
        /// </summary>
        /// <param name="e">PaneEventArgs with information about the docking change</param>
        protected void OnAfterDockChange(PaneEventArgs e) 
        {
        }


        #endregion

        #endregion

        #region Methods
        /// <summary>
        /// Returns true when any PaneClosing handler cancelled the close, and false when there are
        /// no subscribers.
        /// </summary>
        internal bool FirePaneClosing(MonoDockableControlPane pane)
        {
            // Initialize to false - the event
            // will cancel if set otherwise
            // we return false of no event attached...
            bool cancel = false;

            PaneClosingEventHandler eh = this.PaneClosing;

            if (eh != null)
            {
                PaneClosingEventArgs args = new PaneClosingEventArgs(pane);

                eh(this, args);

                cancel = args.Cancel;
            }

            return cancel;
        }


        #endregion
    }
}
