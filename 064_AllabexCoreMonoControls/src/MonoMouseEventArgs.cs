/*
 * Carries one mouse event: the MonoMouseButtons pressed, the click count, the wheel delta and the
 * position, all fixed in the constructor and exposed read-only.
 */
using System;
using System.Drawing;

namespace Allabex.Core.MonoControls
{
	public class MonoMouseEventArgs : EventArgs
	{
		private readonly MonoMouseButtons m_buttons;
		private readonly int m_clicks;
		private readonly int m_delta;
		private readonly int m_x;
		private readonly int m_y;

		public MonoMouseEventArgs(MonoMouseButtons button, int clicks, int x, int y, int delta)
		{
			m_buttons = button;
			m_clicks = clicks;
			m_delta = delta;
			m_x = x;
			m_y = y;
		}

		public MonoMouseButtons Button
		{
			get { return m_buttons; }
		}

		public int Clicks
		{
			get { return m_clicks; }
		}

		public int Delta
		{
			get { return m_delta; }
		}

		public Point Location
		{
			// Builds a new System.Drawing.Point from the stored coordinates on each read.
			get { return new Point(m_x, m_y); }
		}

		public int X
		{
			get { return m_x; }
		}

		public int Y
		{
			get { return m_y; }
		}
	}
}
