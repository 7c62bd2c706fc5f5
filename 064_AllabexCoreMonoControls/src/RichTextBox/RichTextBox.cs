using System.Drawing;
using Allabex.Core.MonoControls.Utils;

namespace Allabex.Core.MonoControls.RichTextBox
{
	/// <summary>
	/// A multi-line text box over a Gtk.TextView in a scrolled window. SelectionColor and
	/// SelectionFont colour or set the font of the current selection of the buffer (with nothing
	/// selected they only become the values read back).
	/// </summary>
	public class RichTextBox : MonoControl
	{
		private readonly Gtk.ScrolledWindow m_scrolled;
		private readonly Gtk.TextView m_textView;
		private Color m_selectionColor;
		private Font m_selectionFont;

		public RichTextBox()
		{
			m_textView = new Gtk.TextView { WrapMode = Gtk.WrapMode.Word };
			m_scrolled = new Gtk.ScrolledWindow { ShadowType = Gtk.ShadowType.In };
			m_scrolled.SetPolicy(Gtk.PolicyType.Automatic, Gtk.PolicyType.Automatic);
			m_scrolled.Add(m_textView);
			m_scrolled.ShowAll();
			Add(m_scrolled);
			m_selectionColor = ForeColor;
		}

		protected override Size DefaultSize
		{
			get { return new Size(100, 96); }
		}

		/// <summary>
		/// The text of the buffer.
		/// </summary>
		public override string Text
		{
			get { return m_textView.Buffer.Text; }
			set
			{
				base.Text = value;
				m_textView.Buffer.Text = base.Text;
			}
		}

		public bool ReadOnly
		{
			get { return !m_textView.Editable; }
			set { m_textView.Editable = !value; }
		}

		/// <summary>
		/// The colour of the selected text.
		/// </summary>
		public Color SelectionColor
		{
			get { return m_selectionColor; }
			set
			{
				m_selectionColor = value;
				Gtk.TextTag tag = new Gtk.TextTag(null) { Foreground = string.Format("#{0:X2}{1:X2}{2:X2}", value.R, value.G, value.B) };
				ApplyToSelection(tag);
			}
		}

		/// <summary>
		/// The font of the selected text.
		/// </summary>
		public Font SelectionFont
		{
			get { return m_selectionFont ?? Font; }
			set
			{
				m_selectionFont = value;
				if (value == null)
					return;
				Gtk.TextTag tag = new Gtk.TextTag(null) { FontDesc = FontUtils.WinFontToMonoFont(value) };
				ApplyToSelection(tag);
			}
		}

		/// <summary>
		/// Selects length characters of the text from start.
		/// </summary>
		public void Select(int start, int length)
		{
			Gtk.TextBuffer buffer = m_textView.Buffer;
			buffer.SelectRange(buffer.GetIterAtOffset(start), buffer.GetIterAtOffset(start + length));
		}

		private void ApplyToSelection(Gtk.TextTag tag)
		{
			Gtk.TextBuffer buffer = m_textView.Buffer;
			Gtk.TextIter start, end;
			if (!buffer.GetSelectionBounds(out start, out end))
				return;

			buffer.TagTable.Add(tag);
			buffer.ApplyTag(tag, start, end);
		}
	}
}
