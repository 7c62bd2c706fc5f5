/*
 * Holds four integer side widths and derives from them the All value and the Horizontal and
 * Vertical sums used for sizing. Equality, the hash and the + and - operators all work side by
 * side.
 */
using System;
using System.Drawing;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Space inside or around a control, per side.
	/// </summary>
	[Serializable]
	public struct MonoPadding
	{
		public static readonly MonoPadding Empty = new MonoPadding(0);

		private int left;
		private int top;
		private int right;
		private int bottom;

		public MonoPadding(int all)
		{
			this.left = this.top = this.right = this.bottom = all;
		}

		public MonoPadding(int left, int top, int right, int bottom)
		{
			this.left = left;
			this.top = top;
			this.right = right;
			this.bottom = bottom;
		}

		/// <summary>
		/// The padding of every side, or -1 when the sides differ.
		/// </summary>
		public int All
		{
			// Example: (2, 2, 2, 2) gives 2, while (1, 2, 1, 2) gives -1.
			get { return this.left == this.top && this.left == this.right && this.left == this.bottom ? this.left : -1; }
			set { this.left = this.top = this.right = this.bottom = value; }
		}

		public int Left
		{
			get { return this.left; }
			set { this.left = value; }
		}

		public int Top
		{
			get { return this.top; }
			set { this.top = value; }
		}

		public int Right
		{
			get { return this.right; }
			set { this.right = value; }
		}

		public int Bottom
		{
			get { return this.bottom; }
			set { this.bottom = value; }
		}

		/// <summary>
		/// Left plus right.
		/// </summary>
		public int Horizontal
		{
			get { return this.left + this.right; }
		}

		/// <summary>
		/// Top plus bottom.
		/// </summary>
		public int Vertical
		{
			get { return this.top + this.bottom; }
		}

		public Size Size
		{
			get { return new Size(this.Horizontal, this.Vertical); }
		}

		public static bool operator ==(MonoPadding a, MonoPadding b)
		{
			return a.left == b.left && a.top == b.top && a.right == b.right && a.bottom == b.bottom;
		}

		public static bool operator !=(MonoPadding a, MonoPadding b)
		{
			return !(a == b);
		}

		public static MonoPadding operator +(MonoPadding a, MonoPadding b)
		{
			return new MonoPadding(a.left + b.left, a.top + b.top, a.right + b.right, a.bottom + b.bottom);
		}

		public static MonoPadding operator -(MonoPadding a, MonoPadding b)
		{
			// Each side is subtracted on its own, so the results can be negative.
			return new MonoPadding(a.left - b.left, a.top - b.top, a.right - b.right, a.bottom - b.bottom);
		}

		public override bool Equals(object obj)
		{
			// Only a boxed MonoPadding can be equal, and any other object, including null, gives
			// false.
			return obj is MonoPadding && this == (MonoPadding)obj;
		}

		public override int GetHashCode()
		{
			// Each side is shifted into its own byte before the xor, and sides above 255 spill
			// into the next byte, which only makes collisions likelier.
			return this.left ^ (this.top << 8) ^ (this.right << 16) ^ (this.bottom << 24);
		}

		public override string ToString()
		{
			// Doubled braces are literal braces in the format string, giving for example
			// {Left=1,Top=2,Right=3,Bottom=4}.
			return string.Format("{{Left={0},Top={1},Right={2},Bottom={3}}}", this.left, this.top, this.right, this.bottom);
		}
	}
}
