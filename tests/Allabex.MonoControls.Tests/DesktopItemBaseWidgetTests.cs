using Allabex.Core.MonoControls;
using Xunit;
using MonoApplication = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoControls.Tests
{
	public class DesktopItemBaseWidgetTests
	{
		static DesktopItemBaseWidgetTests()
		{
			MonoApplication.Init();
		}

		// A desktop tile's caption keeps its second line when that line's words stand in the first
		// (it was dropped), and a word repeating the first one is spaced (it was glued to the word before).
		[Fact]
		public void WrappingText_KeepsTheLastLineAndSpacesARepeatedWord()
		{
			var tile = new DesktopItemBaseWidget();
			try
			{
				Assert.Equal("ab cd efghijkl\nab cd", tile.WrappingText("ab cd efghijkl ab cd"));
				Assert.Equal("ab cd ab", tile.WrappingText("ab cd ab"));
			}
			finally
			{
				tile.Destroy();
			}
		}
	}
}
