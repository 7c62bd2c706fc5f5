using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Mdi;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.MonoViews.UIBuilders;
using Allabex.Core.Tree;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // The main window worked with the mouse as a user does.
    [Collection("start")]
    public class MainWindowMouseTests
    {
        // Not started: closing its main window asks no open windows.
        private class UnstartedApplication : Allabex.Budget.Mono2.Addin.TestViewApplication
        {
            protected override void OnMainFormClosing(object sender, Allabex.Core.Views.UI.MainForm.ClosingEventArgs e) { }
        }

        private static void Pump()
        {
            Gdk.Window.ProcessAllUpdates();
            for (var i = 0; i < 200 && Gtk.Application.EventsPending(); i++)
                Gtk.Application.RunIteration(false);
        }

        // A left button press and release as GDK delivers them to the widget's window.
        private static void Click(Gtk.Widget widget)
        {
            foreach (var type in new[] { Gdk.EventType.ButtonPress, Gdk.EventType.ButtonRelease })
            {
                if (widget.GdkWindow == null)
                    return; // the press closed the widget's window
                var ev = Gdk.EventHelper.New(type);
                Marshal.WriteIntPtr(ev.Handle, 8, widget.GdkWindow.Handle); // GdkEventButton.window (the event is not freed)
                Marshal.WriteInt32(ev.Handle, 52, 1); // GdkEventButton.button
                widget.ProcessEvent(ev);
                Pump();
            }
        }

        private static IEnumerable<Gtk.Widget> All(Gtk.Widget widget)
        {
            return new[] { widget }.Concat((widget as Gtk.Container)?.Children.SelectMany(All) ?? new Gtk.Widget[0]);
        }

        // A click on a main menu pad's caption opens its menu and a click on an item runs it (the pad's drop-down
        // opened only on a 7-pixel strip at its right edge: 064 took a popup tool with no arrow style set for a
        // split button). A document window's tab shows its close button, and a click on it closes the window
        // (the button stayed hidden: no tab could be closed).
        [Fact]
        public void MainMenuOpensOnItsPadAndATabClosesOnItsButton()
        {
            Application.Init();
            var form = new MainForm();
            SmartApplication.Create<UnstartedApplication>().InitMainForm(form);
            var tree = NodeTree<INavigationItem>.Provider.NewTree();
            var pad = tree.AddChild(new NavigatorNode { Code = "MENU_PAD_FILE", Name = "Файл", NodeStyle = UINodeStyle.PopupMenu });
            pad.AddChild(new NavigatorNode { Code = "MENU_ITEM_X", Name = "Пункт", NodeStyle = UINodeStyle.SimpleButton, PluginName = "X@Allabex.Core.Plugins.dll" });
            var utm = form.ToolbarsManager;
            utm.BuildMenu(tree);
            var clicked = new List<string>();
            utm.ToolClick += (s, e) => clicked.Add(e.Tool.Key);
            var errors = new List<string>();
            // an error inside a GTK handler shows a modal dialog: noted and closed, so the test cannot hang
            var watch = GLib.Timeout.Add(200, () =>
            {
                foreach (var dialog in Gtk.Window.ListToplevels().OfType<Gtk.MessageDialog>().Where(w => w.Visible))
                {
                    errors.Add(dialog.Text);
                    dialog.Respond(Gtk.ResponseType.Ok);
                }
                return true;
            });
            form.Show();
            Pump();
            try
            {
                var padTool = utm.Toolbars["MAINMENU"].Tools.Cast<ToolBase>().Single();
                var padWidget = (Gtk.Widget)typeof(ToolBase).GetProperty("Widget", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(padTool);
                int x, y;
                padWidget.GdkWindow.GetOrigin(out x, out y);
                Gdk.Display.Default.WarpPointer(Gdk.Screen.Default, x + 5, y + 5); // on the pad's caption
                Pump();
                Click(padWidget);
                var menu = Gtk.Window.ListToplevels().FirstOrDefault(w => w.GetType().Name == "PopupMenu" && w.Visible);
                Assert.NotNull(menu);
                Click(All(menu).First(w => w.GetType().Name == "PopupMenuItem"));

                var child = new MonoForm { Text = "Документ", MdiParent = form };
                var closed = 0;
                child.FormClosed += (s, e) => closed++;
                child.Show();
                Pump();
                var header = ((MonoMdiClient)child.Parent).Controls.TabFromForm(child).Header;
                var close = (Gtk.Widget)typeof(TabPageHeader).GetField("m_closeButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(header);
                var shown = close.IsMapped;
                Click(close);

                Assert.Equal(new[] { "MENU_ITEM_X" }, clicked);
                Assert.True(shown);
                Assert.Equal(1, closed);
                Assert.Empty(form.MdiChildren);
                Assert.Empty(errors);
            }
            finally
            {
                GLib.Source.Remove(watch);
                form.Close();
            }
        }
    }
}
