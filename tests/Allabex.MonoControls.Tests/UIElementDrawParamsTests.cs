using System.Drawing;
using Allabex.Core.MonoControls;
using Xunit;

namespace Allabex.MonoControls.Tests
{
	public class UIElementDrawParamsTests
	{
		// The invalid rect is the part of the element that needs drawing.
		[Fact]
		public void InvalidRect_IsTheElementsPartOfTheGivenRect()
		{
			var element = new MonoUIElement(null) { Rect = new Rectangle(0, 0, 10, 10) };
			var appearance = new MonoAppearanceData();

			var drawParams = new UIElementDrawParams(element, new object(), new Rectangle(5, 5, 10, 10), ref appearance, false, false, false);

			Assert.Equal(new Rectangle(5, 5, 5, 5), drawParams.InvalidRect);
		}
	}
}
