/*
 * Tests the toolbar text box, the combo box tool, the popup menu tool, toolbar visibility and the
 * internal popup menu window, each on fresh objects with no form shown. Each test checks one state
 * change, such as a single Changed event, an emptied or shown combo text, or a menu row count.
 */
using System;
using System.Reflection;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.ToolBar;
using Xunit;
using MonoApplication = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoControls.Tests
{
	public class TextBoxAndToolbarToolsTests
	{
		static TextBoxAndToolbarToolsTests()
		{
			MonoApplication.Init();
		}

		/// <summary>
		/// Looks the property up on the runtime type first and falls back to ToolBase. GetProperty
		/// with these flags does not return private members declared on a base class.
		/// </summary>
		private static object Internal(object target, string name)
		{
			var flags = BindingFlags.NonPublic | BindingFlags.Instance;
			var type = target.GetType();
			var property = type.GetProperty(name, flags) ?? typeof(ToolBase).GetProperty(name, flags);
			return property.GetValue(target);
		}

		[Fact]
		public void TextBox_SettingText_RaisesChangedOnce()
		{
			var box = new TextBox { Text = "old" };
			int changes = 0;
			box.Changed += (sender, e) => changes++;

			// The handler was attached after "old" was set, so only this assignment counts, and it
			// must raise Changed exactly once.
			box.Text = "new";

			Assert.Equal(1, changes);
		}

		[Fact]
		public void ComboBoxTool_NullValue_ClearsTheText()
		{
			var box = new ComboBoxTool("box") { DropDownStyle = MonoDropDownStyle.DropDown };
			var widget = (ComboBoxToolWidget)Internal(box, "Widget");
			box.Value = "one";

			// With the DropDown style the text is editable, and a null value must empty it instead
			// of keeping "one".
			box.Value = null;

			Assert.Equal("", widget.Text);
		}

		[Fact]
		public void ComboBoxTool_SelectedIndex_SelectsAndShowsTheItem()
		{
			var box = new ComboBoxTool("box") { ValueList = new MonoValueList() };
			box.ValueList.ValueListItems.Add(1, "one");
			box.ValueList.ValueListItems.Add(2, "two");
			var widget = (ComboBoxToolWidget)Internal(box, "Widget");

			box.SelectedIndex = 0;
			Assert.Equal("one", widget.Text);

			box.SelectedIndex = 1;
			Assert.Equal(1, box.SelectedIndex);
			Assert.Equal("two", widget.Text);
		}

		[Fact]
		public void PopupMenuTool_RemovedTool_LeavesTheMenu()
		{
			var popup = new PopupMenuTool("popup");
			var save = new ButtonTool("save");
			popup.Tools.Add(save);
			var menu = (Gtk.Menu)Internal(popup, "PopupMenu");

			popup.Tools.Remove(save);

			Assert.Empty(menu.Children);
		}

		[Fact]
		public void Toolbar_HidingTheLastShownOne_HidesItsDockArea()
		{
			var manager = new ToolbarsManager();
			var top = new ToolbarsDockArea { DockedPosition = DockedPosition.Top, ToolbarsManager = manager };
			var first = new Toolbar("first");
			var second = new Toolbar("second");
			manager.Toolbars.Add(first);
			manager.Toolbars.Add(second);
			// The second toolbar is hidden first, so that hiding the first leaves no shown toolbar
			// in the dock area.
			second.Visible = false;

			first.Visible = false;

			Assert.False(top.Visible);
		}

		[Fact]
		public void PopupMenu_ToolRemovedAndAddedAgain_IsListedOnce()
		{
			// The type is loaded by name from the ToolBase assembly, and its methods are invoked
			// by reflection; the constructor gets null and 30.
			var type = typeof(ToolBase).Assembly.GetType("Allabex.Core.MonoControls.ToolBar.PopupMenu");
			var menu = (Gtk.Window)Activator.CreateInstance(type, new object[] { null, 30 });
			var save = new ButtonTool("save");
			type.GetMethod("AddMenuItem").Invoke(menu, new object[] { save });
			type.GetMethod("RemoveMenuItem").Invoke(menu, new object[] { save });

			type.GetMethod("AddMenuItem").Invoke(menu, new object[] { save });

			Assert.Equal(2, ((Gtk.Box)menu.Child).Children.Length); // the header row and the item
			menu.Destroy();
		}
	}
}
