/*
 * Shows a GTK status bar in one HBox: UpdatePanels clears the box and packs a framed,
 * style-specific widget for each visible panel, or a single text label when there are no panels.
 * Changes to the panel collection arrive through OnPanelsChanged, which ignores them between
 * BeginInit and EndInit and otherwise folds a burst of changes into one idle-time rebuild; EndInit
 * rebuilds directly. While any visible panel shows a date or time, the bar listens to the shared
 * timer and rewrites those labels on the main loop. Button and panel clicks reach subscribers
 * through FireEvent and the control's Events handler list.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace Allabex.Core.MonoControls.MonoGtkStatusBar
{
	/// <summary>
	/// A status bar: a row of panels, each shown by style (text, date, time, button, hosted
	/// control, progress); with no panels it shows its Text.
	/// </summary>
	public class MonoStatusBar : MonoControlBase, ISupportInitialize
	{
		/// <summary>
		/// Each key object stores the delegates of one event in Events, so the three events never
		/// share handlers.
		/// </summary>
		private static readonly object EVENT_BUTTONCLICK = new object();
		private static readonly object EVENT_PANELCLICK = new object();
		private static readonly object EVENT_PANELDOUBLECLICK = new object();

		private readonly Gtk.HBox m_box = new Gtk.HBox(false, 2);
		private readonly Gtk.Label m_textLabel = new Gtk.Label { Xalign = 0f };
		/// <summary>
		/// Created on first read of Panels; until then UpdatePanels counts zero panels.
		/// </summary>
		private MonoStatusPanelsCollection m_panels;
		private bool m_initializing;
		private bool m_timerHooked;
		private bool m_updatePending;

		public MonoStatusBar()
		{
			m_box.BorderWidth = 1;
			Add(m_box);
			// No panels exist yet, so the bar starts out showing the Text label.
			UpdatePanels();
		}

		protected override Size DefaultSize
		{
			get { return new Size(200, 23); }
		}

		protected override object ControlUIElement
		{
			get { return null; }
		}

		/// <summary>
		/// The panels of the bar.
		/// </summary>
		public MonoStatusPanelsCollection Panels
		{
			get
			{
				if (m_panels == null)
				{
					m_panels = new MonoStatusPanelsCollection(this);
					// Every property change inside the collection is routed to OnPanelsChanged,
					// which schedules the rebuild.
					m_panels.SubObjectPropChanged += this.OnPanelsChanged;
				}

				return m_panels;
			}
		}

		/// <summary>
		/// Panels show their tool tip text when the mouse rests on them.
		/// </summary>
		public bool ShowToolTips { get; set; }

		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				// A null Text shows as an empty label rather than failing in GTK.
				m_textLabel.Text = value ?? string.Empty;
			}
		}

		/// <summary>
		/// True between BeginInit and EndInit.
		/// </summary>
		internal bool Initializing
		{
			get { return m_initializing; }
		}

		internal bool IsDesignMode
		{
			get { return Site != null && Site.DesignMode; }
		}

		public event PanelEventHandler ButtonClick
		{
			add { Events.AddHandler(EVENT_BUTTONCLICK, value); }
			remove { Events.RemoveHandler(EVENT_BUTTONCLICK, value); }
		}

		public event PanelClickEventHandler PanelClick
		{
			add { Events.AddHandler(EVENT_PANELCLICK, value); }
			remove { Events.RemoveHandler(EVENT_PANELCLICK, value); }
		}

		public event PanelEventHandler PanelDoubleClick
		{
			add { Events.AddHandler(EVENT_PANELDOUBLECLICK, value); }
			remove { Events.RemoveHandler(EVENT_PANELDOUBLECLICK, value); }
		}

		public void BeginInit()
		{
			m_initializing = true;
		}

		public void EndInit()
		{
			m_initializing = false;
			UpdatePanels();
		}

		/// <summary>
		/// Raises the event of the id.
		/// </summary>
		internal void FireEvent(MonoStatusBarEventIds id, EventArgs e)
		{
			// The args are cast to the type each handler expects, so passing the wrong EventArgs
			// type throws InvalidCastException; an unknown id does nothing.
			switch (id)
			{
				case MonoStatusBarEventIds.ButtonClick:
					PanelEventHandler buttonClick = (PanelEventHandler)Events[EVENT_BUTTONCLICK];
					if (buttonClick != null)
						buttonClick(this, (PanelEventArgs)e);
					break;

				case MonoStatusBarEventIds.PanelClick:
					PanelClickEventHandler panelClick = (PanelClickEventHandler)Events[EVENT_PANELCLICK];
					if (panelClick != null)
						panelClick(this, (PanelClickEventArgs)e);
					break;

				case MonoStatusBarEventIds.PanelDoubleClick:
					PanelEventHandler panelDoubleClick = (PanelEventHandler)Events[EVENT_PANELDOUBLECLICK];
					if (panelDoubleClick != null)
						panelDoubleClick(this, (PanelEventArgs)e);
					break;
			}
		}

		/// <summary>
		/// Puts the hosted control of a ControlContainer panel into the bar (newParent is the bar)
		/// or takes it out (newParent is null).
		/// </summary>
		internal void ReparentControl(MonoControl control, MonoControl newParent)
		{
			if (control == null)
				return;

			// A GTK widget can have only one parent, so the hosted control is detached first; with
			// a null newParent it stays detached and the bar is not rebuilt.
			Gtk.Container parent = control.Bin.Parent as Gtk.Container;
			if (parent != null)
				parent.Remove(control.Bin);

			if (newParent == this)
				UpdatePanels();
		}

		/// <summary>
		/// The appearance of a panel: its own, then the bar's.
		/// </summary>
		internal void ResolvePanelAppearance(MonoStatusPanel panel, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
			// The panel's appearance is merged before the bar's, both through the same
			// requestedProps.
			if (panel.HasAppearance)
				panel.Appearance.MergeData(ref appearance, ref requestedProps);

			this.Appearance.MergeData(ref appearance, ref requestedProps);
		}

		internal object CreateAccessibilityInstance(MonoStatusPanel panel)
		{
			return new MonoStatusPanel.UltraStatusPanelAccessibleObject(panel);
		}

		private void OnPanelsChanged(Shared.PropChangeInfo propChange)
		{
			// A rebuild already queued will pick up this change too, so nothing more is scheduled.
			if (m_initializing || m_updatePending)
				return;

			// Several changes in a row are shown once, from the main loop.
			m_updatePending = true;
			GLib.Idle.Add(() =>
			{
				m_updatePending = false;
				UpdatePanels();
				// Returning false removes the idle handler, so the rebuild runs once per burst.
				return false;
			});
		}

		/// <summary>
		/// Builds the widgets of the visible panels again.
		/// </summary>
		private void UpdatePanels()
		{
			// Children are removed but not destroyed, so the text label and hosted controls can be
			// packed again.
			foreach (Gtk.Widget child in m_box.Children)
				m_box.Remove(child);

			bool hasDateTime = false;
			int count = m_panels == null ? 0 : m_panels.Count;

			if (count == 0)
			{
				m_box.PackStart(m_textLabel, true, true, 2);
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					MonoStatusPanel panel = (MonoStatusPanel)m_panels.GetItem(i);
					if (!panel.Visible)
						continue;

					hasDateTime |= panel.Style == MonoPanelStyle.Date || panel.Style == MonoPanelStyle.Time;

					Gtk.Widget widget = CreatePanelWidget(panel);
					// Spring panels expand and fill the spare width; other panels get a fixed
					// width only when Width is positive, else their natural size.
					bool spring = panel.SizingMode == MonoPanelSizingMode.Spring;
					if (!spring && panel.Width > 0)
						widget.WidthRequest = panel.Width;

					Gtk.Frame frame = new Gtk.Frame { ShadowType = panel.BorderStyle == MonoUIElementBorderStyle.None ? Gtk.ShadowType.None : Gtk.ShadowType.In };
					frame.Add(widget);
					frame.Sensitive = panel.Enabled;
					frame.TooltipText = panel.ToolTipText;
					m_box.PackStart(frame, spring, spring, 0);
				}
			}

			// The timer is hooked or unhooked only when the need changes, so OnTimeElapsed is
			// never added twice.
			if (hasDateTime != m_timerHooked)
			{
				if (hasDateTime)
					MonoTimerManager.TimeElapsed += OnTimeElapsed;
				else
					MonoTimerManager.TimeElapsed -= OnTimeElapsed;

				m_timerHooked = hasDateTime;
			}

			m_box.ShowAll();
		}

		private Gtk.Widget CreatePanelWidget(MonoStatusPanel panel)
		{
			switch (panel.Style)
			{
				case MonoPanelStyle.Button:
				case MonoPanelStyle.StateButton:
					Gtk.Button button = new Gtk.Button(panel.DisplayText) { Relief = Gtk.ReliefStyle.None };
					button.Clicked += (o, e) => FireEvent(MonoStatusBarEventIds.ButtonClick, new PanelEventArgs(panel));
					return button;

				case MonoPanelStyle.ControlContainer:
					// A ControlContainer panel with no control falls through to the plain text
					// panel below.
					if (panel.Control != null)
					{
						Gtk.Container parent = panel.Control.Bin.Parent as Gtk.Container;
						if (parent != null)
							parent.Remove(panel.Control.Bin);

						return panel.Control.Bin;
					}
					break;

				case MonoPanelStyle.Progress:
					return new Gtk.ProgressBar { Text = panel.DisplayText };

				case MonoPanelStyle.Date:
				case MonoPanelStyle.Time:
					Gtk.Label dateLabel = new Gtk.Label(FormatDateTime(panel)) { Xalign = 0f };
					// The tag lets OnTimeElapsed find this label among the frames later.
					dateLabel.Data["MonoStatusPanel"] = panel;
					return dateLabel;
			}

			Gtk.EventBox box = new Gtk.EventBox();
			box.Add(new Gtk.Label(panel.DisplayText) { Xalign = 0f, Ellipsize = Pango.EllipsizeMode.End });
			box.ButtonPressEvent += (o, args) =>
			{
				// Only button 3 counts as right; every other button is reported as left.
				MonoMouseButtons buttons = args.Event.Button == 3 ? MonoMouseButtons.Right : MonoMouseButtons.Left;
				// GTK sends two single presses before a TwoButtonPress, so a double click also
				// raises PanelClick twice first.
				if (args.Event.Type == Gdk.EventType.TwoButtonPress)
					FireEvent(MonoStatusBarEventIds.PanelDoubleClick, new PanelEventArgs(panel));
				else
					FireEvent(MonoStatusBarEventIds.PanelClick, new PanelClickEventArgs(panel, buttons, 1, (int)args.Event.X, (int)args.Event.Y));
			};
			return box;
		}

		/// <summary>
		/// The date or time now, in the panel's DateTimeFormat (short date or short time when it
		/// has none).
		/// </summary>
		private static string FormatDateTime(MonoStatusPanel panel)
		{
			string format = panel.DateTimeFormat;
			if (string.IsNullOrEmpty(format))
				format = panel.Style == MonoPanelStyle.Date ? "d" : "t";

			// With no FormatInfo on the panel, the current culture formats the value.
			return DateTime.Now.ToString(format, panel.FormatInfo ?? CultureInfo.CurrentCulture);
		}

		private void OnTimeElapsed(object sender, EventArgs e)
		{
			// The timer runs on a pool thread; the labels are updated from the main loop.
			Gtk.Application.Invoke((o, args) =>
			{
				foreach (Gtk.Widget child in m_box.Children)
				{
					Gtk.Frame frame = child as Gtk.Frame;
					// Only labels packed directly in a frame are checked; plain text panels sit
					// inside an EventBox and untagged labels yield no panel, so both are skipped.
					Gtk.Label label = frame != null ? frame.Child as Gtk.Label : null;
					MonoStatusPanel panel = label != null ? label.Data["MonoStatusPanel"] as MonoStatusPanel : null;
					if (panel != null)
						label.Text = FormatDateTime(panel);
				}
			});
		}

		protected override void Dispose(bool disposing)
		{
			// The timer event is static, so unhooking here stops it from keeping the disposed bar
			// alive and updating its labels.
			if (disposing && m_timerHooked)
			{
				MonoTimerManager.TimeElapsed -= OnTimeElapsed;
				m_timerHooked = false;
			}

			base.Dispose(disposing);
		}
	}
}
