/*
 * Serves as the scrolling client area of a MonoPanel, handing each click, mouse, paint and scroll
 * event it receives on to the owning panel's matching handler. Most handlers run the container's
 * own handling first and forward afterwards, while OnScroll forwards first. The owner panel
 * decides how to scroll a control into view, and InternalScrollToControl still reaches the
 * container's own calculation that the override hides. The drawing element is created on first
 * request and disposed with the area.
 */
using System;
using System.ComponentModel;
using MC = Allabex.Core.MonoControls;
using CC = Allabex.Core.MonoControls.Misc.CommonControls;
using MCS = Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.Misc
{
    [ToolboxItem(false)]
    public class MonoPanelClientArea : CC.AutoScrollContainerPanel, MC.IMonoUltraControlElement
    {
        /// <summary>
        /// Null until ControlUIElement is first read, and null again after disposal.
        /// </summary>
        private MonoPanelClientAreaUIElement controlElement;

        MC.MonoUIElement MC.IMonoUltraControlElement.MainUIElement
        {
            get { return this.ControlUIElement; }
        }
        internal override string ExceptionClassName
        {
            get { return typeof(MonoPanelClientArea).Name; }
        }
        internal override String PanelName
        {
            get { return ClientAreaPanelName; }
        }
        internal MonoPanelClientAreaUIElement ControlUIElement
        {
            get
            {
                // Creates the element on first access. Every later read returns that same instance
                // until Dispose clears the field, after which a new one would be made.
                if (this.controlElement == null)
                    this.controlElement = new MonoPanelClientAreaUIElement(this);

                return this.controlElement;
            }
        }
        internal MonoPanel OwnerPanel
        {
            // This is a direct cast, so if the owner's control is not a MonoPanel it throws
            // InvalidCastException rather than returning null.
            get { return (MonoPanel)this.Owner.Control; }
        }

        internal MonoPanelClientArea(MC.MonoPanel panel)
            : base(panel)
        {
        }

        internal override void DirtyOwnerElement()
        {
        }
        protected override void Dispose(bool disposing)
        {
            // The element is disposed only on explicit disposal, and the field is cleared so it is
            // not disposed twice.
            if (disposing)
            {
                if (this.controlElement != null)
                {
                    this.controlElement.Dispose();
                    this.controlElement = null;
                }
            }
            base.Dispose(disposing);
        }

        protected override void OnClick(EventArgs e)
        {
            // The container's own click handling runs before the owner panel sees the event, and
            // the other input and paint handlers keep this order.
            base.OnClick(e);
            this.OwnerPanel.OnClickClient(e);
        }
        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            this.OwnerPanel.OnDoubleClickClient(e);
        }
        protected override void OnMouseClick(MC.MonoMouseEventArgs e)
        {
            base.OnMouseClick(e);
            this.OwnerPanel.OnMouseClickClient(e);
        }
        protected override void OnMouseDoubleClick(MC.MonoMouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            this.OwnerPanel.OnMouseDoubleClickClient(e);
        }
        protected override void OnMouseDown(MC.MonoMouseEventArgs e)
        {
            base.OnMouseDown(e);
            this.OwnerPanel.OnMouseDownClient(e);
        }
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            this.OwnerPanel.OnMouseEnterClient(e);
        }
        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
            this.OwnerPanel.OnMouseHoverClient(e);
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.OwnerPanel.OnMouseLeaveClient(e);
        }
        /// <summary>
        /// This one overrides the container's OnMouseMove, so the motion events the container
        /// raises reach this forwarding.
        /// </summary>
        protected override void OnMouseMove(MC.MonoMouseEventArgs e)
        {
            base.OnMouseMove(e);
            this.OwnerPanel.OnMouseMoveClient(e);
        }
        protected override void OnMouseUp(MC.MonoMouseEventArgs e)
        {
            base.OnMouseUp(e);
            this.OwnerPanel.OnMouseUpClient(e);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            this.OwnerPanel.OnPaintClient(e);
        }
        protected internal override void OnScroll(ScrollEventArgs se)
        {
            // Unlike the other handlers, this one tells the owner panel about the scroll before
            // the container's own handling runs.
            this.OwnerPanel.OnScroll(se);

            base.OnScroll(se);
        }

        protected internal override System.Drawing.Point ScrollToControl(MonoControl activeControl)
        {
            // Returns the owner panel's result in place of the container's calculation.
            return this.OwnerPanel.ScrollToControl(activeControl);
        }
        internal void DirtyControlElement()
        {
            if (this.controlElement != null)
            {
            }
        }

        internal System.Drawing.Point InternalScrollToControl(MonoControl activeControl)
        {
            // Calls the container's implementation directly, skipping the override above that
            // would route the call to the owner panel.
            return base.ScrollToControl(activeControl);
        }
    }
}
