using System;
using Allabex.Core.MonoControls.Layout;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// How a row or column of a table layout is sized: absolute, in percent, or to its content.
	/// </summary>
	public abstract class MonoTableLayoutStyle
	{
		private MonoSizeType sizeType = MonoSizeType.AutoSize;
		private float size;

		public MonoSizeType SizeType
		{
			get { return this.sizeType; }
			set { this.sizeType = value; }
		}

		internal float Size
		{
			get { return this.size; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value");

				this.size = value;
			}
		}

		internal IMonoArrangedElement Owner { get; set; }
	}
}
