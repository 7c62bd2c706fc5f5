/*
 * Holds two navigator tests. The first drives the tree's search toolbar by invoking private key
 * handlers through reflection and records message boxes with a stub chooser. The second loads the
 * navigator script into a throwaway PostgreSQL database, opens the presenter, grants the user a
 * new node after opening, runs the update popup tool, and checks that the node reaches both the
 * presenter's tree and the view. Both tests replace the global ChooseBox and restore it in
 * finally. The second also swaps the application context and clears the presenter's Updated
 * subscribers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Presenters;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.Tree;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.DbClient;
using Npgsql;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // Desktop jobs no other test runs: the navigator's search panel (F3 or Ctrl+F on the tree) and its
    // «Обновить», which reads the user's nodes again (087 sql/navigator.sql).
    public class NavigatorSearchAndUpdateTests
    {
        /// <summary>
        /// Connection details come from the PG* environment variables, with local postgres
        /// defaults.
        /// </summary>
        private static readonly string Host = Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1";
        private static readonly string User = Environment.GetEnvironmentVariable("PGUSER") ?? "postgres";
        private static readonly string Password = Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres";

        /// <summary>
        /// Each call opens an unpooled connection and executes the text with no parameters, so any
        /// value must already be written into the SQL string.
        /// </summary>
        private static void Run(string db, string sql)
        {
            var builder = new NpgsqlConnectionStringBuilder { Host = Host, Database = db, Username = User, Password = Password, Pooling = false };
            using (var connection = new NpgsqlConnection(builder.ConnectionString))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Records every message text and answers 1 from both overloads, so no dialog is shown. An
        /// empty Texts list means nothing was reported to the user.
        /// </summary>
        private class RecordingChooseBox : IChooseBox
        {
            public readonly List<string> Texts = new List<string>();

            public int Show(string text, string caption, ChooseIcons icon, string defaultButton, params string[] arrayButtons)
            {
                Texts.Add(text);
                return 1;
            }

            public int Show(string text, string caption, ChooseIcons icon, string buttons, int defaultButton)
            {
                Texts.Add(text);
                return 1;
            }
        }

        /// <summary>
        /// Tries a private field first, then a private property of the same name, on the given
        /// type. GetField and GetProperty with these flags do not return private members declared
        /// on base classes, so the caller must pass the declaring type.
        /// </summary>
        private static object Member(object owner, System.Type type, string name)
        {
            const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            var field = type.GetField(name, flags);
            return field != null ? field.GetValue(owner) : type.GetProperty(name, flags).GetValue(owner);
        }

        // F3 (or Ctrl+F) on the navigator's tree shows the search panel; typing selects the first node whose text
        // holds the typed text, Enter the next one, and when none follows the search says it has ended.
        [Fact]
        public void NavigatorSearchFindsNodesByTheirText()
        {
            Application.Init();
            var tree = NodeTree<INavigationItem>.Provider.NewTree();
            var folder = tree.AddChild(new NavigatorNode { Code = "DOCS", Name = "Документы", IsFold = true, NodeSType = "NODE_FOLDER" });
            folder.AddChild(new NavigatorNode { Code = "ACC", Name = "Счета", NodeSType = "NODE_DOC" });
            folder.AddChild(new NavigatorNode { Code = "PAY", Name = "Платежи", NodeSType = "NODE_DOC" });
            folder.AddChild(new NavigatorNode { Code = "PAY_ORDERS", Name = "Платежные поручения", NodeSType = "NODE_DOC" });
            var chooser = new RecordingChooseBox();
            ChooseBox.InitChooseBox(chooser);
            var view = new NavigatorView { OutcomeInfo = new NavigatorModel { Outcome = new TreeOutcome<INavigationItem> { Tree = tree } } };
            try
            {
                view.Draw(null);
                var baseType = typeof(Allabex.Core.MonoViews.UI.Abstract.TreeView);
                var mainTree = (MonoTree)Member(view, baseType, "MainTree");
                // Reads the code of the navigator item behind the tree's active row through the
                // node's Tag.
                string Active() => ((INode<INavigationItem>)mainTree.ActiveNode.Tag).Data.Code;
                mainTree.ActiveNode = mainTree.Nodes[0];
                // Invoking the private key handler with F3 stands in for a keystroke on the tree;
                // the event arguments carry no tool.
                baseType.GetMethod("OnMainTreeKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(view, new object[] { mainTree, new ToolKeyEventArgs(null, MonoKeys.F3) });
                var search = (SearchToolbar)Member(view, baseType, "m_searchToolbar");
                var text = (TextBoxTool)Member(search, typeof(SearchToolbar), "TextBoxSearch");
                Assert.True(((Toolbar)Member(search, typeof(SearchToolbar), "m_searchToolbar")).Visible);

                // Typing searches as the text changes. Lowercase "плат" matches both "Платежи" and
                // "Платежные поручения", and PAY comes first in tree order.
                text.Text = "плат";
                Assert.Equal("PAY", Active());

                // FireEvent is private and looked up by its parameter types, so an Enter key-down
                // can be raised as if it came from the search text box.
                var fire = typeof(ToolbarsManager).GetMethod("FireEvent", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(ToolbarEventIds), typeof(System.EventArgs) }, null);
                fire.Invoke(text.ToolbarsManager, new object[] { ToolbarEventIds.ToolKeyDown, new ToolKeyEventArgs(text, MonoKeys.Enter) });
                Assert.Equal("PAY_ORDERS", Active());
                Assert.Empty(chooser.Texts);

                // Enter finds no match after PAY_ORDERS, so the active node stays where it is and
                // the end-of-search message is the only text recorded.
                fire.Invoke(text.ToolbarsManager, new object[] { ToolbarEventIds.ToolKeyDown, new ToolKeyEventArgs(text, MonoKeys.Enter) });
                Assert.Equal("PAY_ORDERS", Active());
                Assert.Equal(new[] { "Поиск в дереве завершен." }, chooser.Texts);
            }
            finally
            {
                ChooseBox.InitChooseBox(null);
                view.Dispose();
            }
        }

        // «Обновить» on the navigator reads the user's nodes again from the database (a node given to him
        // since shows) and tells the add-ins, which append their branches again.
        [Fact]
        public void NavigatorUpdateReadsTheNodesAgain()
        {
            Application.Init();
            var db = "nav_update_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Run("postgres", "create database " + db);
            // The current application context is replaced below and restored in finally.
            var saved = ApplicationContext.Current;
            var view = new NavigatorView();
            var presenter = NavigatorPresenter.GetInstance();
            var updated = 0;
            var chooser = new RecordingChooseBox();
            ChooseBox.InitChooseBox(chooser);
            EventHandler onUpdated = (sender, e) => updated++;
            // the applications other tests started are told no more
            typeof(NavigatorPresenter).GetField("Updated", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(presenter, null);
            presenter.Updated += onUpdated;
            try
            {
                var bin = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
                // Builds the navigator schema plus one folder granted to the test user. The user
                // name is written straight into the SQL text.
                Run(db, File.ReadAllText(Path.Combine(bin.Parent.Parent.Parent.Parent.Parent.FullName, "087_AllabexCore", "sql", "navigator.sql"))
                    + "insert into dbo.navigator_nodes (link, code, name, is_fold) values ('1', 'DOCS', 'Документы', true);"
                    + "insert into dbo.navigator_access (user_name, link, access) values ('" + User + "', '1', 1);");
                var settings = new ConnectionSettings { DataSourceType = DataSourceTypes.Postgre, Server = Host, DataBase = db, UserName = User, Password = Password };
                // The current context is given the same connection settings as the data source;
                // the original context goes back in finally.
                ApplicationContext.Current = new ProbeContext { ConnectionSettings = settings };
                presenter.Open(view, new DataSource(settings), new NavigationTreeOutcome(), new ViewContext());
                // The PAY node and its grant are inserted after Open, so they can appear only
                // through the update.
                Run(db, "insert into dbo.navigator_nodes (link, self_link, code, name) values ('2', '1', 'PAY', 'Платежи');"
                    + "insert into dbo.navigator_access (user_name, link, access) values ('" + User + "', '2', 1);");

                var manager = (ToolbarsManager)Member(view, typeof(Allabex.Core.MonoViews.UI.Abstract.TreeView), "ultraToolbarsManager1");
                var update = manager.Toolbars["MainToolbar"].Tools["PopupUpdate"];
                // Calls the update popup tool's private click handler directly, standing in for a
                // user's click.
                typeof(PopupMenuTool).GetMethod("m_widget_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(update, new object[] { null, EventArgs.Empty });

                Assert.Empty(chooser.Texts);
                // Updated must be raised exactly once, and no message may have been shown.
                Assert.Equal(1, updated);
                var docs = presenter.Tree.DirectChildren.Nodes.Single(n => n.Data.Code == "DOCS");
                Assert.Equal(new[] { "Платежи" }, docs.DirectChildren.Nodes.Select(n => n.Data.Name));
                var mainTree = (MonoTree)Member(view, typeof(Allabex.Core.MonoViews.UI.Abstract.TreeView), "MainTree");
                Assert.Equal("Платежи", mainTree.Nodes[0].Nodes[0].Text);
            }
            finally
            {
                ChooseBox.InitChooseBox(null);
                presenter.Updated -= onUpdated;
                // Clearing the presenter's tree removes DOCS and PAY before other tests use the
                // presenter.
                presenter.Tree.Clear();
                view.Dispose();
                ApplicationContext.Current = saved;
                NpgsqlConnection.ClearAllPools();
                // Pools are cleared on the line above and the drop is forced, so leftover sessions
                // do not block removing the database.
                Run("postgres", "drop database if exists " + db + " with (force)");
            }
        }
    }
}
