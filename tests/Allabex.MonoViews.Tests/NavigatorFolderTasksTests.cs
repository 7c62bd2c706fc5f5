/*
 * Runs the navigator's folder tasks against a throwaway PostgreSQL database. The constructor
 * creates the database and loads the two navigator scripts into it. The test opens the presenter
 * on a one-folder tree that has a matching table row, creates a subfolder, renames it, and checks
 * the stored name and the tree's text after each step. Dispose drops the database, and the view
 * subclass answers every name query with a fixed name, so the rename needs no user input.
 */
using System;
using System.IO;
using System.Linq;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Presenters;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoWinTree;
using Allabex.Core.MonoViews.Tasks;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Tree;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.DbClient;
using Npgsql;
using Xunit;

namespace Allabex.MonoViews.Tests
{
    // The navigator's folder tasks over 087 sql/navigator.sql and sql/navigator_folders.sql in a database of
    // its own: a subfolder is made under a folder for its maker and shown; a node is renamed to the name given.
    public class NavigatorFolderTasksTests : IDisposable
    {
        /// <summary>
        /// Connection details come from the PGHOST, PGUSER and PGPASSWORD variables, falling back
        /// to a local postgres login.
        /// </summary>
        private static readonly string Host = Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1";
        private static readonly string User = Environment.GetEnvironmentVariable("PGUSER") ?? "postgres";
        private static readonly string Password = Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres";
        /// <summary>
        /// The first 8 of the 32 hex digits of an "N"-format Guid make each test instance's
        /// database name its own.
        /// </summary>
        private readonly string m_db = "nav_folders_" + Guid.NewGuid().ToString("N").Substring(0, 8);

        // The user answers the name query with "Архив".
        private class AnsweringNavigatorView : NavigatorView
        {
            public MonoTree Tree { get { return MainTree; } }

            public override string QueryNodeName(string name)
            {
                return "Архив";
            }
        }

        /// <summary>
        /// Each call opens a fresh unpooled connection and returns ExecuteScalar's result: the
        /// first column of the first row, or null when there are no rows. With pooling off, the
        /// connection really closes, so it does not hold the database open when Dispose drops it.
        /// </summary>
        private static object Run(string db, string sql, params NpgsqlParameter[] parameters)
        {
            var builder = new NpgsqlConnectionStringBuilder { Host = Host, Database = db, Username = User, Password = Password, Pooling = false };
            using (var connection = new NpgsqlConnection(builder.ConnectionString))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                command.Parameters.AddRange(parameters);
                connection.Open();
                return command.ExecuteScalar();
            }
        }

        public NavigatorFolderTasksTests()
        {
            Run("postgres", "create database " + m_db);
            var bin = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            // Five Parent steps climb from the test output directory to the folder that holds
            // 087_AllabexCore. A different output depth makes the script path wrong.
            var sql = Path.Combine(bin.Parent.Parent.Parent.Parent.Parent.FullName, "087_AllabexCore", "sql");
            Run(m_db, File.ReadAllText(Path.Combine(sql, "navigator.sql")) + File.ReadAllText(Path.Combine(sql, "navigator_folders.sql")));
        }

        public void Dispose()
        {
            // Pooled connections the data source may hold are cleared first, and "with (force)"
            // ends any sessions still attached, so the drop does not fail on an open connection.
            NpgsqlConnection.ClearAllPools();
            Run("postgres", "drop database if exists " + m_db + " with (force)");
        }

        [Fact]
        public void SubfolderIsMadeForItsMakerAndRenamed()
        {
            Application.Init();
            var dataSource = new DataSource(new ConnectionSettings { DataSourceType = DataSourceTypes.Postgre, Server = Host, DataBase = m_db, UserName = User, Password = Password });
            var outcome = new NavigationTreeOutcome();
            var docs = outcome.Tree.AddChild(new NavigatorNode { Link = "1", NodeId = "1", Code = "DOCS", Name = "Документы", IsFold = true, NodeSType = "NODE_FOLDER" });
            // The tree node and the inserted row share link '1', which is the self_link the
            // queries below expect on the new subfolder.
            Run(m_db, "insert into dbo.navigator_nodes (link, code, name, is_fold) values ('1', 'DOCS', 'Документы', true)");
            var presenter = NavigatorPresenter.GetInstance();
            var view = new AnsweringNavigatorView();
            try
            {
                presenter.Open(view, dataSource, outcome, new ViewContext());
                var folder = presenter.Tree.DirectChildren.Nodes.Single();

                NavigatorTasks.CreateSubFolder(presenter, folder, folder.Data.NodeId, null);

                var made = folder.DirectChildren.Nodes.Single();
                // The join on navigator_access for the current user checks that the new folder was
                // granted to its maker, not just inserted.
                Assert.Equal("Новый каталог", Run(m_db, "select n.name from dbo.navigator_nodes n join dbo.navigator_access a on a.link = n.link and a.user_name = @u where n.self_link = '1'", new NpgsqlParameter("u", User)));
                Assert.Equal("Новый каталог", view.Tree.GetNode(made.Data.NodeId).Text);

                // RenameNode takes its new name from the view's QueryNodeName, which the override
                // answers with "Архив".
                NavigatorTasks.RenameNode(presenter, made, made.Data.NodeId);

                Assert.Equal("Архив", Run(m_db, "select name from dbo.navigator_nodes where self_link = '1'"));
                Assert.Equal("Архив", view.Tree.GetNode(made.Data.NodeId).Text);
            }
            finally
            {
                view.Dispose();
            }
        }
    }
}
