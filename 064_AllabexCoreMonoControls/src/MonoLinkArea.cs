using System;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// The part of a link label's text (Start, Length) that is the link; a zero length leaves the
	/// text plain.
	/// </summary>
	[Serializable]
	public struct MonoLinkArea
	{
		public MonoLinkArea(int start, int length)
		{
			Start = start;
			Length = length;
		}

		public int Start { get; set; }

		public int Length { get; set; }
	}
}
