/*
 * Lays out two MonoSplitterPanel controls in GTK boxes with a draggable bar between them, the
 * first panel sized to SplitterDistance and the second taking what is left. BuildLayout rebuilds
 * the row or column whenever Orientation changes and wires the bar's mouse handlers, and
 * ApplyDistance pushes the distance onto the first panel's width or height. A drag runs press,
 * motion, release: press records the start, each motion recomputes and clamps the distance, and
 * release raises SplitterMoved once.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace Allabex.Core.MonoControls.SplitContainer
{
	/// <summary>
	/// Two panels with a bar between them that the user drags to share the space: side by side
	/// for a Vertical orientation (the bar is vertical), one above the other for Horizontal.
	/// </summary>
	public class MonoSplitContainer : MonoControl
	{
		private readonly MonoSplitterPanel m_panel1;
		private readonly MonoSplitterPanel m_panel2;
		private readonly Gtk.HBox m_box1 = new Gtk.HBox(false, 0);
		private readonly Gtk.HBox m_box2 = new Gtk.HBox(false, 0);
		/// <summary>
		/// The holder stays the control's one child while BuildLayout swaps the main box inside it;
		/// it draws no window of its own.
		/// </summary>
		private readonly Gtk.EventBox m_holder = new Gtk.EventBox { VisibleWindow = false };
		private Gtk.Box m_mainBox;
		private Gtk.Widget m_bar;
		private MonoOrientation m_orientation = MonoOrientation.Vertical;
		private int m_splitterDistance = 50;
		private int m_splitterWidth = 4;
		/// <summary>
		/// During a drag, m_dragStart is the pointer's root-window coordinate at the press and
		/// m_dragDistance the splitter distance then.
		/// </summary>
		private bool m_dragging;
		private int m_dragStart;
		private int m_dragDistance;

		public event EventHandler SplitterMoved;

		public MonoSplitContainer()
		{
			m_panel1 = new MonoSplitterPanel(this);
			m_panel2 = new MonoSplitterPanel(this);
			Controls.Add(m_panel1);
			Controls.Add(m_panel2);

			// The panels stay in these two boxes for the control's life, so a rebuild only moves
			// the boxes.
			m_box1.PackStart(m_panel1.Bin, true, true, 0);
			m_box2.PackStart(m_panel2.Bin, true, true, 0);

			Add(m_holder);
			BuildLayout();
		}

		protected override Size DefaultSize
		{
			get { return new Size(150, 100); }
		}

		public MonoSplitterPanel Panel1
		{
			get { return m_panel1; }
		}

		public MonoSplitterPanel Panel2
		{
			get { return m_panel2; }
		}

		/// <summary>
		/// Vertical puts the panels side by side, Horizontal one above the other.
		/// </summary>
		[DefaultValue(MonoOrientation.Vertical)]
		public MonoOrientation Orientation
		{
			get { return m_orientation; }
			set
			{
				if (m_orientation == value)
					return;

				m_orientation = value;
				BuildLayout();
			}
		}

		/// <summary>
		/// The size of the first panel, in pixels, along the orientation.
		/// </summary>
		public int SplitterDistance
		{
			get { return m_splitterDistance; }
			set
			{
				// Negative values throw; every set raises SplitterMoved, even when the value is
				// unchanged.
				if (value < 0)
					throw new ArgumentOutOfRangeException("value");

				m_splitterDistance = value;
				ApplyDistance();

				if (SplitterMoved != null)
					SplitterMoved(this, EventArgs.Empty);
			}
		}

		public int SplitterWidth
		{
			get { return m_splitterWidth; }
			set
			{
				m_splitterWidth = Math.Max(1, value);
				// -1 leaves the other dimension free, so side by side the bar is m_splitterWidth
				// wide and as tall as the box.
				if (m_bar != null)
					m_bar.SetSizeRequest(IsSideBySide ? m_splitterWidth : -1, IsSideBySide ? -1 : m_splitterWidth);
			}
		}

		public bool IsSplitterFixed { get; set; }

		public bool Panel1Collapsed
		{
			get { return m_panel1.Collapsed; }
			set { m_panel1.Collapsed = value; }
		}

		public bool Panel2Collapsed
		{
			get { return m_panel2.Collapsed; }
			set { m_panel2.Collapsed = value; }
		}

		private bool IsSideBySide
		{
			get { return m_orientation == MonoOrientation.Vertical; }
		}

		/// <summary>
		/// Puts the two panel boxes and the bar into a row (side by side) or a column.
		/// </summary>
		private void BuildLayout()
		{
			// The panel boxes are unpacked first so they survive Destroy of the old main box.
			if (m_mainBox != null)
			{
				m_mainBox.Remove(m_box1);
				m_mainBox.Remove(m_box2);
				m_holder.Remove(m_mainBox);
				m_mainBox.Destroy();
			}

			Gtk.EventBox bar = new Gtk.EventBox();
			if (IsSideBySide)
			{
				m_mainBox = new Gtk.HBox(false, 0);
				m_bar = bar;
			}
			else
			{
				// In a column the bar is an HBox (holding the grip), as the panels expect.
				Gtk.HBox barBox = new Gtk.HBox(false, 0);
				barBox.PackStart(bar, true, true, 0);
				m_bar = barBox;
			}

			bar.AddEvents((int)(Gdk.EventMask.ButtonPressMask | Gdk.EventMask.ButtonReleaseMask | Gdk.EventMask.PointerMotionMask));
			bar.ButtonPressEvent += OnBarButtonPress;
			bar.ButtonReleaseEvent += OnBarButtonRelease;
			bar.MotionNotifyEvent += OnBarMotion;
			// The cursor is set on Realized because the event box has no GdkWindow before then.
			bar.Realized += (o, e) => bar.GdkWindow.Cursor = new Gdk.Cursor(IsSideBySide ? Gdk.CursorType.SbHDoubleArrow : Gdk.CursorType.SbVDoubleArrow);
			m_bar.SetSizeRequest(IsSideBySide ? m_splitterWidth : -1, IsSideBySide ? -1 : m_splitterWidth);

			// In a row m_mainBox was already replaced above; in a column it still holds the
			// destroyed box or null, so a new VBox is made here.
			if (m_mainBox == null || !IsSideBySide)
				m_mainBox = IsSideBySide ? new Gtk.HBox(false, 0) : new Gtk.VBox(false, 0);

			// Only the second box expands, so it takes whatever the first panel's size and the bar
			// leave.
			m_mainBox.PackStart(m_box1, false, true, 0);
			m_mainBox.PackStart(m_bar, false, false, 0);
			m_mainBox.PackStart(m_box2, true, true, 0);
			m_holder.Add(m_mainBox);
			m_holder.ShowAll();

			ApplyDistance();
		}

		private void ApplyDistance()
		{
			if (IsSideBySide)
				m_panel1.Width = m_splitterDistance;
			else
				m_panel1.Height = m_splitterDistance;
		}

		private void OnBarButtonPress(object o, Gtk.ButtonPressEventArgs args)
		{
			if (IsSplitterFixed || args.Event.Button != 1)
				return;

			m_dragging = true;
			m_dragStart = (int)(IsSideBySide ? args.Event.XRoot : args.Event.YRoot);
			m_dragDistance = m_splitterDistance;
		}

		private void OnBarMotion(object o, Gtk.MotionNotifyEventArgs args)
		{
			if (!m_dragging)
				return;

			int position = (int)(IsSideBySide ? args.Event.XRoot : args.Event.YRoot);
			int total = IsSideBySide ? m_mainBox.Allocation.Width : m_mainBox.Allocation.Height;
			// The pointer's travel is added to the distance at the press: with a press at 100,
			// distance 50 and the pointer at 400, distance is 350, clamped to 296 when the box is
			// 300 wide and the bar 4.
			int distance = m_dragDistance + position - m_dragStart;
			distance = Math.Max(0, Math.Min(distance, Math.Max(0, total - m_splitterWidth)));

			m_splitterDistance = distance;
			ApplyDistance();
		}

		private void OnBarButtonRelease(object o, Gtk.ButtonReleaseEventArgs args)
		{
			if (!m_dragging)
				return;

			m_dragging = false;
			// Motion only updates the layout, so SplitterMoved fires once per drag, here.
			if (SplitterMoved != null)
				SplitterMoved(this, EventArgs.Empty);
		}
	}
}
