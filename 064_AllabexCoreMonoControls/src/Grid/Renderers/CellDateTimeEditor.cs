using System;
using CultureInfo = System.Globalization.CultureInfo;
using Gdk;
using GLib;
using Gtk;
using Color = Gdk.Color;

namespace Allabex.Core.MonoControls.Grid.Renderers
{
	/// <summary>
	/// CellDateTimeEditor
	/// </summary>
	public class CellDateTimeEditor : EventBox
	{
		private readonly HBox m_hBox;
		private readonly MaskedEntry m_entry;
		private readonly Button m_calendarButton;

		/// <summary>
		/// Value
		/// </summary>
		public DateTime Value
		{
			get
			{
				try
				{
					// The text is parsed exactly as dd.MM.yyyy. Empty or partly filled
					// masked text throws, and the last assigned date (default DateTime if none) is
					// returned instead.
					return DateTime.ParseExact(Entry.Text, "dd.MM.yyyy", CultureInfo.InvariantCulture);
				}
				catch (Exception)
				{
					return m_value;
				}
			}
			set
			{
				m_value = value;
				// The format is a two-digit day and month and a four-digit year, matching the
				// ##.##.#### entry mask.
				Entry.Text = m_value.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
			}
		}

		private DateTime m_value;
		private FormCalendar m_dateChooser;

		internal FormCalendar DateChooser
		{
			// The pop-up is created on first use and then kept, so every calendar click reuses the
			// same window.
			get { return m_dateChooser ?? (m_dateChooser = new FormCalendar()); }
		}

		/// <summary>
		/// Gets the entry.
		/// </summary>
		public MaskedEntry Entry
		{
			get { return m_entry; }
		}

		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		public string Text
		{
			get { return m_entry.Text; }
			set { m_entry.Text = value; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CellDateTimeEditor"/> class.
		/// </summary>
		public CellDateTimeEditor()
		{
			ModifyBase(StateType.Normal, new Color(255, 255, 255));
			BorderWidth = 0;

			m_hBox = new HBox(false, 0);

			m_entry = new MaskedEntry { Mask = "##.##.####" };
			m_entry.TextChanged += EntryTextChanged;
			m_entry.SizeAllocated += EntrySizeAllocated;

			m_calendarButton = new Button { new Gtk.Image { Pixbuf = Pixbuf.LoadFromResource("Allabex.Core.MonoControls.Images.calendar.png") } };
			m_calendarButton.SetSizeRequest(20, 16);
			m_calendarButton.ShowAll();
			m_calendarButton.FocusOnClick = false;
			m_calendarButton.Relief = ReliefStyle.None;
			m_calendarButton.Clicked += СalendarButtonClicked;

			m_hBox.PackStart(m_entry, true, true, 0);
			m_hBox.PackStart(m_calendarButton, false, false, 0);
			Add(m_hBox);
			Destroyed += EditorDestroyed;
		}

		#region Event handling

		/// <summary>
		/// Occurs when [date changed].
		/// </summary>
		public event EventHandler DateChanged;

		private void EntryTextChanged(object sender, EventArgs e)
		{
			if (DateChanged != null) DateChanged(this, new EventArgs());

			// Inside a grid cell container, any text change ends editing: focus goes back to the
			// container's parent and this editor's parent is destroyed. The masked entry raises
			// TextChanged only once every place is filled (or when the text is set).
			if (Data["CellContainer"] != null)
			{
				var cellContainer = (GridCellContainer)Data["CellContainer"];
				cellContainer.Parent.GrabFocus();
				Parent.Destroy();
			}
		}

		private void EditorDestroyed(object sender, EventArgs e)
		{
			if (m_dateChooser == null) return;
			m_dateChooser.Calendar.DaySelected -= CalendarDaySelected;
			m_dateChooser.Destroy();
			m_dateChooser = null;
		}

		private void EntrySizeAllocated(object o, SizeAllocatedArgs args)
		{
			((MaskedEntry)o).GrabFocus();
		}

		private void СalendarButtonClicked(object sender, EventArgs e)
		{
			var button = (Button)sender;
			Rectangle rect = m_entry.Allocation;
			int x, y;
			button.GdkWindow.GetOrigin(out x, out y);

			// The handler is removed before it is added, so it stays attached exactly once while
			// the same calendar is reused on every click.
			DateChooser.Calendar.DaySelected -= CalendarDaySelected;
			DateChooser.Calendar.DaySelected += CalendarDaySelected;
			// Screen position from the button window's origin, offset by the entry allocation, so
			// the calendar opens just below the entry.
			DateChooser.Move(x + rect.X, y + rect.Y + rect.Height);
			DateChooser.ShowAll();
		}

		private void CalendarDaySelected(object sender, EventArgs e)
		{
			Value = ((Calendar)sender).Date;
			if (DateChanged != null) DateChanged(this, new EventArgs());
		}

		#endregion Event handling
	}
}
