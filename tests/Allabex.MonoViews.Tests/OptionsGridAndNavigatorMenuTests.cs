/*
 * Two tests on the desktop shell. In the first, the Options command opens the options window. A
 * GLib timer finds the window by its title, sends four edits through the property grid's private
 * value-edited handler and clicks OK, and the test checks the typed values in the configuration.
 * In the second, the navigator view is drawn over a one-node branch, the node is right-clicked,
 * and a synthetic button release is sent to the first context menu item. Find and Field reach
 * private controls by walking the widget tree and by reflection. The first test restores the
 * configuration file path and the settings in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Allabex.Core.DomainControllers.Presenters;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls.Menu;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.Tree;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Views.Events;
using ViewProvider = Allabex.Core.Views.Abstract.ViewProvider;
using Allabex.Core.Views.UI;
using Allabex.Core.Configuration;
using Allabex.Core.DomainControllers;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.PropertyGrid;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.MonoViews.Tasks;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.Tasks;
using Allabex.Core.Views;
using Allabex.DbClient;
using Xunit;
using Application = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoViews.Tests
{
    // 064's property grid as the options window ("Файл - Настройки") shows it, edited in its value cells, and a
    // navigator context menu item clicked.
    [Collection("start")]
    public class OptionsGridAndNavigatorMenuTests
    {
        /// <summary>
        /// Overrides OnMainFormClosing with an empty body, so closing the main form at the end of
        /// the test runs none of the base class's closing handling.
        /// </summary>
        private class WindowApplication : Allabex.Budget.Mono2.Addin.TestViewApplication
        {
            protected override void OnMainFormClosing(object sender, Allabex.Core.Views.UI.MainForm.ClosingEventArgs e) { }
        }

        private static T Find<T>(Gtk.Widget widget) where T : class
        {
            // Depth first: the widget's own "MonoControl" data first, then the first match among
            // its children.
            return widget.Data["MonoControl"] as T ?? (widget as Gtk.Container)?.Children.Select(Find<T>).FirstOrDefault(c => c != null);
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(owner);
        }

        // Text typed into a value cell of a text, bool, enum and number setting reaches the settings on OK.
        [Fact]
        public void OptionsGridCellsEditTextBoolEnumAndNumber()
        {
            Application.Init();
            var mainForm = new MainForm();
            // The main form has to be set up through the application before the options task can
            // run.
            SmartApplication.Create<WindowApplication>().InitMainForm(mainForm);
            // Registers the tasks in MainMenuTasks' assembly so that Commands.Options can be
            // executed.
            TaskProvider.RegisterTasks(typeof(MainMenuTasks).Assembly);
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var savedFile = SystemSettings.ConfigurationFile;
            // Points the configuration at a fresh temp file, so saving the options writes there.
            SystemSettings.ConfigurationFile = file;
            var config = CustomSettings<SystemSettings, PlatformConfigSection>.Config;
            // Pairs of property name and the text typed for it, read two at a time below.
            var edits = new[] { "Server", "srv1", "UseProxy", "True", "DataSourceType", "Postgre", "ConnectionTimeout", "42" };
            // A snapshot of the current settings, restored in finally.
            var saved = config.GetSettingsArray();
            Exception error = null;
            GLib.Timeout.Add(300, () =>
            {
                // Single throws unless exactly one visible window is titled "Параметры".
                var window = Gtk.Window.ListToplevels().Single(w => w.Visible && w.Title == "Параметры");
                try
                {
                    var form = Find<FormConfigurationEdit>(window);
                    var grid = Field<MonoPropertyGrid>(form, "propertyGrid");
                    var store = Field<Gtk.TreeStore>(grid, "m_store");
                    var edited = typeof(MonoPropertyGrid).GetMethod("OnValueEdited", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    for (var i = 0; i < edits.Length; i += 2)
                    {
                        string path = null;
                        // Walks the grid's store. Column 2 holds each row's PropertyDescriptor,
                        // and returning true stops the walk at the first matching name. If nothing
                        // matches, path stays null.
                        store.Foreach((model, p, iter) =>
                        {
                            var found = (model.GetValue(iter, 2) as System.ComponentModel.PropertyDescriptor)?.Name == edits[i];
                            if (found)
                                path = p.ToString();
                            return found;
                        });
                        // Calls the private handler with the row path and text, as GTK's cell
                        // "edited" signal would, with a null sender.
                        edited.Invoke(grid, new object[] { null, new Gtk.EditedArgs { Args = new object[] { path, edits[i + 1] } } });
                    }
                    Field<MonoButton>(form, "btnOK").PerformClick();
                }
                catch (Exception e)
                {
                    error = e;
                    window.Destroy();
                }
                return false;
            });
            try
            {
                // Runs the options window modally. The timer edits it and clicks OK before this
                // returns.
                TaskProvider.Execute(Commands.Options);
                Assert.Null(error);
                // The typed texts come back converted to each setting's type: "True" becomes a
                // bool, "Postgre" the enum value and "42" an int.
                Assert.Equal(new object[] { "srv1", true, DataSourceTypes.Postgre, 42 },
                    new object[] { config.Server, config.UseProxy, config.DataSourceType, config.ConnectionTimeout });
            }
            finally
            {
                SystemSettings.ConfigurationFile = savedFile;
                // The edited keys are removed before the snapshot is set back, so keys the
                // snapshot lacks do not stay behind.
                for (var i = 0; i < edits.Length; i += 2)
                    config.Settings.Remove(edits[i]);
                config.SetSettingsArray(saved);
                File.Delete(file);
                mainForm.Close();
            }
        }

        // A right click on a navigator node shows the menu its subscriber gives; a click on an item reaches the
        // view's ContextMenuClick with the node and the item.
        [Fact]
        public void NavigatorContextMenuItemClickReachesTheView()
        {
            Application.Init();
            var branch = NodeTree<INavigationItem>.Provider.NewTree();
            branch.AddChild(new NavigatorNode { Code = "PROBE16", Name = "Узел", NodeSType = "NODE_DOC" });
            var presenter = NavigatorPresenter.GetInstance();
            // Appends the one-node branch to the presenter's tree, which the view's outcome then
            // wraps.
            presenter.AppendBranch(null, branch);
            ViewProvider.RegisterViews(typeof(NavigatorView).Assembly);
            var form = Assert.IsType<NavigatorView>(ViewProvider.ResolveView<INavigatorView>());
            form.OutcomeInfo = new NavigatorModel { Outcome = new TreeOutcome<INavigationItem> { Tree = presenter.Tree } };
            var menu = new TreeStructure();
            menu.Items.Add(new Leaf("open", "Открыть"));
            // The view raises ContextMenuCall to get its menu. This subscriber supplies one "open"
            // item.
            form.ContextMenuCall += (s, a) => a.Menu = menu;
            NavigatorContextMenuClickEventArgs clicked = null;
            form.ContextMenuClick += (s, a) => clicked = a;
            try
            {
                form.Draw(null);
                var flags = BindingFlags.NonPublic | BindingFlags.Instance;
                // MainTree is declared on the base TreeView class, so the field is looked up on
                // that type and not on NavigatorView.
                var tree = (MonoTree)typeof(Allabex.Core.MonoViews.UI.Abstract.TreeView).GetField("MainTree", flags).GetValue(form);
                // Selects the probe node by its code in the node's Tag before the click.
                tree.ActiveNode = tree.Nodes.Cast<MonoTreeNode>().Single(n => ((INode<INavigationItem>)n.Tag).Data.Code == "PROBE16");
                // OnTreeMainNodeClick is private. A right-button click with one press at (5, 5)
                // makes it raise ContextMenuCall and build the menu.
                typeof(Allabex.Core.MonoViews.UI.Abstract.TreeView).GetMethod("OnTreeMainNodeClick", flags)
                    .Invoke(form, new object[] { tree, new MonoMouseEventArgs(MonoMouseButtons.Right, 1, 5, 5, 0) });
                var strip = ((ContextMenuView<ILeaf>)typeof(NavigatorView).GetField("m_contextMenuView", flags).GetValue(form)).ContextMenuComponent;
                // The GtkMenuItem property is private. It gives the GTK item behind the first menu
                // entry.
                var item = (Gtk.Widget)typeof(MonoToolStripItem).GetProperty("GtkMenuItem", flags).GetValue(strip.Items[0]);
                var release = (Gdk.EventButton)Gdk.EventHelper.New(Gdk.EventType.ButtonRelease);
                Marshal.WriteIntPtr(release.Handle, 8, item.GdkWindow.Handle); // GdkEventButton.window (the event is not freed)
                Marshal.WriteInt32(release.Handle, 52, 1); // GdkEventButton.button
                // A button release on the menu item activates it, which leads to the view's
                // ContextMenuClick.
                item.ProcessEvent(release);

                // "?." makes a click that never arrived fail on this assertion and not with a
                // NullReferenceException.
                Assert.Equal("PROBE16", clicked?.Node.Data.Code);
                Assert.Equal("open", clicked.MenuItem.Name);
            }
            finally
            {
                form.Dispose();
            }
        }
    }
}
