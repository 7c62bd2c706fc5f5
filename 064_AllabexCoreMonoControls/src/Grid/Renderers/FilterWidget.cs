/*
 * Lays out a filter editor row around a caller-supplied entry: an event box holding a replaceable
 * image, the entry, a down arrow, and an image loaded from an embedded resource. Only the left
 * image can change after construction, through FilterPixbuf.
 */
using Gdk;
using Gtk;
using Allabex.Core.MonoControls.Grid;
using Color = Gdk.Color;

namespace Allabex.Core.MonoControls.Grid.Renderers
{
	/// <summary>
	/// FilterWidget
	/// </summary>
	public class FilterWidget : HBox
	{
		private readonly EventBox m_filterTypeButton;
		private readonly EventBox m_filterListButton;
		private readonly EventBox m_filterClearButton;
		private readonly Gtk.Image m_filterImage;

		/// <summary>
		/// FilterPixbuf
		/// </summary>
		public Pixbuf FilterPixbuf
		{
			get { return m_filterImage.Pixbuf; }
			set
			{
				// Assigning the same Pixbuf instance again skips the widget update.
				if (!ReferenceEquals(m_filterImage.Pixbuf, value))
				{
					m_filterImage.Pixbuf = value;
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FilterWidget"/> class.
		/// </summary>
		/// <param name="entry">The entry widget.</param>
		public FilterWidget(Entry entry)
		{
			Pixbuf pixbuf = Pixbuf.LoadFromResource("Allabex.Core.MonoControls.Images.delfilter.png");

			m_filterImage = new Gtk.Image();
			m_filterTypeButton = new EventBox { m_filterImage };
			m_filterListButton = new EventBox { new Arrow(ArrowType.Down, ShadowType.None) };
			m_filterClearButton = new EventBox { new Gtk.Image(pixbuf) };

			PackStart(m_filterTypeButton, false, false, 0);
			// Only the entry is packed with expand and fill, so the three event boxes keep their
			// natural width.
			PackStart(entry, true, true, 0);
			PackStart(m_filterListButton, false, false, 0);
			PackStart(m_filterClearButton, false, false, 0);
		}
	}
}
