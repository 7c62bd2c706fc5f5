	/// <summary>
	/// Holds an operation, an integer option bit field and three coordinates. IsLocked, IsVisible
	/// and IsSelected test bits 32, 64 and 128 of Options.
	/// </summary>
	internal sealed class ShapeOptions
	{
		public ShapeOptions()
		{
		}

		internal bool IsLocked()
		{
			return (this.Options & 32) != 0;
		}

		internal bool IsVisible()
		{
			return (this.Options & 64) != 0;
		}

		internal bool IsSelected()
		{
			return (this.Options & 128) != 0;
		}

		internal FormulaOperation Operation;

		internal int Options;

		internal int Left;

		internal int Top;

		internal int Right;
	}
