/*
 * Adds a tab, inserts another at 0, and checks the count and the order. It then checks that
 * replacing tab 1 through the indexer puts the new page there, where its key finds it.
 */
using Allabex.Core.MonoControls;
using Xunit;
using MonoApplication = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoControls.Tests
{
	public class SystemTabControlTests
	{
		static SystemTabControlTests()
		{
			MonoApplication.Init();
		}

		[Fact]
		public void SystemTabControl_InsertedAndReplacedPagesAreItsTabs()
		{
			var tabs = new MonoSystemTabControl();
			tabs.Tabs.Add("a", "A");
			tabs.Tabs.Insert(0, "b", "B");

			Assert.Equal(2, tabs.TabCount);
			Assert.Equal("b", tabs.Tabs[0].Name);
			Assert.Equal("a", tabs.Tabs[1].Name);

			var c = new MonoTabPage { Name = "c", Text = "C" };
			tabs.Tabs[1] = c;
			Assert.Same(c, tabs.Tabs[1]);
			Assert.Equal(1, tabs.Tabs.IndexOfKey("c"));
		}
	}
}
