/*
 * Builds the Mono controls on GTK and checks their behaviour: forms with labels, buttons, combos
 * and text editors, toolbars, dock frames, MDI tabs and a status bar. Tests show their forms and
 * pump pending GTK events before asserting, and close the forms afterwards. Some tests read
 * private members by reflection (m_controleditor, Widget) to inspect the underlying GTK widget.
 * The assembly attribute makes every test in the assembly run one at a time on the GTK state set
 * up by the static constructors.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Dock;
using Allabex.Core.MonoControls.Dock.Widgets;
using Allabex.Core.MonoControls.Mdi;
using Allabex.Core.MonoControls.MonoGtkStatusBar;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.ToolBar;
using Xunit;
using MonoApplication = Allabex.Core.MonoControls.Application;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Allabex.MonoControls.Tests
{
	public class ControlsTests
	{
		static ControlsTests()
		{
			MonoApplication.Init();
		}

		/// <summary>
		/// Runs at most 50 non-blocking iterations and only while events are pending, so showing
		/// and closing take effect without waiting for new events or looping forever.
		/// </summary>
		private static void Pump()
		{
			for (int i = 0; i < 50 && Gtk.Application.EventsPending(); i++)
				Gtk.Application.RunIteration(false);
		}

		[Fact]
		public void Form_ShowsLabelButtonComboTextBoxAndToolbar()
		{
			var form = new MonoForm { Text = "Test", Size = new Size(400, 300) };
			var label = new MonoLabel { Text = "Name:", Location = new Point(5, 40) };
			var button = new MonoButton { Text = "OK", Location = new Point(5, 70), Size = new Size(80, 25) };
			var combo = new MonoComboEditor { Location = new Point(5, 100), Size = new Size(100, 25) };
			var list = new MonoValueList();
			list.ValueListItems.Add(1, "one");
			list.ValueListItems.Add(2, "two");
			combo.MonoValueList = list;
			var text = new MonoTextEditor { Location = new Point(5, 130), Size = new Size(120, 25) };

			var manager = new ToolbarsManager();
			var top = new ToolbarsDockArea { DockedPosition = DockedPosition.Top, ToolbarsManager = manager };
			var toolbar = new Toolbar("main");
			toolbar.Tools.AddRange(new ToolBase[] { new ButtonTool("save") });
			manager.Toolbars.Add(toolbar);

			int clicks = 0;
			button.Click += (sender, e) => clicks++;

			form.Controls.Add(label);
			form.Controls.Add(button);
			form.Controls.Add(combo);
			form.Controls.Add(text);
			form.Controls.Add(top);
			form.Show();
			Pump();

			button.PerformClick();
			// Index 1 is the second item added, so combo.Text reads "two".
			combo.SelectedIndex = 1;
			text.Text = "abc";
			Pump();

			Assert.Equal("Name:", label.Text);
			Assert.Equal(1, clicks);
			Assert.Equal("two", combo.Text);
			Assert.Equal("abc", text.Text);
			Assert.Equal(1, manager.Toolbars.Count);
			Assert.True(form.Visible && label.Visible && top.Visible);

			form.Close();
			Pump();
		}

		/// <summary>
		/// Raises PropertyChanged on every set, which is what lets flag.Checked = true reach the
		/// bound check box.
		/// </summary>
		private class Flag : INotifyPropertyChanged
		{
			private bool value;

			public event PropertyChangedEventHandler PropertyChanged;

			public bool Checked
			{
				get { return this.value; }
				set
				{
					this.value = value;
					if (this.PropertyChanged != null)
						this.PropertyChanged(this, new PropertyChangedEventArgs("Checked"));
				}
			}
		}

		[Fact]
		public void BoundCheckBox_ShowsAndWritesBackItsDataSource()
		{
			var form = new MonoForm();
			var check = new MonoCheckEditor { Text = "Flag" };
			var flag = new Flag { Checked = true };
			MonoBinding binding = check.DataBindings.Add("Checked", flag, "Checked");
			// With OnPropertyChanged the control writes to flag at once, so check.Checked = false
			// is seen in flag without a Pump.
			binding.DataSourceUpdateMode = MonoDataSourceUpdateMode.OnPropertyChanged;
			form.Controls.Add(check);
			form.Show();
			Pump();

			Assert.True(check.Checked);

			check.Checked = false;
			Assert.False(flag.Checked);

			flag.Checked = true;
			Assert.True(check.Checked);

			form.Close();
			Pump();
		}

		private class GroupBox : MonoGroupBox
		{
			/// <summary>
			/// Calls the protected OnPaint directly, so the test can paint into a bitmap's
			/// Graphics.
			/// </summary>
			public void Draw(Graphics g) => this.OnPaint(new PaintEventArgs(g, this.ClientRectangle));
		}

		[Fact]
		public void GroupBox_PaintsOverAHiddenChild()
		{
			var form = new MonoForm { Size = new Size(300, 200) };
			var box = new GroupBox { Text = "Report", Size = new Size(280, 180) };
			var hidden = new MonoTextEditor { Location = new Point(10, 30), Size = new Size(120, 25) };
			box.Controls.Add(hidden);
			form.Controls.Add(box);
			// The child is hidden after being added and before the form is shown, so the box
			// paints with an unrealised, invisible child.
			hidden.Visible = false;
			form.Show();

			// Painted here rather than by the main loop, whose error dialog would wait for a click.
			try
			{
				using (var image = new Bitmap(300, 200))
				using (Graphics g = Graphics.FromImage(image))
					box.Draw(g);
			}
			finally
			{
				form.Close();
				Pump();
			}
		}

		[Fact]
		public void TextEditor_WithAPasswordChar_HidesItsText()
		{
			var text = new MonoTextEditor { PasswordChar = '*', Text = "secret" };
			// For a single-line editor the private m_controleditor holds a Gtk.Entry; Visibility
			// false means GTK masks the text, while Text still returns the real value.
			var entry = (Gtk.Entry)typeof(MonoTextEditor).GetField("m_controleditor", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(text);

			Assert.False(entry.Visibility);
			Assert.Equal("secret", text.Text);
		}

		// Text and read-only set before Multiline stay with the multi-line editor, and Clear empties it.
		[Fact]
		public void TextEditor_MadeMultiline_KeepsTextAndReadOnlyAndClears()
		{
			var text = new MonoTextEditor { Text = "note", ReadOnly = true, Multiline = true };
			// After Multiline is set, the same field holds a Gtk.TextView, which must have kept
			// "note" and be non-editable.
			var view = (Gtk.TextView)typeof(MonoTextEditor).GetField("m_controleditor", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(text);

			Assert.Equal("note", text.Text);
			Assert.False(view.Editable);

			text.Clear();
			Assert.Equal("", text.Text);
		}

		[Fact]
		public void Toolbars_RejectADuplicateKey()
		{
			var manager = new ToolbarsManager();
			manager.Toolbars.Add(new Toolbar("main"));

			// Toolbar keys compare without case, so "MAIN" clashes with "main"; the rejected add
			// leaves the count at 1.
			Assert.Throws<ArgumentException>(() => manager.Toolbars.Add(new Toolbar("MAIN")));
			Assert.Equal(1, manager.Toolbars.Count);
		}

		[Fact]
		public void ComboValue_IsTheSelectedDataValue()
		{
			var combo = new MonoComboEditor { MonoValueList = new MonoValueList() };
			combo.Items.Add(1, "one");
			combo.Items.Add(2, "two");
			// Value takes a data value, not an index: 2 selects the item "two" and reads back as
			// 2.
			combo.Value = 2;

			Assert.Equal(2, combo.Value);
		}

		[Fact]
		public void ComboBoxTool_CancelledDropdownShowsNoList()
		{
			var manager = new ToolbarsManager();
			var toolbar = new Toolbar("main");
			var box = new ComboBoxTool("box");
			toolbar.Tools.AddRange(new ToolBase[] { box });
			manager.Toolbars.Add(toolbar);
			int lists = 0;
			// Cancelling the tool's own dropdown must also keep the manager from raising
			// BeforeToolbarListDropdown; OnPopupClick stands in for a click on the arrow.
			box.BeforeToolDropdown += (sender, e) => e.Cancel = true;
			manager.BeforeToolbarListDropdown += (sender, e) => lists++;
			var widget = (ComboBoxToolWidget)typeof(ToolBase).GetProperty("Widget", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(box);

			widget.OnPopupClick();

			Assert.Equal(0, lists);
		}

		[Fact]
		public void DockFrame_PutsAnItemOnTheSideItsLocationNames()
		{
			var frame = new DockFrame();
			frame.CreateLayout("Default");
			frame.CurrentLayout = "Default";
			DockItem center = frame.AddItem("MDI");
			center.Content = new Gtk.Label("center");
			center.Expand = true;
			center.Visible = true;
			DockItem left = frame.AddItem("Nav");
			left.Content = new Gtk.Label("nav");
			// "MDI/Left" puts Nav left of the MDI item: the frame's first child becomes an HPaned
			// with Nav's content in Child1 and MDI's in Child2; a second "MDI" id throws.
			left.DefaultLocation = "MDI/Left";
			left.Visible = true;

			var paned = Assert.IsType<Gtk.HPaned>(frame.Children[0]);
			Assert.Same(left.Content, ((Gtk.Bin)paned.Child1).Child);
			Assert.Same(center.Content, ((Gtk.Bin)paned.Child2).Child);
			Assert.Throws<InvalidOperationException>(() => frame.AddItem("MDI"));
		}

		[Fact]
		public void MainWindow_ShowsMdiChildrenAsTabsBesideDockedPanesAndAStatusBar()
		{
			var main = new MonoForm { Size = new Size(640, 480), IsMdiContainer = true };
			var status = new MonoStatusBar { Dock = MonoDockStyle.Bottom };
			MonoStatusPanel panel = status.Panels.Add("state", MonoPanelStyle.Text);
			panel.Text = "Ready";
			main.Controls.Add(status);
			var docks = new MonoDockManager { HostControl = main };
			var nav = new MonoDockableControlPane("Nav", "Navigator", new MonoLabel { Text = "tree" });
			var area = new MonoDockAreaPane(DockedLocation.DockedLeft, "Nav");
			area.Panes.Add(nav);
			docks.DockAreas.Add(area);
			main.Show();

			var child = new MonoForm { Text = "Document", MdiParent = main };
			child.Show();
			Pump();

			// An MDI child is placed in the MonoMdiClient, which gives it a tab; closing the child
			// removes both the tab and the MdiChildren entry.
			MonoMdiClient client = (MonoMdiClient)child.Parent;
			Assert.Same(child, Assert.Single(main.MdiChildren));
			Assert.NotNull(client.Controls.TabFromForm(child));
			Assert.Same(main, docks.DockFrameControl.Parent);
			Assert.Equal("Ready", panel.DisplayText);

			child.Close();
			Pump();
			Assert.Null(client.Controls.TabFromForm(child));
			Assert.Empty(main.MdiChildren);

			main.Close();
			Pump();
		}

		// A check box that sizes itself to its text settles: shown on a form it stops resizing (and so
		// redrawing the form) once GTK has measured it.
		[Fact]
		public void AutoSizeCheckBox_SettlesAfterShow()
		{
			var form = new MonoForm { Text = "Check", Size = new Size(300, 200) };
			var check = new MonoCheckEditor { Text = "Флаг", AutoSize = true, Location = new Point(5, 40) };
			form.Controls.Add(check);
			form.Show();
			// The first 20 iterations let GTK measure the text; the handler is attached only
			// afterwards, so only resizes in the second 20 iterations count.
			for (int i = 0; i < 20; i++)
				Gtk.Application.RunIteration(false);
			int resizes = 0;
			check.SizeChanged += (sender, e) => resizes++;
			for (int i = 0; i < 20; i++)
				Gtk.Application.RunIteration(false);
			// The form is closed before the assert, so it is also closed when the assert fails.
			form.Close();
			Pump();
			Assert.Equal(0, resizes);
		}
	}
}
