/*
 * Drives the SQL administrator's WinForms shell. It covers plugins created from "type@assembly"
 * names, start-up of the MDI main form, the Infragistics menu builder with a command filter,
 * export of a grid to Excel XML, and dialog icons. The constructor sends logs to a temporary
 * directory and gives SystemSettings a fresh SQL administrator section. Dispose turns the WinForms
 * context back on, disposes every open form and deletes the directory, so the static shell state
 * does not carry into the next test.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Logging;
using Allabex.Core.Plugins;
using Allabex.Core.Views.UI;
using Allabex.Core.WinViews;
using Allabex.Core.WinViews.UIBuilders;
using Allabex.SqlAdministrator.Configuration;
using Allabex.SqlAdministrator.WinViews;
using Allabex.SqlAdministrator.WinViews.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using Xunit;

// The settings and the shell are static: the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Allabex.SqlAdministrator.Tests
{
    // The WinForms shell of the SQL administrator, run under Xvfb (DISPLAY set).
    public class ShellTests : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), "sqladmin-shell-" + Guid.NewGuid().ToString("N"));

        public ShellTests()
        {
            Directory.CreateDirectory(_dir);
            Loggers.LogDirectory = _dir;
            SystemSettings.Config = new SQLAdminConfigurationSection();
        }

        public void Dispose()
        {
            WindowsFormsSynchronizationContext.AutoInstall = true;
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                form.Dispose();
            Directory.Delete(_dir, true);
        }

        [Theory]
        [InlineData("Allabex.SqlAdministrator.Plugins.Menu.Node.RefreshNode@Allabex.SqlAdministrator.Plugins.dll", null)]
        [InlineData("Allabex.SqlAdministrator.Plugins.Menu.Node.RefreshNode", typeof(ArgumentException))]
        [InlineData("Allabex.SqlAdministrator.Plugins.Menu.Node.NoSuchPlugin@Allabex.SqlAdministrator.Plugins.dll", typeof(TypeLoadException))]
        public void Plugins_are_loaded_by_name_from_the_plugins_assembly(string name, Type error)
        {
            // A name without "@assembly" fails with ArgumentException, and an unknown type in a
            // known assembly fails with TypeLoadException.
            if (error == null)
                Assert.Equal("RefreshNode", PluginHandler.Create(name).GetType().Name);
            else
                Assert.Throws(error, () => PluginHandler.Create(name));
        }

        [Fact]
        public void Main_window_gets_its_menu_and_navigator_and_a_menu_click_runs_the_plugin()
        {
            // Analysis services: the navigator's root is the server of the settings, no query is made.
            SQLAdminSettings.Instance.ServerType = ServerType.SSAS;
            SQLAdminSettings.Instance.SSAServerName = "olap";
            // Builds the connection string from the settings set just above.
            SQLAdminSettings.BuildConnectionString();
            // The background operations run at once on this thread: no WinForms context is installed.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            SynchronizationContext.SetSynchronizationContext(null);
            // The application context is created before the form and must still be the current one
            // after the form closes.
            var context = SmartApplicationContext.Create<WinSmartApplicationContext>();
            var form = new MDIParentFormSqlAdmin();
            // Registers the form as the shell's main form before start-up runs.
            Allabex.Core.WinViews.WinViews.MainForm = form;
            form.Show();

            // Start-up fills the navigator and the menu and shows the properties window, as the
            // asserts below check.
            new SqlAdministratorStartUpModule().StartUpMethod();

            var root = form.Navigator.Nodes[0];
            Assert.Equal("olap", root.Text);
            Assert.Equal("Базы данных", root.Nodes.Single().Text);
            Assert.True(root.Expanded);
            Assert.True(PropertiesView.PropertiesForm.Visible);

            var menu = form.MainMenuStrip;
            var service = menu.Items.Cast<ToolStripItem>().OfType<ToolStripMenuItem>().Single(i => i.Text == "Сервис");
            // With analysis services, the SQL console item is left out of the Service menu.
            Assert.DoesNotContain(service.DropDownItems.Cast<ToolStripItem>(), i => i.Text == "Консоль SQL");
            var closed = false;
            form.FormClosed += (s, e) => closed = true;
            // With no synchronization context, the click runs the exit command inline, so the form
            // is already closed when PerformClick returns.
            service.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Выход").PerformClick();
            Assert.True(closed);
            Assert.Same(context, SmartApplicationContext.Current);
        }

        [Fact]
        public void Node_menu_shows_the_commands_the_filter_lets_through()
        {
            var manager = new UltraToolbarsManager();
            var host = new Form();
            manager.DockWithinContainer = host;
            var mainMenu = new TreeStructure();
            mainMenu.Items.Add(new MenuLeaf("NODE", "Объект", null));
            // The main menu holds a placeholder item keyed NODE, which the node's menu replaces
            // below.
            UltraToolbarsBuilder.BuildMainMenu(manager, mainMenu, key => null);

            var node = new MenuLeaf("База данных", "Объект", null);
            node.Items.Add(new MenuLeaf("Backup", "Резервная копия", "B@x.dll"));
            node.Items.Add(new MenuLeaf("Delete", "Удалить", "D@x.dll") { BeginGroup = true });
            // The filter drops Delete, and with it the group line its BeginGroup would start,
            // which leaves exactly one drop-down item.
            UltraToolbarsBuilder.ReplaceMenuItem(manager, "NODE", node, new FilterMenu<ILeaf>(i => i.Name != "Delete"));
            // Hiding by key makes the replaced item unavailable, as Available shows.
            UltraToolbarsBuilder.SetItemVisibility(manager, "NODE", false);

            var item = (ToolStripMenuItem)host.MainMenuStrip.Items[0];
            Assert.Equal("База данных", item.Text);
            Assert.Equal(new[] { "Резервная копия" }, item.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray());
            Assert.False(item.Available);
            host.Dispose();
        }

        [Fact]
        public void Grid_is_saved_for_excel_with_its_visible_columns_and_rows()
        {
            var table = new System.Data.DataTable();
            table.Columns.Add("NAME");
            table.Columns.Add("SIZE", typeof(int));
            table.Columns.Add("SECRET");
            table.Rows.Add("master", 5, "x");
            table.Rows.Add("a<b", 7, "y");
            var form = new Form();
            var grid = new UltraGrid { Dock = DockStyle.Fill };
            form.Controls.Add(grid);
            form.Show();
            grid.DataSource = table;
            // The hidden SECRET column and the hidden first row are left out of the export, so
            // neither "SECRET" nor "master" appears in the file.
            grid.DisplayLayout.Bands[0].Columns["SECRET"].Hidden = true;
            grid.Rows[0].Hidden = true;
            var file = Path.Combine(_dir, "grid.xls");

            Utils.SaveGridToExcel(grid, file);

            var xml = File.ReadAllText(file);
            // Text is XML-escaped, and the int column is written with the Number type.
            Assert.Contains("<Data ss:Type=\"String\">a&lt;b</Data>", xml);
            Assert.Contains("<Data ss:Type=\"Number\">7</Data>", xml);
            Assert.DoesNotContain("master", xml);
            Assert.DoesNotContain("SECRET", xml);
        }

        [Fact]
        public void Dialog_forms_read_their_icons_from_their_resources()
        {
            // Constructing the dialog is enough; it does not have to be shown for its icon to be
            // set from its resources.
            using (var form = new FormServerProperties("Microsoft SQL Server"))
                Assert.NotNull(form.Icon);
        }
    }
}
