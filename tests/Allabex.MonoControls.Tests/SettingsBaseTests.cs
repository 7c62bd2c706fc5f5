/*
 * Builds a manager with one toolbar and one button. It creates ToolbarSettings for that button and
 * checks that the settings reach the manager from the tool.
 */
using System;
using System.Reflection;
using Allabex.Core.MonoControls.ToolBar;
using Xunit;
using MonoApplication = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoControls.Tests
{
	public class SettingsBaseTests
	{
		static SettingsBaseTests()
		{
			MonoApplication.Init();
		}

		[Fact]
		public void Settings_OwnedByAToolOfAManager_ReachTheManager()
		{
			var manager = new ToolbarsManager();
			var toolbar = new Toolbar("main");
			toolbar.Tools.AddRange(new ToolBase[] { new ButtonTool("save") });
			manager.Toolbars.Add(toolbar);

			// Activator is given NonPublic flags because the constructor is not public.
			var settings = (SettingsBase)Activator.CreateInstance(typeof(ToolbarSettings), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { toolbar.Tools[0] }, null);

			Assert.Same(manager, settings.ToolbarsManager);
		}
	}
}
