/*
 * Lays out two panels side by side with a narrow grey grip between them, and lets a left-button
 * drag on the grip move the boundary between them. A press on the grip records the pointer x in
 * this box's coordinates and sets m_resizing. While that flag is set, each motion event moves
 * width from one panel to the other by the pointer's travel since the last event, then records the
 * new x. Release clears the flag. Add1 and Add2 also set how each panel is packed in the box.
 */
using System;
using Gdk;
using Gtk;
using Object = System.Object;

namespace Allabex.Core.MonoControls.SplitContainer.Widgets
{
    public class VSplitter : HBox
    {
        public SplitterPanel Panel1 { get { return m_panel1; } }

        public EventBox Sizer { get { return m_sizer; } }

        public SplitterPanel Panel2 { get { return m_panel2; } }

        private readonly SplitterPanel m_panel1;
        private readonly EventBox m_sizer;
        private readonly EventBox m_sizerDecorator;
        private readonly SplitterPanel m_panel2;
        private readonly Gdk.Cursor m_sizingCursor = new Gdk.Cursor(Gdk.CursorType.SbHDoubleArrow);
        
        public int Panel1MinSize = 30;
        public int Panel2MinSize = 30;
        /// <summary>
        /// Pointer x, in this box's coordinates, at the press or at the previous motion event; each
        /// motion delta is measured from it.
        /// </summary>
        private int m_resizePos;
        private bool m_resizing;

        public VSplitter()
        {
            m_panel1 = new SplitterPanel();
            m_panel1.ModifyBg(StateType.Normal, new Gdk.Color(0xff,0xff,0xff));
            m_panel2 = new SplitterPanel();
            m_panel2.ModifyBg(StateType.Normal, new Gdk.Color(0xff, 0xff, 0xff));
            
            m_sizer = new EventBox {BorderWidth = 1};
            m_sizerDecorator = new EventBox {BorderWidth = 1};

            // The order of the Add calls gives the left-to-right order: panel 1, grip, panel 2.
            Add(m_panel1);
            m_sizer.Add(m_sizerDecorator);
            Add(m_sizer);

            // The grip has no GdkWindow until it is realized, so the sizing cursor is attached at
            // that point instead of here.
            m_sizer.Realized += (a, b) => m_sizer.GdkWindow.Cursor = m_sizingCursor;
            m_sizer.WidthRequest = 8;
            m_sizer.ModifyBg(StateType.Normal, new Gdk.Color(0xaa, 0xaa, 0xaa));

            ((Gtk.Box.BoxChild)this[m_sizer]).Expand = false;
            ((Gtk.Box.BoxChild)this[m_sizer]).Fill = false;

            m_sizer.ButtonPressEvent += OnSizeButtonPress;
            m_sizer.ButtonReleaseEvent += OnSizeButtonRelease;
            m_sizer.MotionNotifyEvent += OnSizeMotion;
            Add(m_panel2);

        }

        /// <summary>
        /// Expand and fill apply to panel 1's packing inside this box, not to the widget placed in
        /// the panel.
        /// </summary>
        public void Add1(Gtk.Widget widget, bool expand, bool fill)
        {
            m_panel1.Add(widget);
            ((Gtk.Box.BoxChild)this[m_panel1]).Expand = expand;
            ((Gtk.Box.BoxChild)this[m_panel1]).Fill = fill;
        }

        public void Remove1(Gtk.Widget widget)
        {
            m_panel1.Remove(widget);
        }

        public void Add2(Gtk.Widget widget, bool expand, bool fill)
        {
            m_panel2.Add(widget);
            ((Gtk.Box.BoxChild)this[m_panel2]).Expand = expand;
            ((Gtk.Box.BoxChild)this[m_panel2]).Fill = fill;
        }

        public void Remove2(Gtk.Widget widget)
        {
            m_panel2.Remove(widget);
        }

        private void OnSizeButtonPress(Object ob, ButtonPressEventArgs args) {
        if (args.Event.Button == 1u)
        {
        int ignore;
        // The pointer is read on the splitter, not on the grip, so the press and motion positions
        // share one coordinate space.
        GetPointer (out m_resizePos, out ignore);
        m_resizing = true;
        }
        }
        private void OnSizeButtonRelease(Object o, ButtonReleaseEventArgs args) {
        m_resizing = false;
        }
        
        private void OnSizeMotion(Object ob, MotionNotifyEventArgs args)
        {
            if (m_resizing)
            {
                int x, ignore;
                GetPointer(out x, out ignore);
                int delta = x - m_resizePos;
                // For example, the pointer went from 200 to 180, so delta is -20; with panel 1 at
                // 150 wide and Panel1MinSize 30, 130 > 30 holds, so panel 1 shrinks to 130 and
                // panel 2 grows by 20. Only the panel that shrinks is checked against its minimum.
                delta %= Allocation.Width;
                if (delta < 0 && m_panel1.Allocation.Width + delta > Panel1MinSize
                    || delta > 0 && m_panel2.Allocation.Width - delta > Panel2MinSize)
                {
                    m_panel2.WidthRequest = m_panel2.Allocation.Width - delta;
                    m_panel1.WidthRequest = m_panel1.Allocation.Width + delta;
                }
                // The reference point moves even when a move was refused, so refused travel is
                // dropped rather than accumulated.
                GetPointer(out m_resizePos, out ignore);
            }
        }
    }
}
