/*
 * A framed strip of widgets laid out in a row or in a column, scrolled with arrow buttons instead
 * of scrollbars. The outer Viewport holds one of two root boxes: left arrow, inner viewport and
 * right arrow for horizontal, or up arrow, inner viewport and down arrow for vertical. The inner
 * viewport holds the matching HBox or VBox of elements, and its two adjustments carry the scroll
 * position. The adjustments' Changed handlers and the arrow click handlers keep each arrow's
 * sensitivity in step with that position. Add and Remove work on the box that matches Orientation
 * and raise Changed, and switching Orientation moves every element into the other box.
 */
using System;
using System.Collections.Generic;
using Gtk;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.Grid
{
    public class MonoLineContainer : Viewport
    {
        private readonly Gtk.Button m_buttonLeft;
        private readonly Gtk.Button m_buttonRight;
        private readonly Gtk.Button m_buttonUp;
        private readonly Gtk.Button m_buttonDown;
        private readonly Gtk.Viewport m_viewport;
        /// <summary>
        /// Created with all zeros; the inner viewport fills in bounds and page size when it is
        /// allocated, which raises Changed and runs the handlers below.
        /// </summary>
        private readonly Adjustment m_hadjustment;
        private readonly Adjustment m_vadjustment;
        private readonly Gtk.HBox m_horizontalContainer;
        private readonly Gtk.VBox m_verticalContainer;

        /// <summary>
        /// Only one root box is attached at a time. The vertical one stays empty and detached until
        /// ChangeView swaps them.
        /// </summary>
        private readonly Gtk.HBox m_hRootBox = new HBox();
        private readonly Gtk.VBox m_vRootBox = new VBox();

        /// <summary>
        /// Starts horizontal, matching the layout the constructor builds, so setting Horizontal
        /// first changes nothing.
        /// </summary>
        private MonoLineContainerOrientation m_orientation = MonoLineContainerOrientation.Horizontal;
        public event EventHandler Changed;

        public MonoLineContainer()
        {
            ShadowType = ShadowType.EtchedIn;

            m_buttonLeft = new Gtk.Button();
            m_buttonLeft.Add(new Gtk.Image(Stock.GoBack, IconSize.SmallToolbar));
            m_buttonLeft.Relief = ReliefStyle.None;
            // Not focusable, so clicking an arrow leaves keyboard focus where it was.
            m_buttonLeft.CanFocus = false;
            m_buttonLeft.Clicked += ButtonLeftClicked;
            m_buttonLeft.WidthRequest = 20;
            m_buttonRight = new Gtk.Button();
            m_buttonRight.Add(new Gtk.Image(Stock.GoForward, IconSize.SmallToolbar));
            m_buttonRight.Relief = ReliefStyle.None;
            m_buttonRight.CanFocus = false;
            m_buttonRight.Clicked += ButtonRightClicked;
            m_buttonRight.WidthRequest = 20;
           
            m_buttonUp = new Gtk.Button();
            m_buttonUp.Add(new Gtk.Image(Stock.GoUp, IconSize.SmallToolbar));
            m_buttonUp.Relief = ReliefStyle.None;
            m_buttonUp.CanFocus = false;
            m_buttonUp.Clicked += ButtonUpClicked;
            m_buttonUp.HeightRequest = 20;
            m_buttonDown = new Gtk.Button();
            m_buttonDown.Add(new Gtk.Image(Stock.GoDown, IconSize.SmallToolbar));
            m_buttonDown.Relief = ReliefStyle.None;
            m_buttonDown.CanFocus = false;
            m_buttonDown.Clicked += ButtonDownClicked;
            m_buttonDown.HeightRequest = 20;
            m_hadjustment = new Adjustment(0, 0, 0, 0, 0, 0);
            m_hadjustment.Changed += HadjustmentChanged;
            m_vadjustment = new Adjustment(0, 0, 0, 0, 0, 0);
            m_vadjustment.Changed += VadjustmentChanged;
            m_horizontalContainer = new HBox(false,2);
            m_horizontalContainer.BorderWidth = 2;
            m_verticalContainer = new VBox(false, 2);
            m_verticalContainer.BorderWidth = 2;
            m_viewport = new Viewport(m_hadjustment, m_vadjustment);
            m_viewport.Add(m_horizontalContainer);
            m_viewport.BorderWidth = 1;
            m_viewport.ShadowType = ShadowType.EtchedIn;
            // A 1x1 request keeps the elements' total size from deciding the container's size
            // request; whatever does not fit is reached with the arrows.
            m_viewport.SetSizeRequest(1, 1);
            m_viewport.ModifyBg(StateType.Normal, new Gdk.Color(255, 255, 255));
            m_hRootBox.PackStart(m_buttonLeft, false, false, 0);
            m_hRootBox.PackStart(m_viewport, true, true, 0);
            m_hRootBox.PackStart(m_buttonRight, false, false, 0);
            // base.Add is needed because this class's own Add packs into the element strip, not
            // into the Viewport's single child slot.
            base.Add(m_hRootBox);


            // Horizontal mode has a fixed 45-pixel height; ChangeView trades this for a 45-pixel
            // width in vertical mode.
            HeightRequest = 45;
            ModifyBg(StateType.Normal, new Gdk.Color(226, 226, 226));

        }

        /// <summary>
        /// Only the box matching the current orientation holds elements, because ChangeView empties
        /// the other one.
        /// </summary>
        public Widget[] Elements => Orientation == MonoLineContainerOrientation.Horizontal ? m_horizontalContainer.Children : m_verticalContainer.Children;

        /// <summary>
        /// Представление линии
        /// </summary>
        public MonoLineContainerOrientation Orientation
        {
            get => m_orientation;
            set
            {
                // The layout is rebuilt only on a real change, since ChangeView assumes the
                // opposite root box is currently attached.
                if (m_orientation != value)
                {
                    m_orientation = value;
                    ChangeView(value);
                }
            }
        }

        private void ChangeView(MonoLineContainerOrientation value)
        {
            switch (value)
            {
                case MonoLineContainerOrientation.Horizontal:
                    {
                        // The parts are detached from the vertical root before being packed into
                        // the horizontal one, because a GTK widget can have only one parent, and
                        // the viewport, which holds a single child, must be emptied before it
                        // takes the other box.
                        base.Remove(m_vRootBox);

                        m_vRootBox.Remove(m_buttonUp);
                        m_vRootBox.Remove(m_viewport);
                        m_viewport.Remove(m_verticalContainer);
                        // Children are taken from first to last, and each is packed at the end
                        // of the new box's start-packed run, so the order of the children is kept.
                        foreach (var child in m_verticalContainer.Children)
                        {
                            m_verticalContainer.Remove(child);
                            m_horizontalContainer.PackStart(child, false, false, 0);
                        }
                        m_vRootBox.Remove(m_buttonDown);

                        m_viewport.Add(m_horizontalContainer);

                        m_hRootBox.PackStart(m_buttonLeft, false, false, 0);
                        m_hRootBox.PackStart(m_viewport, true, true, 0);
                        m_hRootBox.PackStart(m_buttonRight, false, false, 0);

                        HeightRequest = 45;
                        // -1 clears the fixed width left over from vertical mode.
                        WidthRequest = -1;
                        base.Add(m_hRootBox);
                        ShowAll();
                        break;
                    }
                case MonoLineContainerOrientation.Vertical:
                    {
                        // Mirror of the horizontal case: detach, move the elements in order into
                        // the VBox, rebuild with the up and down arrows, and trade the fixed
                        // height for a fixed width.
                        base.Remove(m_hRootBox);

                        m_hRootBox.Remove(m_buttonLeft);
                        m_hRootBox.Remove(m_viewport);
                        m_viewport.Remove(m_horizontalContainer);
                        foreach (var child in m_horizontalContainer.Children)
                        {
                            m_horizontalContainer.Remove(child);
                            m_verticalContainer.PackStart(child, false, false, 0);
                        }
                        m_hRootBox.Remove(m_buttonRight);

                        m_viewport.Add(m_verticalContainer);

                        m_vRootBox.PackStart(m_buttonUp, false, false, 0);
                        m_vRootBox.PackStart(m_viewport, true, true, 0);
                        m_vRootBox.PackStart(m_buttonDown, false, false, 0);

                        WidthRequest = 45;
                        HeightRequest = -1;
                        base.Add(m_vRootBox);
                        ShowAll();
                        break;
                    }
            }
        }

        private void VadjustmentChanged(object sender, EventArgs e)
        {
            // When the page covers the whole content (PageSize equals Upper) there is nothing to
            // scroll, so both arrows are disabled. Otherwise the arrows change only at the ends:
            // at or below 0 only Down is enabled, and at or past the end limit (Upper minus the
            // allocated height plus 1) only Up is. In between, the current sensitivity is left
            // alone.
            if (m_vadjustment.PageSize == m_vadjustment.Upper)
            {
                m_buttonUp.Sensitive = false;
                m_buttonDown.Sensitive = false;
            }
            else
            {
                if (m_vadjustment.Value <= 0d)
                {
                    m_buttonDown.Sensitive = true;
                    m_buttonUp.Sensitive = false;
                }
                else if (m_vadjustment.Value >= m_vadjustment.Upper - m_viewport.Allocation.Height + 1)
                {
                    m_buttonUp.Sensitive = true;
                    m_buttonDown.Sensitive = false;
                }
            }
        }


        private void ButtonDownClicked(object sender, EventArgs e)
        {
            // The end limit is Upper minus the viewport's allocated height plus 1; with Upper 300
            // and height 100 it is 201. A step that would not stay below the limit snaps the value
            // to it and disables Down, so from 180 with a step of 30 the value becomes 201.
            if (m_vadjustment.Value < m_vadjustment.Upper - m_viewport.Allocation.Height + 1)
            {
                if (m_vadjustment.Value + m_vadjustment.StepIncrement < m_vadjustment.Upper - m_viewport.Allocation.Height + 1)
                {
                    m_vadjustment.Value += m_vadjustment.StepIncrement;
                }
                else
                {
                    m_vadjustment.Value = m_vadjustment.Upper - m_viewport.Allocation.Height + 1;
                    m_buttonDown.Sensitive = false;
                }
            }
            // Any position past 0 makes Up usable again.
            if (m_vadjustment.Value > 0d) m_buttonUp.Sensitive = true;
        }


        private void ButtonUpClicked(object sender, EventArgs e)
        {

            // Steps back by StepIncrement, then snaps to 0 when less than another full step
            // remains. From 40 with a step of 30 the value goes to 10, and since 10 - 30 is below
            // 0 it is set to 0 with Up disabled.
            if (m_vadjustment.Value > m_vadjustment.Lower)
            {
                m_vadjustment.Value -= m_vadjustment.StepIncrement;
                if (m_vadjustment.Value - m_vadjustment.StepIncrement < 0)
                {
                    m_vadjustment.Value = 0;
                    m_buttonUp.Sensitive = false;
                    m_buttonDown.Sensitive = true;
                }
            }

            // Down is re-enabled whenever the value is below the same end limit ButtonDownClicked
            // uses.
            if (m_vadjustment.Value < m_vadjustment.Upper - m_viewport.Allocation.Height + 1) m_buttonDown.Sensitive = true;
        }

        private void ButtonRightClicked(object sender, EventArgs e)
        {
            // Horizontal twin of ButtonDownClicked, with the end limit taken from the viewport's
            // allocated width instead of its height.
            if (m_hadjustment.Value < m_hadjustment.Upper - m_viewport.Allocation.Width + 1)
            {
                if (m_hadjustment.Value + m_hadjustment.StepIncrement < m_hadjustment.Upper - m_viewport.Allocation.Width + 1)
                {
                    m_hadjustment.Value += m_hadjustment.StepIncrement;
                }
                else
                {
                    m_hadjustment.Value = m_hadjustment.Upper - m_viewport.Allocation.Width + 1;
                    m_buttonRight.Sensitive = false;
                }
            }
            if (m_hadjustment.Value > 0d) m_buttonLeft.Sensitive = true;
        }

        /// <summary>
        /// Нажатие на левую кнопку работы
        /// </summary>
        private void ButtonLeftClicked(object sender, System.EventArgs e)
        {
            // Horizontal twin of ButtonUpClicked: steps left and snaps to 0 once less than a full
            // step remains.
            if (m_hadjustment.Value > m_hadjustment.Lower)
            {
                m_hadjustment.Value -= m_hadjustment.StepIncrement;
                if (m_hadjustment.Value - m_hadjustment.StepIncrement < 0)
                {
                    m_hadjustment.Value = 0;
                    m_buttonLeft.Sensitive = false;
                    m_buttonRight.Sensitive = true;
                }
            }

            if (m_hadjustment.Value < m_hadjustment.Upper - m_viewport.Allocation.Width + 1) m_buttonRight.Sensitive = true;
        }

        /// <summary>
        /// Обработчик изменения состояния горизонтального выравнивания
        /// </summary>
        private void HadjustmentChanged(object sender, EventArgs e)
        {
            // Same rules as VadjustmentChanged, measured on width with the left and right arrows.
            if (m_hadjustment.PageSize == m_hadjustment.Upper)
            {
                m_buttonLeft.Sensitive = false;
                m_buttonRight.Sensitive = false;
            }
            else
            {
                if (m_hadjustment.Value <= 0d)
                {
                    m_buttonRight.Sensitive = true;
                    m_buttonLeft.Sensitive = false;
                }
                else if (m_hadjustment.Value >= m_hadjustment.Upper - m_viewport.Allocation.Width + 1)
                {
                    m_buttonLeft.Sensitive = true;
                    m_buttonRight.Sensitive = false;
                }
            }
        }

        /// <summary>
        /// Добавляет элемент
        /// </summary>
        public void Add(Widget widget)
        {
            // Packs at the end of the box for the current orientation, without expanding or
            // filling.
            PackStart(widget, false, false, 0);
            Changed?.Invoke(this, new EventArgs());
        }
        /// <summary>
        /// Добавляет элемент
        /// </summary>
        public void Add(Widget widget, int index)
        {
            // Changed is raised after the insert, as with the plain Add.
            PackAtIndex(widget, false, false, 0, index);
            Changed?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Удаление элемента
        /// </summary>
        /// <param name="widget"></param>
        public void Remove(Widget widget)
        {
            // The widget is looked for only in the box matching the current orientation, which
            // after a switch is the one holding all elements.
            if (Orientation == MonoLineContainerOrientation.Horizontal)
                m_horizontalContainer.Remove(widget);
            else
                m_verticalContainer.Remove(widget);
            Changed?.Invoke(this, new EventArgs());
        }

        private void PackStart(Widget widget, bool expand, bool fill, uint padding)
        {
            if(Orientation == MonoLineContainerOrientation.Horizontal)
                m_horizontalContainer.PackStart(widget, expand, fill, padding);
            else
                m_verticalContainer.PackStart(widget, expand, fill, padding);
        }

        private void PackAtIndex(Widget widget, bool expand, bool fill, uint padding, int index)
        {
            if(Orientation == MonoLineContainerOrientation.Horizontal)
            {
                // The children after position index are taken out, the new widget is packed, and
                // they are packed back in their old order, so the widget lands right after the
                // child at position index. For example, children A, B, C, D with index 1 give A,
                // B, W, C, D. With index + 1 children or fewer, the widget is simply appended.
                // Re-packed children get the same expand, fill and padding as the new widget.
                if (m_horizontalContainer.Children.Length > index + 1)
                {
                    // The children are collected first because removing them while indexing
                    // Children would shift the positions being read.
                    var remove = new List<Widget>();
                    for(var i = index + 1; i < m_horizontalContainer.Children.Length; i++)
                    {
                        remove.Add(m_horizontalContainer.Children[i]);
                    }
                    foreach (var child in remove)
                    {
                        m_horizontalContainer.Remove(child);
                    }
                    m_horizontalContainer.PackStart(widget, expand, fill, padding);
                    foreach (var child in remove)
                    {
                        m_horizontalContainer.PackStart(child, expand, fill, padding);
                    }
                }
                else
                {
                    m_horizontalContainer.PackStart(widget, expand, fill, padding);
                }
            }
            else
            {
                // Same insertion as above, on the vertical box.
                if (m_verticalContainer.Children.Length > index + 1)
                {
                    var remove = new List<Widget>();
                    for (var i = index + 1; i < m_verticalContainer.Children.Length; i++)
                    {
                        remove.Add(m_verticalContainer.Children[i]);
                    }
                    foreach (var child in remove)
                    {
                        m_verticalContainer.Remove(child);
                    }
                    m_verticalContainer.PackStart(widget, expand, fill, padding);
                    foreach (var child in remove)
                    {
                        m_verticalContainer.PackStart(child, expand, fill, padding);
                    }
                }
                else
                {
                    m_verticalContainer.PackStart(widget, expand, fill, padding);
                }
            }
        }

        public int IndexOf(Widget widget)
        {
            // Compares by reference against the active box's children and returns -1 when the
            // widget is not there.
            var elements = Elements;
            for(var i = 0; i < elements.Length; i++)
            {
                if (widget == elements[i]) return i;
            }
            return -1;
        }
        
    }
}
