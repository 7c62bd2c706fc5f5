/*
 * Checks that a three-state check editor reads back Indeterminate after it is set; GTK is
 * initialised once in the static constructor.
 */
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Xunit;
using MonoApplication = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoControls.Tests
{
	public class CheckEditorTests
	{
		static CheckEditorTests()
		{
			MonoApplication.Init();
		}

		[Fact]
		public void CheckEditor_KeepsTheIndeterminateState()
		{
			var editor = new MonoCheckEditor { ThreeState = true };

			editor.CheckState = CheckState.Indeterminate;

			Assert.Equal(CheckState.Indeterminate, editor.CheckState);
		}
	}
}
