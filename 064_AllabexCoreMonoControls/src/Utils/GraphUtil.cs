/*
 * Draws or fills a rounded rectangle on the Graphics given at construction. Both public methods
 * build the same closed path and dispose of it after one draw or fill call.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Draws rounded rectangles on a Graphics.
	/// </summary>
	public class GraphUtil
	{
		private readonly Graphics graphics;

		public GraphUtil(Graphics graphics)
		{
			this.graphics = graphics;
		}

		public void DrawRoundRectangle(Pen pen, int x, int y, int width, int height, int radius)
		{
			using (GraphicsPath path = RoundRectangle(x, y, width, height, radius))
				this.graphics.DrawPath(pen, path);
		}

		public void FillRoundRectangle(Brush brush, int x, int y, int width, int height, int radius)
		{
			using (GraphicsPath path = RoundRectangle(x, y, width, height, radius))
				this.graphics.FillPath(brush, path);
		}

		private static GraphicsPath RoundRectangle(int x, int y, int width, int height, int radius)
		{
			// The arc box is twice the radius, capped by the shorter side so opposite arcs never
			// overlap, and at least 1 so AddArc gets a positive size; e.g. radius 10 on a 100x15
			// box gives d = 15.
			int d = System.Math.Max(1, System.Math.Min(radius * 2, System.Math.Min(width, height)));
			GraphicsPath path = new GraphicsPath();
			// The arcs run clockwise from the top-left corner, and GraphicsPath joins consecutive
			// arcs with straight edges.
			path.AddArc(x, y, d, d, 180, 90);
			path.AddArc(x + width - d, y, d, d, 270, 90);
			path.AddArc(x + width - d, y + height - d, d, d, 0, 90);
			path.AddArc(x, y + height - d, d, d, 90, 90);
			path.CloseFigure();
			return path;
		}
	}
}
