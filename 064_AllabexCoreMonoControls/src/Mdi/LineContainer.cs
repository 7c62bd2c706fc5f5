/*
 * Holds a row or column of widgets inside a scrolling viewport, with arrow buttons at both ends
 * that move the view along the line one step at a time. Added widgets go into a horizontal or a
 * vertical box, whichever matches the current orientation. Changing the orientation moves every
 * child from one box to the other and rebuilds the outer layout around the one shared inner
 * viewport. The control owns both adjustments and hands them to the inner viewport, so the arrow
 * handlers scroll it by changing adjustment values, and the adjustments' Changed handlers update
 * the arrows when the scroll range or position changes. The Add overloads and Remove raise Changed
 * after the line's contents change.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    #region

    using System;
    using System.Collections.Generic;

    using Gdk;

    using Gtk;

    #endregion

    /// <summary>
    ///   The line container.
    /// </summary>
    public class LineContainer : Viewport
    {
        #region Constructors and Destructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="LineContainer" /> class.
        /// </summary>
        public LineContainer()
        {
            // Left and right arrows frame the line while it is horizontal. The fixed 20-pixel
            // width keeps them narrow beside the viewport, and with CanFocus off a click does not
            // take keyboard focus away from the widgets on the line.
            var buttonLeft = new Button();
            buttonLeft.Add(new Gtk.Image(Stock.GoBack, IconSize.SmallToolbar));
            this.m_buttonLeft = buttonLeft;
            this.m_buttonLeft.Relief = ReliefStyle.None;
            this.m_buttonLeft.CanFocus = false;
            this.m_buttonLeft.Clicked += this.ButtonLeftClicked;
            this.m_buttonLeft.WidthRequest = 20;

            var buttonRight = new Button();
            buttonRight.Add(new Gtk.Image(Stock.GoForward, IconSize.SmallToolbar));
            this.m_buttonRight = buttonRight;
            this.m_buttonRight.Relief = ReliefStyle.None;
            this.m_buttonRight.CanFocus = false;
            this.m_buttonRight.Clicked += this.ButtonRightClicked;
            this.m_buttonRight.WidthRequest = 20;

            // Up and down arrows take the place of left and right when the line is vertical, so
            // their fixed 20-pixel size is a height rather than a width.
            var buttonUp = new Button();
            buttonUp.Add(new Gtk.Image(Stock.GoUp, IconSize.SmallToolbar));
            this.m_buttonUp = buttonUp;
            this.m_buttonUp.Relief = ReliefStyle.None;
            this.m_buttonUp.CanFocus = false;
            this.m_buttonUp.Clicked += this.ButtonUpClicked;
            this.m_buttonUp.HeightRequest = 20;

            var buttonDown = new Button();
            buttonDown.Add(new Gtk.Image(Stock.GoDown, IconSize.SmallToolbar));
            this.m_buttonDown = buttonDown;
            this.m_buttonDown.Relief = ReliefStyle.None;
            this.m_buttonDown.CanFocus = false;
            this.m_buttonDown.Clicked += this.ButtonDownClicked;
            this.m_buttonDown.HeightRequest = 20;

            // Both adjustments start with all-zero bounds. The viewport they are handed to below
            // sets their range and page size as it is allocated, and each such change reaches the
            // handlers that update the arrows.
            this.m_hadjustment = new Adjustment(0, 0, 0, 0, 0, 0);
            this.m_hadjustment.Changed += this.HadjustmentChanged;

            this.m_vadjustment = new Adjustment(0, 0, 0, 0, 0, 0);
            this.m_vadjustment.Changed += this.VadjustmentChanged;

            // Both boxes live for the whole life of the control and use 2 pixels of spacing. Only
            // the box that matches the orientation sits inside the inner viewport at any time; the
            // other one is empty.
            this.HorizontalContainer = new HBox(false, 2);
            this.VerticalContainer = new VBox(false, 2);

            // The viewport is built on this control's own adjustments, so the arrow handlers
            // scroll it just by changing their Value.
            var innerViewport = new Viewport(this.m_hadjustment, this.m_vadjustment);
            innerViewport.Add(this.HorizontalContainer);
            this.InnerViewport = innerViewport;
            this.InnerViewport.BorderWidth = 1;
            // A 1x1 size request lets the viewport shrink below its content's natural size, which
            // leaves content that doesn't fit for the arrows to scroll through.
            this.InnerViewport.SetSizeRequest(1, 1);
            this.InnerViewport.ModifyBg(StateType.Normal, new Gdk.Color(255, 255, 255));

            // The starting layout is horizontal, matching the default of m_orientation; ChangeView
            // repeats these same three packs when the line switches back to horizontal.
            this.m_hRootBox.PackStart(this.m_buttonLeft, false, false, 0);
            this.m_hRootBox.PackStart(this.InnerViewport, true, true, 0);
            this.m_hRootBox.PackStart(this.m_buttonRight, false, false, 0);

            // base.Add is needed here because this class's own Add puts widgets on the line, not
            // into the Viewport itself.
            base.Add(this.m_hRootBox);

            // Width defaults to 45, so a new horizontal line asks for 45 pixels of height, the
            // thickness of the line.
            this.HeightRequest = this.Width;
            this.ModifyBg(StateType.Normal, this.m_backgroundColor);
        }

        #endregion

        #region Public Events

        /// <summary>
        ///   Событие "Изменен состав линии".
        /// </summary>
        public event EventHandler Changed;

        #endregion

        #region Public Properties

        /// <summary>
        ///   Цвет фона линии.
        /// </summary>
        public Gdk.Color BackgroundColor
        {
            get
            {
                return this.m_backgroundColor;
            }

            set
            {
                // Only the red, green and blue channels are compared, so assigning a color equal
                // in those three channels does nothing and skips the ModifyBg call.
                if (value.Red != this.m_backgroundColor.Red || value.Green != this.m_backgroundColor.Green
                    || value.Blue != this.m_backgroundColor.Blue)
                {
                    this.m_backgroundColor = value;
                    this.ModifyBg(StateType.Normal, value);
                }
            }
        }

        /// <summary>
        ///   Элементы управления, находящиеся на линии.
        /// </summary>
        public Widget[] Elements
        {
            get
            {
                // Returns the children of whichever box currently holds the line, so positions
                // here are the ones IndexOf reports and the ones the index of Add counts.
                if (this.Orientation == LineContainerOrientation.Horizontal)
                {
                    return this.HorizontalContainer.Children;
                }

                return this.VerticalContainer.Children;
            }
        }

        /// <summary>
        ///   Ориентация линии.
        /// </summary>
        public LineContainerOrientation Orientation
        {
            get
            {
                return this.m_orientation;
            }

            set
            {
                // ChangeView runs only on a real change, because each of its cases assumes the
                // other layout is the one in place and starts by taking that layout apart.
                if (this.m_orientation != value)
                {
                    this.m_orientation = value;
                    this.ChangeView(value);
                }
            }
        }

        /// <summary>
        ///   Ширина линии.
        /// </summary>
        /// <remarks>Для вертикальных линий определяет ширину, для горизонтальных - высоту.</remarks>
        public int Width
        {
            get
            {
                return this.m_width;
            }

            set
            {
                // The value is the size across the line: on a horizontal line it sets the height
                // request and frees the width with -1, on a vertical one the reverse. For example,
                // Width = 30 on a vertical line requests 30 pixels of width and any height.
                this.m_width = value;
                if (this.Orientation == LineContainerOrientation.Horizontal)
                {
                    this.HeightRequest = this.m_width;
                    this.WidthRequest = -1;
                }
                else
                {
                    this.WidthRequest = this.m_width;
                    this.HeightRequest = -1;
                }
            }
        }

        #endregion

        #region Fields

        /// <summary>
        ///   The horizontal container.
        /// </summary>
        internal readonly HBox HorizontalContainer;

        /// <summary>
        ///   The inner viewport.
        /// </summary>
        internal readonly Viewport InnerViewport;

        /// <summary>
        ///   The button down.
        /// </summary>
        private readonly Button m_buttonDown;

        /// <summary>
        ///   The button left.
        /// </summary>
        private readonly Button m_buttonLeft;

        /// <summary>
        ///   The button right.
        /// </summary>
        private readonly Button m_buttonRight;

        /// <summary>
        ///   The button up.
        /// </summary>
        private readonly Button m_buttonUp;

        /// <summary>
        ///   The hadjustment.
        /// </summary>
        private readonly Adjustment m_hadjustment;

        /// <summary>
        ///   The h root box.
        /// </summary>
        private readonly HBox m_hRootBox = new HBox();

        /// <summary>
        ///   The v root box.
        /// </summary>
        private readonly VBox m_vRootBox = new VBox();

        /// <summary>
        ///   The vertical container.
        /// </summary>
        internal readonly VBox VerticalContainer;

        /// <summary>
        ///   The vadjustment.
        /// </summary>
        private readonly Adjustment m_vadjustment;

        /// <summary>
        ///   The m_background color.
        /// </summary>
        private Gdk.Color m_backgroundColor = new Gdk.Color(255, 255, 255);

        /// <summary>
        ///   The m_orientation.
        /// </summary>
        private LineContainerOrientation m_orientation = LineContainerOrientation.Horizontal;

        /// <summary>
        ///   The m_width.
        /// </summary>
        private int m_width = 45;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The add.
        /// </summary>
        /// <param name="widget">
        /// The widget.
        /// </param>
        public void Add(Widget widget)
        {
            // Appends at the end of the current box; Changed is raised only when there are
            // subscribers.
            this.PackStart(widget, false, false, 0);
            if (this.Changed != null)
            {
                this.Changed(this, new EventArgs());
            }
        }

        /// <summary>
        /// The add.
        /// </summary>
        /// <param name="widget">
        /// The widget.
        /// </param>
        /// <param name="index">
        /// The index.
        /// </param>
        public void Add(Widget widget, int index)
        {
            // PackAtIndex decides where the index puts the widget; Changed is raised only when
            // there are subscribers.
            this.PackAtIndex(widget, false, false, 0, index);
            if (this.Changed != null)
            {
                this.Changed(this, new EventArgs());
            }
        }

        /// <summary>
        /// The index of.
        /// </summary>
        /// <param name="widget">
        /// The widget.
        /// </param>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        public int IndexOf(Widget widget)
        {
            // Compares by reference, reading Elements again on each pass, and returns the first
            // position found or -1 when the widget is not on the line.
            for (int i = 0; i < this.Elements.Length; i++)
            {
                if (widget == this.Elements[i])
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// The remove.
        /// </summary>
        /// <param name="widget">
        /// The widget.
        /// </param>
        public void Remove(Widget widget)
        {
            // Removes only from the box that matches the orientation; Changed is raised after the
            // call whatever its outcome.
            if (this.Orientation == LineContainerOrientation.Horizontal)
            {
                this.HorizontalContainer.Remove(widget);
            }
            else
            {
                this.VerticalContainer.Remove(widget);
            }
            if (this.Changed != null)
            {
                this.Changed(this, new EventArgs());
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The change view.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        private void ChangeView(LineContainerOrientation value)
        {
            // Each case takes the other layout apart in order: the root box leaves the Viewport,
            // the first arrow and the inner viewport leave the root box, and the old line box
            // leaves the inner viewport. Only then are the children moved across and the new
            // layout packed.
            switch (value)
            {
                case LineContainerOrientation.Horizontal:
                    base.Remove(this.m_vRootBox);
                    this.m_vRootBox.Remove(this.m_buttonUp);
                    this.m_vRootBox.Remove(this.InnerViewport);
                    this.InnerViewport.Remove(this.VerticalContainer);
                    // Walks a copy of the children array in order, so that removals don't disturb
                    // the walk and the order on the line is kept.
                    foreach (Widget child in this.VerticalContainer.Children)
                    {
                        this.VerticalContainer.Remove(child);
                        this.HorizontalContainer.PackStart(child, false, false, 0);
                    }

                    // The remaining arrow comes out last, which leaves the old root box empty so
                    // it can be packed again on the next switch.
                    this.m_vRootBox.Remove(this.m_buttonDown);
                    this.InnerViewport.Add(this.HorizontalContainer);
                    this.m_hRootBox.PackStart(this.m_buttonLeft, false, false, 0);
                    this.m_hRootBox.PackStart(this.InnerViewport, true, true, 0);
                    this.m_hRootBox.PackStart(this.m_buttonRight, false, false, 0);
                    // Size requests follow Width the same way as the Width setter, so a 45-pixel
                    // line switched to horizontal asks for 45 pixels of height and any width.
                    this.HeightRequest = this.Width;
                    this.WidthRequest = -1;

                    base.Add(this.m_hRootBox);
                    // ShowAll makes the re-packed widgets visible, while an arrow that
                    // HadjustmentChanged marked NoShowAll stays hidden.
                    this.ShowAll();
                    break;
                case LineContainerOrientation.Vertical:
                    base.Remove(this.m_hRootBox);
                    this.m_hRootBox.Remove(this.m_buttonLeft);
                    this.m_hRootBox.Remove(this.InnerViewport);
                    this.InnerViewport.Remove(this.HorizontalContainer);
                    // Walks a copy of the children array in order, so that removals don't disturb
                    // the walk and the order on the line is kept.
                    foreach (Widget child in this.HorizontalContainer.Children)
                    {
                        this.HorizontalContainer.Remove(child);
                        this.VerticalContainer.PackStart(child, false, false, 0);
                    }

                    this.m_hRootBox.Remove(this.m_buttonRight);
                    this.InnerViewport.Add(this.VerticalContainer);
                    this.m_vRootBox.PackStart(this.m_buttonUp, false, false, 0);
                    this.m_vRootBox.PackStart(this.InnerViewport, true, true, 0);
                    this.m_vRootBox.PackStart(this.m_buttonDown, false, false, 0);
                    // Mirror of the horizontal case: a 45-pixel line switched to vertical asks for
                    // 45 pixels of width and any height.
                    this.WidthRequest = this.Width;
                    this.HeightRequest = -1;

                    base.Add(this.m_vRootBox);
                    this.ShowAll();
                    break;
            }
        }

        /// <summary>
        /// The vadjustment_ changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void VadjustmentChanged(object sender, EventArgs e)
        {
            // When the page covers the whole range there is nothing to scroll, so both arrows are
            // disabled. Otherwise only the down arrow is enabled at the top and only the up arrow
            // at the last position; anywhere in between the arrows keep their current state.
            if (this.m_vadjustment.PageSize == this.m_vadjustment.Upper)
            {
                this.m_buttonUp.Sensitive = false;
                this.m_buttonDown.Sensitive = false;
            }
            else
            {
                if (this.m_vadjustment.Value <= 0)
                {
                    this.m_buttonDown.Sensitive = true;
                    this.m_buttonUp.Sensitive = false;
                }
                else if (this.m_vadjustment.Value >= this.m_vadjustment.Upper - this.InnerViewport.Allocation.Height + 1)
                {
                    this.m_buttonUp.Sensitive = true;
                    this.m_buttonDown.Sensitive = false;
                }
            }
        }

        /// <summary>
        /// The button down_ clicked.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void ButtonDownClicked(object sender, EventArgs e)
        {
            // The last scroll position is taken as Upper minus the viewport's allocated height
            // plus 1. For example, with Upper 300, a 100-pixel viewport and StepIncrement 40, the
            // last position is 201: Value 160 steps to 200, and from 200 a step would reach 240,
            // which is not below 201, so Value is set to 201 and the down arrow is disabled.
            if (this.m_vadjustment.Value < this.m_vadjustment.Upper - this.InnerViewport.Allocation.Height + 1)
            {
                if (this.m_vadjustment.Value + this.m_vadjustment.StepIncrement
                    < this.m_vadjustment.Upper - this.InnerViewport.Allocation.Height + 1)
                {
                    this.m_vadjustment.Value += this.m_vadjustment.StepIncrement;
                }
                else
                {
                    this.m_vadjustment.Value = this.m_vadjustment.Upper - this.InnerViewport.Allocation.Height + 1;
                    this.m_buttonDown.Sensitive = false;
                }
            }

            // Any position past zero leaves room to go back, so the up arrow is enabled again.
            if (this.m_vadjustment.Value > 0)
            {
                this.m_buttonUp.Sensitive = true;
            }
        }

        /// <summary>
        /// The button up_ clicked.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void ButtonUpClicked(object sender, EventArgs e)
        {
            // Steps back by StepIncrement, then snaps to 0 once a further step would go below
            // zero. For example, with StepIncrement 40, Value 70 drops to 30, and since 30 - 40 is
            // negative it becomes 0, which disables up and enables down.
            if (this.m_vadjustment.Value > this.m_vadjustment.Lower)
            {
                this.m_vadjustment.Value -= this.m_vadjustment.StepIncrement;
                if (this.m_vadjustment.Value - this.m_vadjustment.StepIncrement < 0)
                {
                    this.m_vadjustment.Value = 0;
                    this.m_buttonUp.Sensitive = false;
                    this.m_buttonDown.Sensitive = true;
                }
            }

            // Whenever the view is short of the last position, the down arrow is enabled again.
            if (this.m_vadjustment.Value < this.m_vadjustment.Upper - this.InnerViewport.Allocation.Height + 1)
            {
                this.m_buttonDown.Sensitive = true;
            }
        }

        /// <summary>
        /// The button right_ clicked.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void ButtonRightClicked(object sender, EventArgs e)
        {
            // Same stepping as ButtonDownClicked along the width: the last position is Upper minus
            // the viewport's allocated width plus 1, and a step that would reach or pass it is
            // replaced by that value, with the right arrow disabled.
            if (this.m_hadjustment.Value < this.m_hadjustment.Upper - this.InnerViewport.Allocation.Width + 1)
            {
                if (this.m_hadjustment.Value + this.m_hadjustment.StepIncrement
                    < this.m_hadjustment.Upper - this.InnerViewport.Allocation.Width + 1)
                {
                    this.m_hadjustment.Value += this.m_hadjustment.StepIncrement;
                }
                else
                {
                    this.m_hadjustment.Value = this.m_hadjustment.Upper - this.InnerViewport.Allocation.Width + 1;
                    this.m_buttonRight.Sensitive = false;
                }
            }

            // Any position past zero leaves room to go back, so the left arrow is enabled again.
            if (this.m_hadjustment.Value > 0)
            {
                this.m_buttonLeft.Sensitive = true;
            }
        }

        /// <summary>
        /// The button left_ clicked.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void ButtonLeftClicked(object sender, EventArgs e)
        {
            // Mirrors ButtonUpClicked on the horizontal adjustment: steps left by StepIncrement
            // and snaps to 0 once a further step would go negative, disabling left and enabling
            // right.
            if (this.m_hadjustment.Value > this.m_hadjustment.Lower)
            {
                this.m_hadjustment.Value -= this.m_hadjustment.StepIncrement;
                if (this.m_hadjustment.Value - this.m_hadjustment.StepIncrement < 0)
                {
                    this.m_hadjustment.Value = 0;
                    this.m_buttonLeft.Sensitive = false;
                    this.m_buttonRight.Sensitive = true;
                }
            }

            // Whenever the view is short of the last position, the right arrow is enabled again.
            if (this.m_hadjustment.Value < this.m_hadjustment.Upper - this.InnerViewport.Allocation.Width + 1)
            {
                this.m_buttonRight.Sensitive = true;
            }
        }

        /// <summary>
        /// The hadjustment_ changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void HadjustmentChanged(object sender, EventArgs e)
        {
            // This handler hides and shows the left and right arrows instead of disabling them,
            // and sets NoShowAll together with Visible so a later ShowAll, such as the one in
            // ChangeView, does not bring a hidden arrow back. With no room to scroll both arrows
            // are hidden; at the start only the right one shows and at the last position only the
            // left one; in between they keep their state.
            if (this.m_hadjustment.PageSize == this.m_hadjustment.Upper)
            {
                this.m_buttonLeft.Visible = false;
                this.m_buttonLeft.NoShowAll = true;
                this.m_buttonRight.Visible = false;
                this.m_buttonRight.NoShowAll = true;
            }
            else
            {
                if (this.m_hadjustment.Value <= 0)
                {
                    this.m_buttonRight.Visible = true;
                    this.m_buttonRight.NoShowAll = false;
                    this.m_buttonLeft.Visible = false;
                    this.m_buttonLeft.NoShowAll = true;
                }
                else if (this.m_hadjustment.Value >= this.m_hadjustment.Upper - this.InnerViewport.Allocation.Width + 1)
                {
                    this.m_buttonLeft.Visible = true;
                    this.m_buttonLeft.NoShowAll = false;
                    this.m_buttonRight.Visible = false;
                    this.m_buttonRight.NoShowAll = true;
                }
            }
        }

        /// <summary>
        /// The pack at index.
        /// </summary>
        /// <param name="widget">
        /// The widget.
        /// </param>
        /// <param name="expand">
        /// The expand.
        /// </param>
        /// <param name="fill">
        /// The fill.
        /// </param>
        /// <param name="padding">
        /// The padding.
        /// </param>
        /// <param name="index">
        /// The index.
        /// </param>
        private void PackAtIndex(Widget widget, bool expand, bool fill, uint padding, int index)
        {
            // Widgets after position index + 1 are copied into a list first, because removing them
            // changes Children. They are taken out, the new widget is appended, and they are
            // appended again behind it, so the new widget lands at position index + 1. For
            // example, with children A, B, C, D and index 1, C and D come out, W is packed after
            // B, and the result is A, B, W, C, D. With no children after index + 1 the widget is
            // simply appended. Re-packed children take the same expand, fill and padding as the
            // new widget.
            if (this.Orientation == LineContainerOrientation.Horizontal)
            {
                if (this.HorizontalContainer.Children.Length > index + 1)
                {
                    var children = new List<Widget>();
                    for (int i = index + 1; i < this.HorizontalContainer.Children.Length; i++)
                    {
                        children.Add(this.HorizontalContainer.Children[i]);
                    }

                    foreach (Widget child in children)
                    {
                        this.HorizontalContainer.Remove(child);
                    }

                    this.HorizontalContainer.PackStart(widget, expand, fill, padding);

                    foreach (Widget child in children)
                    {
                        this.HorizontalContainer.PackStart(child, expand, fill, padding);
                    }
                }
                else
                {
                    this.HorizontalContainer.PackStart(widget, expand, fill, padding);
                }
            }
            else
            {
                // Same steps on the vertical box when the line is vertical.
                if (this.VerticalContainer.Children.Length > index + 1)
                {
                    var children = new List<Widget>();
                    for (int i = index + 1; i < this.VerticalContainer.Children.Length; i++)
                    {
                        children.Add(this.VerticalContainer.Children[i]);
                    }

                    foreach (Widget child in children)
                    {
                        this.VerticalContainer.Remove(child);
                    }

                    this.VerticalContainer.PackStart(widget, expand, fill, padding);

                    foreach (Widget child in children)
                    {
                        this.VerticalContainer.PackStart(child, expand, fill, padding);
                    }
                }
                else
                {
                    this.VerticalContainer.PackStart(widget, expand, fill, padding);
                }
            }
        }

        /// <summary>
        /// The pack start.
        /// </summary>
        /// <param name="widget">
        /// The widget.
        /// </param>
        /// <param name="expand">
        /// The expand.
        /// </param>
        /// <param name="fill">
        /// The fill.
        /// </param>
        /// <param name="padding">
        /// The padding.
        /// </param>
        private void PackStart(Widget widget, bool expand, bool fill, uint padding)
        {
            // Packs into the box matching the orientation, which is the one the inner viewport
            // currently holds.
            if (this.Orientation == LineContainerOrientation.Horizontal)
            {
                this.HorizontalContainer.PackStart(widget, expand, fill, padding);
            }
            else
            {
                this.VerticalContainer.PackStart(widget, expand, fill, padding);
            }
        }

        #endregion
    }
}
