/*
 * Vertical box stacking Panel1, an 8-pixel sizer bar and Panel2. Dragging the sizer with the left
 * button moves height between the two panels. A button press records the pointer's vertical
 * position, and each motion event applies the change since the previous event unless the shrinking
 * panel would drop to its minimum or below. A button release ends the drag.
 */
namespace Allabex.Core.MonoControls.SplitContainer.Widgets
{
	public class HSplitter : Gtk.VBox
	{
		public int Panel1MinSize = 30;
		public int Panel2MinSize = 30;

		/// <summary>
		/// Double-arrow cursor shown over the sizer once it is realized.
		/// </summary>
		readonly Gdk.Cursor m_sizingCursor = new Gdk.Cursor(Gdk.CursorType.DoubleArrow);


		public SplitterPanel Panel1
		{
			get { return m_panel1; }
		}

		public Gtk.EventBox Sizer
		{
			get { return m_sizer; }
		}

		public SplitterPanel Panel2
		{
			get { return m_panel2; }
		}

		readonly SplitterPanel m_panel1;
		readonly Gtk.EventBox m_sizer;
		readonly Gtk.EventBox m_sizerDecorator;
		readonly SplitterPanel m_panel2;
		int m_resizePos;
		bool m_resizing;

		public HSplitter()
		{
			m_panel1 = new SplitterPanel();
			m_panel1.ModifyBg(Gtk.StateType.Normal, new Gdk.Color(255, 255, 255));
			// Panel2 and the sizer have NoShowAll, so ShowAll on the splitter leaves them hidden
			// until they are shown directly.
			m_panel2 = new SplitterPanel {NoShowAll = true};
			m_panel2.ModifyBg(Gtk.StateType.Normal, new Gdk.Color(255, 255, 255));
			m_sizer = new Gtk.EventBox {BorderWidth = 1, NoShowAll = true};
			m_sizerDecorator = new Gtk.EventBox {BorderWidth = 1};

			Add(m_panel1);

			m_sizer.Add(m_sizerDecorator);
			Add(m_sizer);

			m_sizer.Realized += Sizer_realized;
			m_sizer.HeightRequest = 8;
			m_sizer.ModifyBg(Gtk.StateType.Normal, new Gdk.Color(170, 170, 170));
			
			((Gtk.Box.BoxChild)this[m_sizer]).Expand = false;
			((Gtk.Box.BoxChild)this[m_sizer]).Fill = false;

			m_sizer.ButtonPressEvent += OnSizeButtonPress;
			m_sizer.ButtonReleaseEvent += OnSizeButtonRelease;
			m_sizer.MotionNotifyEvent += OnSizeMotion;

			Add(m_panel2);
		}

		private void Sizer_realized(object sender, System.EventArgs e)
		{
			// A Gdk window exists only after realization, so the cursor can only be set here.
			m_sizer.GdkWindow.Cursor = m_sizingCursor;
		}

		public void Add1(Gtk.Widget widget, bool expand, bool fill)
		{
			// The panel is an event box holding the widget; the expand and fill flags go on the
			// panel's packing within this box.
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

		void OnSizeButtonPress(object ob, Gtk.ButtonPressEventArgs args)
		{
			// Only the left button starts a drag; the pointer's vertical position relative to this
			// box becomes the origin.
			if (args.Event.Button == 1)
			{
				int a;
				GetPointer(out a, out m_resizePos);
				m_resizing = true;
			}
		}

		void OnSizeButtonRelease(object o, Gtk.ButtonReleaseEventArgs args)
		{
			m_resizing = false;
		}

		void OnSizeMotion(object ob, Gtk.MotionNotifyEventArgs args)
		{
			if (m_resizing)
			{
				int x;
				int pos;

				GetPointer(out x, out pos);
				var d = pos - m_resizePos;

				// d is the movement since the last motion event, reduced modulo the box height.
				d %= Allocation.Height;

				// Example: panels 200 and 150 high, minimums 30, d = +20 gives Panel2 a request of
				// 130 (still above 30) and Panel1 220. A move leaving the shrinking panel at 30 or
				// less is ignored.
				if ((d < 0 && m_panel1.Allocation.Height + d > Panel1MinSize) ||
		    		(d > 0 && m_panel2.Allocation.Height - d > Panel2MinSize))
				{
					m_panel2.HeightRequest = m_panel2.Allocation.Height - d;
					m_panel1.HeightRequest = m_panel1.Allocation.Height + d;
				}

				// The origin is reset even when the move was rejected, so each event uses only the
				// movement since the previous one.
				GetPointer(out x, out m_resizePos);
			}
		}
	}
}
