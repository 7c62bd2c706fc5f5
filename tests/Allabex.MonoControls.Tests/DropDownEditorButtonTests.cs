/*
 * Checks that a drop-down editor button hosting a plain control opens again after it has been
 * closed, so one close leaves it ready for the next drop-down.
 */
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Xunit;
using MonoApplication = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoControls.Tests
{
	public class DropDownEditorButtonTests
	{
		static DropDownEditorButtonTests()
		{
			MonoApplication.Init();
		}

		[Fact]
		public void DropDownButton_DropsDownAgainAfterCloseUp()
		{
			var button = new MonoDropDownEditorButton { Control = new MonoControl() };

			button.DropDown();
			button.CloseUp();
			button.DropDown();

			Assert.True(button.IsDroppedDown);
			// Closes the popup so that none stays open for later tests.
			button.CloseUp();
		}
	}
}
