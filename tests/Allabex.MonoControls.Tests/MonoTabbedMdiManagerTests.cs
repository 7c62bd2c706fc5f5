using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Mdi;
using Xunit;
using MonoApplication = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoControls.Tests
{
	public class MonoTabbedMdiManagerTests
	{
		static MonoTabbedMdiManagerTests()
		{
			MonoApplication.Init();
		}

		// A form without a tab (a hidden child) has no tab text or tooltip, like it has no tab image.
		[Fact]
		public void FormWithoutATab_HasNoTextOrToolTip()
		{
			IMonoTabbedMdiManager manager = new MonoTabbedMdiManager();
			var form = new MonoForm();

			Assert.Null(manager.GetFormText(form));
			Assert.Null(manager.GetFormToolTipText(form));
		}
	}
}
