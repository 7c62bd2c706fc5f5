/*
 * A table layout row style whose Height reads and writes the inherited Size, so changing either
 * one changes both.
 */
using Allabex.Core.MonoControls.Layout;

namespace Allabex.Core.MonoControls
{
	public class MonoRowStyle : MonoTableLayoutStyle
	{
		public MonoRowStyle()
		{
		}

		public MonoRowStyle(MonoSizeType sizeType)
		{
			this.SizeType = sizeType;
		}

		public MonoRowStyle(MonoSizeType sizeType, float height)
		{
			this.SizeType = sizeType;
			this.Height = height;
		}

		public float Height
		{
			get { return this.Size; }
			set { this.Size = value; }
		}
	}
}
