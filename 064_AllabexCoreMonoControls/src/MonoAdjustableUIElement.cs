using System;
using System.ComponentModel;
using System.Drawing;
using MC = Allabex.Core.MonoControls;

namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// The MonoAdjustableUIElement adds suppport for 'adjusting', which
    /// is when you change the RECT of an element by dragging one of the edges or corners.
    /// </summary>
    public class MonoAdjustableUIElement : MC.MonoUIElement
    {
        #region Private Variables

        /// <summary>
        /// Set once in the constructor; these decide which axes can be adjusted at all.
        /// </summary>
        private readonly bool supportsUpDownAdjustments;
        private readonly bool supportsLeftRightAdjustments;
        private MC.MonoUIElementAdjustedEventHandler elementAdjustedDelegate;

        #endregion Private Variables

        #region Constructor

        /// <summary>
        /// Constructor that takes in parameter(s) to determine what kind of adjustments this element supports.
        /// </summary>
        /// <param name="parent">Parent element.</param>
        /// <param name="supportsLeftRightAdjustments">Specifies if the element supports adjustment along the left and right borders.</param>
        /// <param name="supportsUpDownAdjustments">Specifies if the element supports adjustment along the top and bottom borders.</param>
        public MonoAdjustableUIElement(MC.MonoUIElement parent, bool supportsLeftRightAdjustments, bool supportsUpDownAdjustments):base(parent)
        {
            this.supportsLeftRightAdjustments = supportsLeftRightAdjustments;
            this.supportsUpDownAdjustments = supportsUpDownAdjustments;

            // The null check runs after base(parent), so the base constructor has already received
            // the null parent before this throws.
            if (parent == null)
                throw new ArgumentNullException();
        }
        #endregion

        #region Properties

        /// <summary>
        /// This tells how the Element will adjust.  It will either do up/down or left/right or both adjustments.
        /// </summary>
        protected bool SupportsUpDownAdjustments
        {
            get { return this.supportsUpDownAdjustments; }
        }

        /// <summary>
        /// Specifies if this element should support up/down adjustments from its top border.
        /// </summary>		
        protected virtual bool SupportsUpDownAdjustmentsFromTopBorder
        {
            get { return false; }
        }

        /// <summary>
        /// Specifies if this element should support up/down adjustments from its bottom border.
        /// </summary>		
        protected virtual bool SupportsUpDownAdjustmentsFromBottomBorder
        {
            get { return true; }
        }

        /// <summary>
        /// This tells how the Element work.  It will either do up/down or left/right or both adjustments.
        /// </summary>
        protected bool SupportsLeftRightAdjustments
        {
            get { return this.supportsLeftRightAdjustments; }
        }

        /// <summary>
        /// Specifies if this element should support left/right adjustments from its left border.
        /// </summary>		
        protected virtual bool SupportsLeftRightAdjustmentsFromLeftBorder
        {
            get { return false; }
        }

        /// <summary>
        /// Specifies if this element should support left/right adjustments from its right border.
        /// </summary>		
        protected virtual bool SupportsLeftRightAdjustmentsFromRightBorder
        {
            get { return true; }
        }

        /// <summary>
        /// Indicates whether the drag bar should be drawn while the element is being sized up/down or left/right.
        /// </summary>
        protected virtual bool DrawAdjustmentBarWhileSizing
        {
            get { return true; }
        }        
        
        /// <summary>
        /// Property used to let parent element know if this element adjustable.
        /// </summary>
        public override bool Adjustable
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether the specified mouse down message should be processed.
        /// This method allows you to specify that mouse down messages should not be
        /// processed by the element under certain conditions.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldProcessMouseDown
        {
            get { return this.Enabled; }
        }

        /// <summary>
        /// Indicates whether the adjustment should take the control position into account.
        /// </summary>
        protected virtual bool AdjustForControlPosition
        {
            get { return false; }
        }

        #endregion Properties

        #region ElementAdjusted Event

        /// <summary>
        /// Occurs when a user adjusts an element.
        /// </summary>
        public event MC.MonoUIElementAdjustedEventHandler ElementAdjusted
        {
            add
            {
                // A first handler is stored directly and later ones are combined; removing the
                // last handler leaves the field null again.
                if (this.elementAdjustedDelegate == null)
                    this.elementAdjustedDelegate = value;
                else
                    this.elementAdjustedDelegate += value;
            }
            remove
            {
                if (this.elementAdjustedDelegate == null)
                    return;

                this.elementAdjustedDelegate -= value;
            }
        }
        #endregion ElementAdjusted Event

        #region Adjustment State

        /// <summary>
        /// Specifies if the original adjustment point was in the bottom border.
        /// </summary>
        protected bool initialUpDownAdjustmentPointInBottomBorder = true;

        /// <summary>
        /// Specifies if the original adjustment point was in the right border.
        /// </summary>
        protected bool initialLeftRightAdjustmentPointInRightBorder = true;
        #endregion Adjustment State

        #region Adjustment Methods

        #region Virtuals

        /// <summary>
        /// Indicates whether the element supports up/down adjustment from
        /// the specified location.
        /// </summary>
        /// <param name="point">Location to test for up/down adjustment support.</param>
        /// <returns>True if the element supports up/down adjustment from the specified location, false otherwise.</returns>
        public virtual bool SupportsUpDownAdjustmentsFromPoint(Point point)
        {
            // The hit band is 5 pixels tall and starts 3 pixels above the edge. For a rect with Y
            // 10 and Height 20, the bottom band covers Y 27 through 31, and the top band covers Y
            // 7 through 11.
            if (!this.SupportsUpDownAdjustments || !this.Adjustable)
                return false;

            Rectangle bottomRect = this.rectValue;
            Rectangle topRect = this.rectValue;
            if (this.SupportsUpDownAdjustmentsFromBottomBorder)
            {
                bottomRect.Offset(0, bottomRect.Height - 3);
                bottomRect.Height = 5;
            }
            if (this.SupportsUpDownAdjustmentsFromTopBorder)
            {
                topRect.Offset(0, -3);
                topRect.Height = 5;
            }				

            bool inBorder = false;

            // If the point falls in both bands, which only happens when the rect is very short,
            // the top test runs second and wins, so the stored flag says top.
            if (this.SupportsUpDownAdjustmentsFromBottomBorder &&
                bottomRect.Contains(point))
            {
                inBorder = true;
                this.initialUpDownAdjustmentPointInBottomBorder = true;
            }
            // Side effect: a matching hit sets initialUpDownAdjustmentPointInBottomBorder, so
            // calling this method changes cursor state.
            if (this.SupportsUpDownAdjustmentsFromTopBorder &&
                topRect.Contains(point))
            {
                inBorder = true;
                this.initialUpDownAdjustmentPointInBottomBorder = false;
            }

            return inBorder;
        }
        
        /// <summary>
        /// Indicates whether the element supports left/right adjustment from
        /// the specified location.
        /// </summary>
        /// <param name="point">Location to test for left/right adjustment support.</param>
        /// <returns>True if the element supports left/right adjustment from the specified location, false otherwise.</returns>
        public virtual bool SupportsLeftRightAdjustmentsFromPoint(Point point)
        {
            // The horizontal counterpart: 5-pixel-wide bands starting 3 pixels before the edge.
            // For X 0 and Width 100, the right band covers X 97 through 101.
            if (!this.SupportsLeftRightAdjustments || !this.Adjustable)
                return false;

            Rectangle leftRect = this.rectValue;
            Rectangle rightRect = this.rectValue;
            if (this.SupportsLeftRightAdjustmentsFromRightBorder)
            {
                rightRect.Offset(rightRect.Width - 3, 0);
                rightRect.Width = 5;
            }
            if (this.SupportsLeftRightAdjustmentsFromLeftBorder)
            {
                leftRect.Offset(-3, 0);
                leftRect.Width = 5;
            }			

            bool inBorder = false;

            if (this.SupportsLeftRightAdjustmentsFromRightBorder &&
                rightRect.Contains(point))
            {
                inBorder = true;
                this.initialLeftRightAdjustmentPointInRightBorder = true;
            }
            // If the point falls in both bands, the left test runs second and wins, setting the
            // flag to left.
            if (this.SupportsLeftRightAdjustmentsFromLeftBorder &&
                leftRect.Contains(point))
            {
                inBorder = true;
                this.initialLeftRightAdjustmentPointInRightBorder = false;
            }

            return inBorder;
        }
        #endregion Virtuals

        /// <summary>
        /// Indicates that the specified point is over an element area which is used for adjustment.
        /// </summary>
        /// <param name="point">The location to test for the adjustment area.</param>
        /// <returns>True if the point lies in an adjustment area.</returns>
        public override bool PointInAdjustableArea(Point point)
        {
            // Short-circuit evaluation means that when the left/right test succeeds, the up/down
            // test never runs and its edge flag keeps its earlier value.
            return this.SupportsLeftRightAdjustmentsFromPoint(point) || this.SupportsUpDownAdjustmentsFromPoint(point);
        }

        /// <summary>
        /// Indicates point the appropraite cursor that should be displayed at the help location, or null
        /// if no adjustment cursor should be displayed.
        /// </summary>
        /// <param name="point">The point over which the cursor is located.</param>
        /// <returns>A cursor that specifies the presence of a valid adjustment area.</returns>
        public override MC.MonoCursor GetAdjustableCursor(Point point)
        {
            // Both tests have to run before the corner check, because each one updates the edge
            // flag the diagonal choice depends on.
            if (this.SupportsLeftRightAdjustmentsFromPoint(point))
            {
                if (!this.SupportsUpDownAdjustmentsFromPoint(point))
                    return MC.MonoCursors.SizeWE;

                // Pick the diagonal cursor that matches the corner being adjusted.
                if ((this.initialUpDownAdjustmentPointInBottomBorder && this.initialLeftRightAdjustmentPointInRightBorder) ||
                    (!this.initialUpDownAdjustmentPointInBottomBorder && !this.initialLeftRightAdjustmentPointInRightBorder))
                    return MC.MonoCursors.SizeNWSE;

                else return MC.MonoCursors.SizeNESW;
            }
            else if (this.SupportsUpDownAdjustmentsFromPoint(point)) return MC.MonoCursors.SizeNS;
            else return null;
        }
        
        /// <summary>
        /// Gets the range within which the element may be adjusted. No range is provided.
        /// </summary>
        /// <param name="point">The mouse location.</param>
        /// <param name="range">Always set to null.</param>        
        public void GetAdjustmentRange(Point point, out object range)
        {
            range = null;
        }
        #endregion Adjustment Methods

        #region OnMouse Events

        /// <summary>
        /// Determines if the element can start the adjustment mode.
        /// </summary>
        /// <param name="e">Mouse event args that determines if it is the right condition for adjustment.</param>
        /// <returns>True if the element is valid to start adjustment.</returns>
        protected virtual bool CanStartAdjustment(MC.MonoMouseEventArgs e)
        {
            return true;
        }

        /// <summary>
        /// This method is invoked when a mouse down event occurs on the UIElement.
        /// </summary>
        protected internal override bool OnMouseDown(
            MC.MonoMouseEventArgs e,
            bool adjustableArea,
            ref MC.MonoUIElement captureMouseForElement)
        {
            return true;
        }

        /// <summary>
        /// Called at the start of adjustment which is when the left button of
        /// the mouse is pressed over the element adjustment area.
        /// </summary>
        protected virtual void OnElementAdjustmentStart(
            bool isUpDownAdjustment,
            bool initialUpDownAdjustmentPointInBottomBorder,
            bool isLeftRightAdjustment,
            bool initialLeftRightAdjustmentPointInRightBorder)
        {
        }

        /// <summary>
        /// Invert the horizontal drag bar.
        /// </summary>
        protected void InvertHorizontalBar()
        {
        }

        /// <summary>
        /// Invert the vertical drag bar.
        /// </summary>
        protected void InvertVerticalBar()
        {
        }

        /// <summary>
        /// Invert the specified rectangle, used exclusively to show the drag bar during adjustment.
        /// </summary>
        /// <param name="rect">The rect to invert.</param>
        protected virtual void InvertRect(Rectangle rect)
        {
        }
        
        protected virtual void InvertLine(Rectangle rect)
        {
        }

        #endregion OnMouse Events

        #region MouseActions (OnMouseMove, OnNewDeltaX, OnNewDeltaY, OnMouseUp)

        /// <summary>
        /// Called by the Control when a left button MouseMove event occurs when capturing the mouse.        
        /// </summary>
        /// <param name="e">The mouse event info.</param>
        protected internal override void OnMouseMove(MC.MonoMouseEventArgs e)
        {
        }

        /// <summary>
        /// Called when a new horizontal delta has been calculated during adjustment.
        /// </summary>
        /// <param name="newDeltaX">The new horizontal delta.</param>
        protected virtual void OnNewDeltaX(int newDeltaX)
        {
        }

        /// <summary>
        /// Called when a new vertical delta has been calculated during adjustment.
        /// </summary>
        /// <param name="newDeltaY">The new vertical delta.</param>
        protected virtual void OnNewDeltaY(int newDeltaY)
        {
        }

        /// <summary>
        /// Called by the control when any button is released while capturing the mouse.
        /// </summary>
        /// <param name="e">The mouse event info.</param>
        protected internal override bool OnMouseUp( MC.MonoMouseEventArgs e)
        {
            // Only a left-button release is handled here and reported as processed; other buttons
            // go to the base handling.
            if (e.Button != MC.MonoMouseButtons.Left)
                return base.OnMouseUp(e);
            else
            {
                // Both bars are inverted again on release and on capture loss, which are the two
                // ways an adjustment ends.
                this.InvertHorizontalBar();      
                this.InvertVerticalBar();
                return true;
            }
        }
        #endregion MouseActions

        #region ElementAdjusted (ApplyAdjustment, OnElementAdjustmentAborted, OnElementAdjusted)

        /// <summary>
        /// Sets the bounds of the element.
        /// </summary>
        /// <param name="delta">The change in width and height.</param>
        public virtual void ApplyAdjustment(Point delta)
        {
            // Only the size changes and the location stays fixed. For a 100x50 rect and delta (10,
            // -5), the result is 110x45. Nothing here stops the size from going negative.
            Rectangle newRect = this.Rect;
            newRect.Width += delta.X;
            newRect.Height += delta.Y;
            this.rectValue = newRect;
        }
        
        /// <summary>
        /// Called when the adjustment is canceled.
        /// </summary>
        public virtual void OnElementAdjustmentAborted()
        {
        }

        /// <summary>
        /// Called when the adjustment completes
        /// </summary>
        public virtual void OnElementAdjusted(Point delta)
        {
            // Nothing is raised when there are no handlers or when the element has no control; the
            // sender is the control, not the element.
            if (this.elementAdjustedDelegate == null)
                return;

            MC.MonoControl monoControl = this.Control;

            if (monoControl == null)
                return;

            this.elementAdjustedDelegate(monoControl, new MC.MonoUIElementAdjustedEventArgs(this, delta));
        }

        #endregion ElementAdjusted (All Virtual)

        /// <summary>
        /// Called when capturing the mouse and then the capture has been lost.
        /// </summary>
        protected internal override void OnCaptureAborted()
        {
            // The drag bars are restored before subclasses are told the adjustment was aborted.
            this.InvertHorizontalBar();
            this.InvertVerticalBar();
            this.OnElementAdjustmentAborted();
        }
    }
}
