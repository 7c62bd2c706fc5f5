/*
 * Round-trips an 8.5-point font to the Pango form and back, and expects exactly 8.5 in return.
 */
using System.Drawing;
using Allabex.Core.MonoControls;
using Xunit;

namespace Allabex.MonoControls.Tests
{
	public class FontUtilsTests
	{
		[Fact]
		public void PangoFont_KeepsAFractionalSize()
		{
			using (var font = new Font(FontFamily.GenericSansSerif, 8.5f))
			using (var back = FontUtils.MonoFontToWinFont(font.WinFontToMonoFont()))
				Assert.Equal(8.5f, back.Size);
		}
	}
}
