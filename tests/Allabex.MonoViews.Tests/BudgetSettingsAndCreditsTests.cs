/*
 * Runs the budget settings-list task and the credits import presenter against a fresh PostgreSQL
 * database. Each test instance creates that database and Dispose drops it. Run executes one batch
 * on a non-pooled admin connection and returns its scalar result. Source builds the DataSource the
 * budget code uses, with the same credentials and UserId 1.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Allabex.Budget.DomainControllers.Presenters;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Budget.MonoViews.Tasks;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.MonoControls.PropertyGrid;
using Allabex.Core.Tasks;
using Allabex.Core.Utils.PropertyBag;
using Allabex.Core.Views;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.DbClient;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views;
using Npgsql;
using Xunit;
using Application = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoViews.Tests
{
    // 062's settings list and credits import on a database of their own on the tests' PostgreSQL server (045
    // sql/login.sql and sql/user_settings.sql for the settings).
    public class BudgetSettingsAndCreditsTests : IDisposable
    {
        private static readonly string Host = Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1";
        private static readonly string User = Environment.GetEnvironmentVariable("PGUSER") ?? "postgres";
        private static readonly string Password = Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres";
        /// <summary>
        /// Lowercase hex after a letter prefix, so the name can be pasted unquoted into create and
        /// drop.
        /// </summary>
        private readonly string m_db = "budget_settings_" + Guid.NewGuid().ToString("N").Substring(0, 8);

        private static object Run(string db, string sql)
        {
            var builder = new NpgsqlConnectionStringBuilder { Host = Host, Database = db, Username = User, Password = Password, Pooling = false };
            using (var connection = new NpgsqlConnection(builder.ConnectionString))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                connection.Open();
                // ExecuteScalar gives the first column of the first row, or null for statements
                // that return no rows, such as the DDL.
                return command.ExecuteScalar();
            }
        }

        public BudgetSettingsAndCreditsTests()
        {
            Run("postgres", "create database " + m_db);
        }

        public void Dispose()
        {
            // Npgsql's ClearAllPools closes the idle pooled connections that DataSource may have
            // left, before the database is dropped.
            NpgsqlConnection.ClearAllPools();
            Run("postgres", "drop database if exists " + m_db + " with (force)");
        }

        private DataSource Source()
        {
            return new DataSource(new ConnectionSettings
                { DataSourceType = DataSourceTypes.Postgre, Server = Host, DataBase = m_db, UserName = User, Password = Password, UserId = 1 });
        }

        // "Budget.Settings.List" (found by scanning 062, as the budget add-in does) opens the object's settings
        // with their common values.
        [Fact]
        public void SettingsListTaskShowsTheObjectsSettings()
        {
            Application.Init();
            var bin = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            var sql = Path.Combine(bin.Parent.Parent.Parent.Parent.Parent.FullName, "045_AllabexWebNextCore", "sql");
            // Three scripts run as one batch; the insert defines a single property, COLOR on DOC,
            // with default 'red'.
            Run(m_db, File.ReadAllText(Path.Combine(sql, "login.sql")) + File.ReadAllText(Path.Combine(sql, "user_settings.sql")) +
                "insert into dbo.sys_obj_props (obj_code, prop_code, name, data_type, default_value, orders) values ('DOC', 'COLOR', 'Цвет', 'STRING', 'red', 0);");
            using (var view = new ObjSettingsView())
            {
                // The view instance itself is registered, so the task shows this view, whose tree
                // the test then reads.
                ViewProvider.RegisterView<IObjSettingsView>(view);
                DomainProvider.RegisterSimplePresenterExtender(null);
                TaskProvider.RegisterTasks(typeof(SettingsTasks).Assembly);

                // Runs the task by name for object "DOC" on the test database.
                TaskProvider.Execute("Budget.Settings.List", null, "DOC", Source());
                // Activating the first node makes the property grid show that object's settings
                // bag.
                view.MainTree.ActiveNode = view.MainTree.Nodes[0];

                var bag = (PropertyBag)((MonoPropertyGrid)typeof(ObjSettingsView).GetField("propertyGrid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view)).SelectedObject;
                Assert.Equal("red", bag.Properties.Single(spec => ((ObjProperty)spec.Property).Code == "COLOR").DefaultValue);
            }
        }

        // The credits import's presenter (resolved as the import task does) runs the file's script, its GO
        // separators already taken out, on the server.
        [Fact]
        public void CreditsImportRunsTheScriptOnTheServer()
        {
            PresenterProvider.RegisterPresenters(typeof(CreditsExportPresenter).Assembly);

            // The script must have run by the time BeginOpen returns, since the sum is checked
            // right after the presenter is disposed.
            using (var presenter = PresenterProvider.ResolvePresenter<CreditsExportPresenter>(Source()))
                presenter.BeginOpen(new ViewContext(), new CreditsExchangeIdentifier("import",
                    "create table t_credit_doc (id int);\r\n\r\ninsert into t_credit_doc values (4), (9);"));

            // 4 + 9 = 13; PostgreSQL's sum over int returns bigint, hence the long 13L.
            Assert.Equal(13L, Run(m_db, "select sum(id) from t_credit_doc"));
        }
    }
}
