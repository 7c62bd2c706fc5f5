/*
 * Shows the control's text in a Gtk.Label and keeps that widget in step with the control. The
 * setters of Text, Font, ForeColor, Enabled, TextAlign and WrapText write to the label at once,
 * and a sub-object change re-applies alignment, font and colour. ApplyAlignment, ApplyFont and
 * ApplyForeColor consult the appearance first when there is one, so its alignment, bold flag and
 * fore colour win over the control's own values. CalculatePreferredSize measures the text with a
 * Pango layout, wrapped to the width left after padding.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// A label: shows its Text in a Gtk.Label with the control's font and colours, aligned by
	/// TextAlign (or the appearance's TextHAlign/TextVAlign), wrapping when WrapText is on.
	/// </summary>
	public class MonoLabel : MonoAutoSizeControlBase
	{
		private readonly Gtk.Label m_label;
		private ContentAlignment m_textAlign = ContentAlignment.TopLeft;
		private ContentAlignment m_imageAlign = ContentAlignment.MiddleCenter;
		private bool m_wrapText = true;
		private MonoUIElementBorderStyle m_borderStyle = MonoUIElementBorderStyle.Default;
		private MonoUIElementBorderStyle m_borderStyleInner = MonoUIElementBorderStyle.Default;
		private MonoLabelImageIndexer m_imageIndexer;

		public MonoLabel()
		{
			// UseUnderline false shows underscores in the text as they are, instead of taking them
			// as mnemonic marks.
			m_label = new Gtk.Label { UseUnderline = false, Wrap = true };
			Add(m_label);
			ApplyAlignment();
			ApplyFont();
			ApplyForeColor();
		}

		protected override Size DefaultSize
		{
			get { return new Size(100, 23); }
		}

		protected override object ControlUIElement
		{
			get { return null; }
		}

		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				// Null reaches the Gtk label as an empty string.
				m_label.Text = value ?? string.Empty;
			}
		}

		public override Font Font
		{
			get { return base.Font; }
			set
			{
				base.Font = value;
				ApplyFont();
			}
		}

		public override Color ForeColor
		{
			get { return base.ForeColor; }
			set
			{
				base.ForeColor = value;
				ApplyForeColor();
			}
		}

		public override bool Enabled
		{
			get { return base.Enabled; }
			set
			{
				base.Enabled = value;
				m_label.Sensitive = value;
			}
		}

		/// <summary>
		/// Where the text sits in the label.
		/// </summary>
		[DefaultValue(ContentAlignment.TopLeft)]
		public ContentAlignment TextAlign
		{
			get { return m_textAlign; }
			set
			{
				m_textAlign = value;
				ApplyAlignment();
			}
		}

		/// <summary>
		/// Where the image sits in the label.
		/// </summary>
		[DefaultValue(ContentAlignment.MiddleCenter)]
		public ContentAlignment ImageAlign
		{
			get { return m_imageAlign; }
			set { m_imageAlign = value; }
		}

		/// <summary>
		/// True wraps the text at the width of the label.
		/// </summary>
		[DefaultValue(true)]
		public bool WrapText
		{
			get { return m_wrapText; }
			set
			{
				m_wrapText = value;
				m_label.Wrap = value;
				// Turning wrapping off also sets End ellipsizing, so AutoEllipsis then reads true,
				// and turning it on clears the ellipsis.
				m_label.Ellipsize = value ? Pango.EllipsizeMode.None : Pango.EllipsizeMode.End;
			}
		}

		/// <summary>
		/// True ends text that does not fit the label with an ellipsis.
		/// </summary>
		public bool AutoEllipsis
		{
			// This reads the label's ellipsize mode, which WrapText writes too, so whichever of
			// the two setters was called last decides.
			get { return m_label.Ellipsize == Pango.EllipsizeMode.End; }
			set { m_label.Ellipsize = value ? Pango.EllipsizeMode.End : Pango.EllipsizeMode.None; }
		}

		public MonoUIElementBorderStyle BorderStyle
		{
			get { return m_borderStyle; }
			set
			{
				m_borderStyle = value;
				Bin.QueueDraw();
			}
		}

		public MonoUIElementBorderStyle BorderStyleInner
		{
			get { return m_borderStyleInner; }
			set
			{
				m_borderStyleInner = value;
				Bin.QueueDraw();
			}
		}

		/// <summary>
		/// The index of the image of the ImageList shown.
		/// </summary>
		public int ImageIndex
		{
			get { return ImageIndexer.Index; }
			set { ImageIndexer.Index = value; }
		}

		/// <summary>
		/// The key of the image of the ImageList shown.
		/// </summary>
		public string ImageKey
		{
			get { return ImageIndexer.Key; }
			set { ImageIndexer.Key = value; }
		}

		internal MonoLabelImageIndexer ImageIndexer
		{
			get
			{
				// The indexer is created on first use and kept afterwards.
				if (m_imageIndexer == null)
					m_imageIndexer = new MonoLabelImageIndexer(this);

				return m_imageIndexer;
			}
		}

		/// <summary>
		/// The Gtk.Label that shows the text.
		/// </summary>
		protected Gtk.Label LabelWidget
		{
			get { return m_label; }
		}

		protected override void OnSubObjectPropChange(PropChangeInfo propChangeInfo)
		{
			base.OnSubObjectPropChange(propChangeInfo);
			// All three are re-applied because each one reads appearance values that the change
			// may have altered.
			ApplyAlignment();
			ApplyFont();
			ApplyForeColor();
		}

		protected override Size CalculatePreferredSize(Size proposedSize)
		{
			int width, height;
			// The proposed width less padding and a 2-pixel margin, never below 0: a proposed 200
			// with padding 3 on each side gives 200 - 6 - 2 = 192.
			int maxWidth = CalculateWidthAvailable(proposedSize.Width);

			using (Pango.Layout layout = m_label.CreatePangoLayout(m_label.Text))
			{
				// Pango widths are in Pango units, hence the scale, and a max width of 0 leaves
				// the layout unwrapped, so the text is measured at its natural width.
				if (m_wrapText && maxWidth > 0)
					layout.Width = maxWidth * (int)Pango.Scale.PangoScale;

				layout.GetPixelSize(out width, out height);
			}

			// This adds back what CalculateWidthAvailable took off, so a 192-pixel line with
			// padding 6 gives a width of 200.
			return new Size(width + Padding.Horizontal + 2, height + Padding.Vertical + 2);
		}

		protected override int CalculateWidthAvailable(int width)
		{
			return Math.Max(0, width - Padding.Horizontal - 2);
		}

		private void ApplyAlignment()
		{
			float x = 0f, y = 0f;
			MonoHAlign hAlign = HasAppearance ? Appearance.TextHAlign : MonoHAlign.Default;
			MonoVAlign vAlign = HasAppearance ? Appearance.TextVAlign : MonoVAlign.Default;

			switch (m_textAlign)
			{
				case ContentAlignment.TopCenter:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.BottomCenter:
					x = 0.5f;
					break;
				case ContentAlignment.TopRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.BottomRight:
					x = 1f;
					break;
			}

			switch (m_textAlign)
			{
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.MiddleRight:
					y = 0.5f;
					break;
				case ContentAlignment.BottomLeft:
				case ContentAlignment.BottomCenter:
				case ContentAlignment.BottomRight:
					y = 1f;
					break;
			}

			// Any non-Default value other than Left or Center maps to 1 (right), and the same
			// holds for Top, Middle and the rest. Example: TextAlign MiddleRight with TextHAlign
			// Center and TextVAlign Default gives x = 0.5, y = 0.5.
			if (hAlign != MonoHAlign.Default)
				x = hAlign == MonoHAlign.Left ? 0f : hAlign == MonoHAlign.Center ? 0.5f : 1f;
			if (vAlign != MonoVAlign.Default)
				y = vAlign == MonoVAlign.Top ? 0f : vAlign == MonoVAlign.Middle ? 0.5f : 1f;

			m_label.SetAlignment(x, y);
			m_label.Justify = x == 0.5f ? Gtk.Justification.Center : x == 1f ? Gtk.Justification.Right : Gtk.Justification.Left;
		}

		private void ApplyFont()
		{
			Font font = Font;
			if (font == null)
				return;

			MonoFont monoFont = FontUtils.WinFontToMonoFont(font);
			// The appearance can only add bold: a bold flag other than True keeps the converted
			// weight.
			if (HasAppearance && Appearance.FontData.Bold == MonoDefaultableBoolean.True)
				monoFont.Weight = Pango.Weight.Bold;

			m_label.ModifyFont(monoFont);
		}

		private void ApplyForeColor()
		{
			// An empty appearance colour falls back to ForeColor, and if both are empty the label
			// keeps its current colour.
			Color color = HasAppearance && !Appearance.ForeColor.IsEmpty ? Appearance.ForeColor : ForeColor;
			if (color.IsEmpty)
				return;

			// Only the Normal state is coloured, and only from red, green and blue.
			m_label.ModifyFg(Gtk.StateType.Normal, new Gdk.Color(color.R, color.G, color.B));
		}
	}
}
