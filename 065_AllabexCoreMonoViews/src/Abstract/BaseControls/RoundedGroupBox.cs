/*
 * Paints a panel as a rounded shape with an optional drop shadow, a solid or gradient background,
 * a caption band with text, and a border. Each property setter stores its value and calls
 * Invalidate, so a change shows on the next paint. OnPaint sizes the shape to leave room for the
 * shadow and builds one path for it with CreatePath. It then draws in a fixed order: shadow,
 * background, clipped caption band, caption text, border.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using Allabex.Core.MonoControls;

namespace Allabex.Core.MonoViews.Abstract.BaseControls
{
	/// <summary>
	/// Панель с закруглёнными углами, тенью, градиентной заливкой и заголовком (используется как
	/// окно ожидания контейнера представлений).
	/// </summary>
	public class RoundedGroupBox : MonoPanel
	{
		/// <summary>
		/// Закругляемые углы.
		/// </summary>
		[Flags]
		public enum GroupBoxCorners
		{
			/// <summary>
			/// Each value is a single bit, so corners combine with |. CreatePath tests each bit;
			/// e.g. NorthWest | SouthEast = 5 rounds only those two corners.
			/// </summary>
			None = 0,
			NorthWest = 1,
			NorthEast = 2,
			SouthEast = 4,
			SouthWest = 8,
			All = NorthWest | NorthEast | SouthEast | SouthWest
		}

		/// <summary>
		/// Направление градиента фона.
		/// </summary>
		public enum GroupBoxGradientMode
		{
			/// <summary>
			/// None, and any value without a case in CreateBackgroundBrush, gives a solid fill of
			/// BackgroundColor. The others map to the LinearGradientMode of the same name.
			/// </summary>
			None,
			Horizontal,
			Vertical,
			ForwardDiagonal,
			BackwardDiagonal
		}

		/// <summary>
		/// Выравнивание заголовка.
		/// </summary>
		public enum CaptionAlignmentEnum
		{
			Left,
			Center,
			Right
		}

		private string m_caption = string.Empty;
		private CaptionAlignmentEnum m_captionAlignment = CaptionAlignmentEnum.Center;
		private Color m_captionBackColor = Color.LightSteelBlue;
		/// <summary>
		/// OnPaint caps the band at the shape's height and draws no band at all at 0 or below.
		/// </summary>
		private int m_captionHeight = 25;
		private bool m_captionVisible = true;
		private Color m_backgroundColor = Color.White;
		private Color m_backgroundColorGradient = Color.White;
		private GroupBoxGradientMode m_backgroundGradientMode = GroupBoxGradientMode.None;
		private Color m_borderColor = Color.DarkGray;
		private bool m_borderVisible = true;
		private float m_borderWidth = 1F;
		private int m_cornerRadius = 10;
		private GroupBoxCorners m_corners = GroupBoxCorners.All;
		/// <summary>
		/// Offset of the shadow to the right and down; while the shadow is visible, it is also
		/// taken off the shape's width and height.
		/// </summary>
		private int m_dropShadowThickness = 3;
		private bool m_dropShadowVisible = true;

		public RoundedGroupBox()
		{
			BackColor = Color.Transparent;
		}

		[Category("Caption")]
		public string Caption
		{
			get { return m_caption; }
			// Null is stored as an empty string, so Caption never returns null.
			set { m_caption = value ?? string.Empty; Invalidate(); }
		}

		[Category("Caption"), DefaultValue(CaptionAlignmentEnum.Center)]
		public CaptionAlignmentEnum CaptionAlignment
		{
			get { return m_captionAlignment; }
			set { m_captionAlignment = value; Invalidate(); }
		}

		[Category("Caption")]
		public Color CaptionBackColor
		{
			get { return m_captionBackColor; }
			set { m_captionBackColor = value; Invalidate(); }
		}

		[Category("Caption"), DefaultValue(25)]
		public int CaptionHeight
		{
			get { return m_captionHeight; }
			set { m_captionHeight = value; Invalidate(); }
		}

		[Category("Caption"), DefaultValue(true)]
		public bool CaptionVisible
		{
			get { return m_captionVisible; }
			set { m_captionVisible = value; Invalidate(); }
		}

		[Category("Background")]
		public Color BackgroundColor
		{
			get { return m_backgroundColor; }
			set { m_backgroundColor = value; Invalidate(); }
		}

		[Category("Background")]
		public Color BackgroundColorGradient
		{
			get { return m_backgroundColorGradient; }
			set { m_backgroundColorGradient = value; Invalidate(); }
		}

		[Category("Background"), DefaultValue(GroupBoxGradientMode.None)]
		public GroupBoxGradientMode BackgroundGradientMode
		{
			get { return m_backgroundGradientMode; }
			set { m_backgroundGradientMode = value; Invalidate(); }
		}

		[Category("Border")]
		public Color BorderColor
		{
			get { return m_borderColor; }
			set { m_borderColor = value; Invalidate(); }
		}

		[Category("Border"), DefaultValue(true)]
		public bool BorderVisible
		{
			get { return m_borderVisible; }
			set { m_borderVisible = value; Invalidate(); }
		}

		[Category("Border"), DefaultValue(1F)]
		public float BorderWidth
		{
			get { return m_borderWidth; }
			set { m_borderWidth = value; Invalidate(); }
		}

		[Category("Border"), DefaultValue(10)]
		public int CornerRadius
		{
			get { return m_cornerRadius; }
			set { m_cornerRadius = value; Invalidate(); }
		}

		[Category("Border"), DefaultValue(GroupBoxCorners.All)]
		public GroupBoxCorners Corners
		{
			get { return m_corners; }
			set { m_corners = value; Invalidate(); }
		}

		[Category("Shadow"), DefaultValue(3)]
		public int DropShadowThickness
		{
			get { return m_dropShadowThickness; }
			set { m_dropShadowThickness = value; Invalidate(); }
		}

		[Category("Shadow"), DefaultValue(true)]
		public bool DropShadowVisible
		{
			get { return m_dropShadowVisible; }
			set { m_dropShadowVisible = value; Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			var g = e.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;

			// The shape leaves room for the shadow at the right and bottom, plus one more pixel.
			// E.g. a 200x100 control with a 3-pixel shadow gives a 196x96 shape.
			var shadow = m_dropShadowVisible ? m_dropShadowThickness : 0;
			var rect = new Rectangle(0, 0, Width - 1 - shadow, Height - 1 - shadow);
			// A control no larger than the shadow plus one pixel has nothing to paint.
			if (rect.Width <= 0 || rect.Height <= 0)
				return;

			// The shadow is filled first so the shape covers all of it but the offset strip. Its
			// black at alpha 80 of 255 darkens what lies under it.
			if (shadow > 0)
			{
				// Тень - та же фигура, сдвинутая вправо-вниз.
				using (var shadowPath = CreatePath(new Rectangle(rect.X + shadow, rect.Y + shadow, rect.Width, rect.Height)))
				using (var shadowBrush = new SolidBrush(Color.FromArgb(80, Color.Black)))
					g.FillPath(shadowBrush, shadowPath);
			}

			using (var path = CreatePath(rect))
			{
				using (var brush = CreateBackgroundBrush(rect))
					g.FillPath(brush, path);

				if (m_captionVisible && m_captionHeight > 0)
				{
					// The band is the top of the shape and never taller than it; e.g.
					// CaptionHeight 25 on a 20-pixel shape gives a 20-pixel band.
					var captionRect = new Rectangle(rect.X, rect.Y, rect.Width, Math.Min(m_captionHeight, rect.Height));
					// Clipping to the path keeps the band's square corners inside the rounded top.
					// The old clip is saved and restored so that the text and border are drawn
					// unclipped.
					var clip = g.Clip;
					g.SetClip(path, CombineMode.Intersect);
					using (var captionBrush = new SolidBrush(m_captionBackColor))
						g.FillRectangle(captionBrush, captionRect);
					g.Clip = clip;
					// The text is inset 5 pixels on each side and centred vertically in the band.
					// GetAlignment sets its horizontal place.
					using (var textBrush = new SolidBrush(ForeColor))
					using (var format = new StringFormat { LineAlignment = StringAlignment.Center, Alignment = GetAlignment() })
						g.DrawString(m_caption, Font, textBrush, new RectangleF(captionRect.X + 5, captionRect.Y, captionRect.Width - 10, captionRect.Height), format);
				}

				// The border comes last, so it lies over the edges of the background and caption
				// band.
				if (m_borderVisible && m_borderWidth > 0)
				{
					using (var pen = new Pen(m_borderColor, m_borderWidth))
						g.DrawPath(pen, path);
				}
			}
		}

		private StringAlignment GetAlignment()
		{
			switch (m_captionAlignment)
			{
				case CaptionAlignmentEnum.Left:
					return StringAlignment.Near;
				case CaptionAlignmentEnum.Right:
					return StringAlignment.Far;
				default:
					return StringAlignment.Center;
			}
		}

		/// <summary>
		/// Returns a new brush on each call, and the caller disposes of it. Gradients span rect, so
		/// the two colours run from edge to edge of the shape.
		/// </summary>
		private Brush CreateBackgroundBrush(Rectangle rect)
		{
			switch (m_backgroundGradientMode)
			{
				case GroupBoxGradientMode.Horizontal:
					return new LinearGradientBrush(rect, m_backgroundColor, m_backgroundColorGradient, LinearGradientMode.Horizontal);
				case GroupBoxGradientMode.Vertical:
					return new LinearGradientBrush(rect, m_backgroundColor, m_backgroundColorGradient, LinearGradientMode.Vertical);
				case GroupBoxGradientMode.ForwardDiagonal:
					return new LinearGradientBrush(rect, m_backgroundColor, m_backgroundColorGradient, LinearGradientMode.ForwardDiagonal);
				case GroupBoxGradientMode.BackwardDiagonal:
					return new LinearGradientBrush(rect, m_backgroundColor, m_backgroundColorGradient, LinearGradientMode.BackwardDiagonal);
				default:
					return new SolidBrush(m_backgroundColor);
			}
		}

		/// <summary>
		/// Прямоугольник со скруглёнными углами <see cref="Corners"/> радиуса <see cref="CornerRadius"/>.
		/// </summary>
		private GraphicsPath CreatePath(Rectangle rect)
		{
			var path = new GraphicsPath();
			// Like GraphUtil but floored at 0: a radius of 0 or below, or an empty side, gives a
			// plain rectangle. E.g. radius 10 on 196x96 gives d = 20.
			var d = Math.Max(0, Math.Min(m_cornerRadius * 2, Math.Min(rect.Width, rect.Height)));
			if (d == 0)
			{
				path.AddRectangle(rect);
				return path;
			}

			// A corner without its flag gets a zero-length line at the exact corner point. The
			// path still passes through it, so the edges meet there at a square angle.
			if ((m_corners & GroupBoxCorners.NorthWest) != 0)
				path.AddArc(rect.X, rect.Y, d, d, 180, 90);
			else
				path.AddLine(rect.X, rect.Y, rect.X, rect.Y);

			if ((m_corners & GroupBoxCorners.NorthEast) != 0)
				path.AddArc(rect.Right - d, rect.Y, d, d, 270, 90);
			else
				path.AddLine(rect.Right, rect.Y, rect.Right, rect.Y);

			if ((m_corners & GroupBoxCorners.SouthEast) != 0)
				path.AddArc(rect.Right - d, rect.Bottom - d, d, d, 0, 90);
			else
				path.AddLine(rect.Right, rect.Bottom, rect.Right, rect.Bottom);

			if ((m_corners & GroupBoxCorners.SouthWest) != 0)
				path.AddArc(rect.X, rect.Bottom - d, d, d, 90, 90);
			else
				path.AddLine(rect.X, rect.Bottom, rect.X, rect.Bottom);

			path.CloseFigure();
			return path;
		}
	}
}
