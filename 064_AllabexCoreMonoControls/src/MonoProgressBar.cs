/*
 * Shows an integer range as a Gtk.ProgressBar and recomputes the fill fraction whenever Minimum,
 * Maximum or Value changes, so the three may be set in any order.
 */
using System;
using System.Drawing;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// A progress bar over a Gtk.ProgressBar: the bar is filled by (Value - Minimum) / (Maximum - Minimum).
	/// </summary>
	public class MonoProgressBar : MonoControl
	{
		private readonly Gtk.ProgressBar m_bar;
		private int m_minimum;
		private int m_maximum = 100;
		private int m_value;

		public MonoProgressBar()
		{
			m_bar = new Gtk.ProgressBar { Visible = true };
			Add(m_bar);
		}

		protected override Size DefaultSize
		{
			get { return new Size(100, 23); }
		}

		public int Minimum
		{
			get { return m_minimum; }
			set
			{
				m_minimum = value;
				UpdateFraction();
			}
		}

		public int Maximum
		{
			get { return m_maximum; }
			set
			{
				m_maximum = value;
				UpdateFraction();
			}
		}

		public int Value
		{
			get { return m_value; }
			set
			{
				m_value = value;
				UpdateFraction();
			}
		}

		private void UpdateFraction()
		{
			int range = m_maximum - m_minimum;
			// A range of 0 or less shows an empty bar, and otherwise the fraction is clamped to
			// 0..1. Example: 0..200 with value 50 gives 0.25, and value 250 gives 1.
			m_bar.Fraction = range <= 0 ? 0d : Math.Max(0d, Math.Min(1d, (double)(m_value - m_minimum) / range));
		}
	}
}
