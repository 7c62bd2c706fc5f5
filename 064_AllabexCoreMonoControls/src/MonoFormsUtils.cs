/*
 * Combines ContentAlignment flags into three row masks (top, middle, bottom), so a bitwise AND
 * with one tells an alignment's vertical position.
 */
using System.Drawing;

namespace Allabex.Core.MonoControls
{
	internal static class MonoFormsUtils
	{
		public const ContentAlignment AnyTopAlign = ContentAlignment.TopLeft | ContentAlignment.TopCenter | ContentAlignment.TopRight;
		public const ContentAlignment AnyMiddleAlign = ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight;
		public const ContentAlignment AnyBottomAlign = ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight;
	}
}
