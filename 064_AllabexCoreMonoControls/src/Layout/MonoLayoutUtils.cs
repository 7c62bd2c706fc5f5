/*
 * Padding helper for the layout code. It returns the padding unchanged when its All is at least 0;
 * otherwise it rebuilds it with each negative side set to 0.
 */
namespace Allabex.Core.MonoControls.Layout
{
	internal static class MonoLayoutUtils
	{
		/// <summary>
		/// Negative sides become 0.
		/// </summary>
		public static MonoPadding ClampNegativePaddingToZero(MonoPadding padding)
		{
			if (padding.All >= 0)
				return padding;

			return new MonoPadding(
				padding.Left < 0 ? 0 : padding.Left,
				padding.Top < 0 ? 0 : padding.Top,
				padding.Right < 0 ? 0 : padding.Right,
				padding.Bottom < 0 ? 0 : padding.Bottom);
		}
	}
}
