using Gdk;
using Allabex.Core.MonoControls.Mdi;
using Allabex.Core.MonoControls.Shared;
using System;
using System.Drawing;
using System.Timers;

namespace Allabex.Core.MonoControls.MonoWinTabs
{
    /// <summary>
    /// Tracks one tab drag: the dragged tab, its source control, drop validity, and an optional
    /// scroll timer.
    /// </summary>
    public class MonoTabDragManager : DisposableObject
    {
        private MonoTabManager _monoTabManager;
        private MonoControl dragSourceControl;
        private IMonoTabItem tabBeingDragged;
        private bool isDragging;
        private IMonoTabItem dropTab;
        private bool isValidDropLocation;
        private System.Timers.Timer scrollTimer;

        public virtual bool IsDragging
        {
            get { return this.isDragging; }
        }

        public IMonoTabItem Tab
        {
            get { return this.tabBeingDragged; }
        }

        public MonoTabManager MonoTabManager
        {
            get { return _monoTabManager; }
        }

        /// <summary>
        /// Constructs a new instance of a tab drag manager.
        /// </summary>
        /// <param name="manager">A tab manager instance.</param>
        public MonoTabDragManager(MonoTabManager manager)
        {
            if (manager == null)
                throw new ArgumentNullException("manager", "A valid 'TabManager' must be specified.");

            _monoTabManager = manager;
        }

        /// <summary>
        /// Initiates a tab drag operation.
        /// </summary>
        /// <param name="tabOffset">The offset of the tab being dragged.</param>
        /// <param name="tabToDrag">The tab being dragged.</param>
        /// <param name="tabElement">The tab element within the visual associated with the tab.</param>
        /// <returns>True if the tab is being dragged.</returns>
        public bool StartDrag(System.Drawing.Point tabOffset, IMonoTabItem tabToDrag, MonoUIElement tabElement)
        {
            // Subclasses can refuse a drag through InitiateDrag; on refusal the tab and source are
            // cleared so no stale drag state remains.
            this.isDragging = this.InitiateDrag(tabOffset, tabToDrag, tabElement);

            if (this.isDragging)
            {
                this.tabBeingDragged = tabToDrag;
                this.dragSourceControl = tabElement.Control;
            }
            else
            {
                this.dragSourceControl = null;
                this.tabBeingDragged = null;
            }
            return this.isDragging;
        }

        /// <summary>
        /// Returns true if the tab is being dragged.
        /// </summary>
        /// <param name="tabOffset">Offset of the tab in regards to the mouse pointer.</param>
        /// <param name="tabToDrag">Tab that is being dragged.</param>
        /// <param name="tabElement">VisualElement that represents the tab being dragged.</param>
        protected virtual bool InitiateDrag(System.Drawing.Point tabOffset, IMonoTabItem tabToDrag, MonoUIElement tabElement)
        {
            return true;
        }

        private void OnScrollTimerTick(object sender, System.EventArgs e)
        {
            this.OnScrollTimerTick();
        }

        /// <summary>
        /// Called on each scroll timer tick; does nothing by default.
        /// </summary>
        protected virtual void OnScrollTimerTick()
        {
        }

        /// <summary>
        /// Return scroll timer interval value based on the distance pointer is to the S/C bounds.
        /// </summary>
        private static int GetScrollInterval(int distance)
        {
            if (distance < 20)
                return 500;
            else if (distance < 100)
                return 200;
            else if (distance < 200)
                return 100;
            else if (distance < 300)
                return 50;
            else
                return 25;
        }

        /// <summary>
        /// Forces the control to repaint itself.
        /// </summary>
        private void ForceControlUpdate()
        {
            // A disposed or disposing control must not be asked to repaint.
            if (this.dragSourceControl == null ||
                this.dragSourceControl.IsDisposed ||
                this.dragSourceControl.Disposing)
                return;
            this.dragSourceControl.Update();
        }

        /// <summary>
        /// Processes a mouse move during a drag operation; does nothing by default.
        /// </summary>
        public virtual void ProcessMouseMove(MonoMouseEventArgs e)
        {
        }

        /// <summary>
        /// Cancels the current drag operation.
        /// </summary>
        public virtual void CancelDrag()
        {
            this.DragEnded();
        }

        /// <summary>
        /// Cleans up items when the drag operation is complete.
        /// </summary>
        protected virtual void DragEnded()
        {
            // Called by both cancel and drop, so everything reset here applies to both endings.
            this.isDragging = false;

            if (this.HasScrollTimer)
            {
                // Timer is stopped before dispose and then nulled, so the next ScrollTimer read
                // creates a fresh one.
                this.scrollTimer.Enabled = false;
                this.scrollTimer.Dispose();
                this.scrollTimer = null;
            }

            this.isValidDropLocation = false;

            MonoCursor.Current = MonoCursors.Default;
        }

        /// <summary>
        /// Performs the drop operation.
        /// </summary>
        public virtual void ProcessDrop()
        {
            if (this.isValidDropLocation)
            {
                IMonoTabItem tabBeingDragged = this.tabBeingDragged;

                // Make sure it's not the same tab we're dropping on.
                if (tabBeingDragged != this.dropTab)
                {
                    MonoRelativePosition relativePosition = this.isDropPointBeforeDropTab ? MonoRelativePosition.Before : MonoRelativePosition.After;
                    this.MonoTabManager.MoveTabItem(tabBeingDragged, this.dropTab, relativePosition);
                }
                else
                    this.dropTab = new MonoWinTabControl.MonoTab();
            }

            // Drag state is reset whether or not the drop was valid.
            this.DragEnded();
        }

        protected override void OnDispose()
        {
            // Disposing during a drag ends it so the timer is released and the cursor restored.
            this.CancelDrag();
        }

        private object indicatorManager = null;
        private bool isDropPointBeforeDropTab = false;

        protected object IndicatorManager
        {
            get { return this.indicatorManager; }
        }

        protected System.Timers.Timer ScrollTimer
        {
            get
            {
                // Created on first access; Elapsed runs on a thread-pool thread, not the UI
                // thread.
                if (this.scrollTimer == null)
                {
                    this.scrollTimer = new System.Timers.Timer();
                    this.scrollTimer.Elapsed += new ElapsedEventHandler(this.OnScrollTimerTick);
                }
                return this.scrollTimer;
            }
        }

        protected bool HasScrollTimer
        {
            get { return this.scrollTimer != null; }
        }

        protected MonoControl DragSourceControl
        {
            get { return this.dragSourceControl; }
        }

        public virtual bool CancelOnEscape { get { return true; } }
    }
}
