/*
 * Holds one scroll bar's range, steps, position and flags for a ScrollableControl, leaving
 * orientation, page size and display positions to subclasses. The Minimum and Maximum setters pull
 * the other bound and the position along to keep minimum ≤ value ≤ maximum, while the step getters
 * clamp their stored values when read.
 */
using System;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// The settings of one scroll bar of a scrollable control (range, steps, position,
	/// visibility).
	/// </summary>
	public abstract class ScrollProperties
	{
		private readonly ScrollableControl parentControl;
		private int minimum;
		private int maximum = 100;
		private int smallChange = 1;
		private int largeChange = 10;
		private bool enabled = true;
		private bool visible;

		/// <summary>
		/// The scroll position.
		/// </summary>
		internal int value;

		protected ScrollProperties(ScrollableControl container)
		{
			this.parentControl = container;
		}

		protected ScrollableControl ParentControl
		{
			get { return this.parentControl; }
		}

		internal abstract int PageSize { get; }

		internal abstract int Orientation { get; }

		internal abstract int HorizontalDisplayPosition { get; }

		internal abstract int VerticalDisplayPosition { get; }

		public bool Enabled
		{
			get { return this.enabled; }
			set { this.enabled = value; }
		}

		public bool Visible
		{
			get { return this.visible; }
			set { this.visible = value; }
		}

		public int Minimum
		{
			get { return this.minimum; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value");

				this.minimum = value;
				if (this.maximum < value)
					this.maximum = value;
				// Example: with 0..100 and value 5, Minimum = 20 leaves Maximum at 100 and moves
				// the value to 20.
				if (this.value < value)
					this.value = value;
			}
		}

		public int Maximum
		{
			get { return this.maximum; }
			set
			{
				// Unlike Minimum, a negative Maximum is accepted; Minimum and the value are
				// lowered to meet it.
				this.maximum = value;
				if (this.minimum > value)
					this.minimum = value;
				if (this.value > value)
					this.value = value;
			}
		}

		public int SmallChange
		{
			get { return Math.Min(this.smallChange, this.LargeChange); }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value");

				this.smallChange = value;
			}
		}

		/// <summary>
		/// The step of a page; never more than the range.
		/// </summary>
		public int LargeChange
		{
			// The range counts both ends: 0..4 gives 5, so a stored 10 reads back as 5, and
			// SmallChange is then capped at 5 as well.
			get { return Math.Min(this.largeChange, this.maximum - this.minimum + 1); }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value");

				this.largeChange = value;
			}
		}

		public int Value
		{
			get { return this.value; }
			set
			{
				if (value < this.minimum || value > this.maximum)
					throw new ArgumentOutOfRangeException("value");

				this.value = value;
			}
		}
	}
}
