/*
 * Merges a red-backed appearance into empty data with BackColor requested, and expects red in the
 * result.
 */
using System.Drawing;
using Allabex.Core.MonoControls;
using Xunit;

namespace Allabex.MonoControls.Tests
{
	public class MonoAppearanceMergeTests
	{
		[Fact]
		public void Appearance_MergesItsOwnColorIntoTheResolvedData()
		{
			var appearance = new MonoAppearance { BackColor = Color.Red };
			var data = new MonoAppearanceData();
			var requested = MonoAppearancePropFlags.BackColor;

			appearance.MergeData(ref data, ref requested);

			// ARGB values are compared because Color equality also compares the colour's name.
			Assert.Equal(Color.Red.ToArgb(), data.BackColor.ToArgb());
		}
	}
}
