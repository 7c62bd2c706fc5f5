/*
 * Each test creates its own PostgreSQL database, loads the login and user-settings scripts into it
 * with one admin user and two settings of DOC, and drops it again in Dispose. OpenSettings
 * registers the test's view, runs the settings task's List for DOC over that database and
 * activates the first tree node, which fills the view's property grid. Bag and Setting reach that
 * grid's PropertyBag by reflection to find a setting by code. The tests then change values through
 * the view or the dictionary editor's completion handler and check both the database, through Run,
 * and the bag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.PropertyGrid;
using Allabex.Core.Utils.PropertyBag;
using Allabex.Core.Views;
using Allabex.DbClient;
using Allabex.Meta.MonoViews.Tasks;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.MonoViews.UIEditors;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Objects;
using Npgsql;
using Xunit;
using Application = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoViews.Tests
{
    // The settings of objects (045 sql/login.sql and sql/user_settings.sql in a database of its own on the
    // tests' PostgreSQL server) opened by the settings task: a setting of the object shows in the property
    // grid, a changed value and the links chosen for a setting of a dictionary are saved.
    public class ObjSettingsViewTests : IDisposable
    {
        /// <summary>
        /// Each connection value falls back to a local default when its PG environment variable is
        /// unset; the three are shared by Run and by the data source the view uses.
        /// </summary>
        private static readonly string Host = Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1";
        private static readonly string User = Environment.GetEnvironmentVariable("PGUSER") ?? "postgres";
        private static readonly string Password = Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres";
        /// <summary>
        /// A new GUID's first eight hex digits make the name unique per test class instance, for
        /// example obj_settings_3f2a9c01. xUnit builds a new instance for each test, so no two
        /// tests share a database.
        /// </summary>
        private readonly string m_db = "obj_settings_" + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// An empty subclass that gives the dictionary test an ApplicationContext it can install as
        /// Current when none is set.
        /// </summary>
        private class TestContext : ApplicationContext
        {
        }

        /// <summary>
        /// Opens a connection to the named database, runs the SQL and returns ExecuteScalar's
        /// result: the first column of the first row, DBNull for a SQL NULL, null when there are no
        /// rows. Pooling is off, so disposing closes the connection rather than leaving it idle
        /// against a database that Dispose later drops.
        /// </summary>
        private static object Run(string db, string sql)
        {
            var builder = new NpgsqlConnectionStringBuilder { Host = Host, Database = db, Username = User, Password = Password, Pooling = false };
            using (var connection = new NpgsqlConnection(builder.ConnectionString))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                connection.Open();
                return command.ExecuteScalar();
            }
        }

        public ObjSettingsViewTests()
        {
            Application.Init();
            // The maintenance database "postgres" is used because the test database does not exist
            // yet.
            Run("postgres", "create database " + m_db);
            var bin = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            // Five parents up from the test binaries' directory is taken as the root that holds
            // 045_AllabexWebNextCore/sql.
            var sql = Path.Combine(bin.Parent.Parent.Parent.Parent.Parent.FullName, "045_AllabexWebNextCore", "sql");
            // Both scripts and the inserts run as one command. COLOR is a STRING setting with the
            // default 'red'. ORGS is a REFER_01 setting with no default. Orders 0 and 1 set their
            // order.
            Run(m_db, File.ReadAllText(Path.Combine(sql, "login.sql")) + File.ReadAllText(Path.Combine(sql, "user_settings.sql")) +
                "insert into dbo.sys_users (login, full_name, is_general_admin) values ('anna', 'Анна', true);" +
                "insert into dbo.sys_obj_props (obj_code, prop_code, name, data_type, default_value, orders) values " +
                "('DOC', 'COLOR', 'Цвет', 'STRING', 'red', 0), ('DOC', 'ORGS', 'Организации', 'REFER_01', null, 1);");
        }

        public void Dispose()
        {
            // Pooled connections of this process are released first, and "with (force)" ends any
            // sessions still attached, so the drop does not fail on open connections.
            NpgsqlConnection.ClearAllPools();
            Run("postgres", "drop database if exists " + m_db + " with (force)");
        }

        private DataSource OpenSettings(ObjSettingsView view)
        {
            // The data source logs in as user id 1 against the test database, which is the id the
            // third test picks in the users' box.
            var dataSource = new DataSource(new ConnectionSettings
                { DataSourceType = DataSourceTypes.Postgre, Server = Host, DataBase = m_db, UserName = User, Password = Password, UserId = 1 });
            // The instance is registered before the task runs so that the view the test holds is
            // the one the task fills.
            ViewProvider.RegisterView<IObjSettingsView>(view);
            DomainProvider.RegisterSimplePresenterExtender(null);
            SettingsTasks.List("DOC", dataSource);
            // the user opens the object's node
            view.MainTree.ActiveNode = view.MainTree.Nodes[0];
            return dataSource;
        }

        private static PropertyBag Bag(ObjSettingsView view)
        {
            // propertyGrid is a private field. Its SelectedObject is the PropertyBag that holds
            // one PropertySpec per shown setting.
            return (PropertyBag)((MonoPropertyGrid)typeof(ObjSettingsView).GetField("propertyGrid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view)).SelectedObject;
        }

        private static PropertySpec Setting(ObjSettingsView view, string code)
        {
            // Single throws when no spec or more than one spec has the code. When a user is
            // picked, the third test also filters on UserId.
            return Bag(view).Properties.Single(spec => ((ObjProperty)spec.Property).Code == code);
        }

        // The common value of the object's setting shows; a value changed and applied becomes the common one.
        [Fact]
        public void SettingsListShowsASettingAndSavesAChange()
        {
            using (var view = new ObjSettingsView())
            {
                OpenSettings(view);
                var color = Setting(view, "COLOR");
                // The common value shows as the spec's DefaultValue, here the 'red' default
                // inserted for COLOR.
                Assert.Equal("red", color.DefaultValue);

                // Setting the value through the view and clicking the private Apply button is the
                // path that saves it.
                view.SetValue(color, "blue");
                ((MonoButton)typeof(ObjSettingsView).GetField("btnApply", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view)).PerformClick();

                // User id -1 reads the common value.
                Assert.Equal("blue", Run(m_db, "select dbo.get_val('DOC', 'COLOR', -1)"));
                // The spec is looked up again after Apply instead of reusing color, so the check
                // still holds if applying rebuilds the bag.
                Assert.Equal("blue", Setting(view, "COLOR").DefaultValue);
            }
        }

        // Links chosen in the dictionary of a setting are saved at once (added ones in, unchecked ones out)
        // and become the setting's value.
        [Fact]
        public void ReferDictionaryChoiceSavesTheLinks()
        {
            // A context is installed only when none is set yet. Its MainDataSource is saved so
            // that finally can put it back for later tests.
            var context = ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var previous = context.MainDataSource;
            using (var view = new ObjSettingsView())
            {
                // The completion handler runs with the test database as the context's main data
                // source.
                context.MainDataSource = OpenSettings(view);
                // This stored link '3' under the common user (-1) is what the arguments below
                // report as originally checked.
                Run(m_db, "insert into dbo.sys_obj_settings_links (obj_code, prop_code, dict_code, user_id, link) values ('DOC', 'ORGS', 'ORG', -1, '3')");
                var orgs = Setting(view, "ORGS");
                // the schema names no dictionary for a setting: the setting is given one here
                ((ObjProperty)orgs.Property).CodeDict = "ORG";
                // The descriptor ties the ORGS spec to the view's bag, as the editor receives it
                // when opened from the grid.
                var descriptor = new PropertySpecDescriptor(orgs, Bag(view), orgs.Name, null);
                var macro = new MacroSequence((FunctionsFunction)null);
                // The dictionary result goes under key "0" and the descriptor under "propDesc".
                // Worked through: originally checked {3} and selected {5, 7} means 3 is removed
                // and 5 and 7 are inserted.
                macro.Arguments["0"] = new DictionaryArguments { OriginallyCheckedLinks = new List<string> { "3" }, SelectedLinks = new List<string> { "5", "7" } };
                macro.Arguments["propDesc"] = descriptor;

                try
                {
                    ReferEditor2.OnReferDictionaryCompleted(macro);
                }
                finally
                {
                    context.MainDataSource = previous;
                }

                // After the handler only 5 and 7 remain; string_agg joins them in text order as
                // "5,7".
                Assert.Equal("5,7", Run(m_db, "select string_agg(link, ',' order by link) from dbo.sys_obj_settings_links where prop_code = 'ORGS'"));
                // The joined links also become the setting's value on the ObjProperty itself.
                Assert.Equal("5,7", ((ObjProperty)orgs.Property).Value);
            }
        }

        // An administrator picks a user in the users' box: a value changed and applied becomes that user's own,
        // the common one stays unset.
        [Fact]
        public void SettingChangedForAPickedUserIsTheUsersOwn()
        {
            using (var view = new ObjSettingsView())
            {
                OpenSettings(view);
                // cmbUsers is a private field. Setting its Value to 1 picks user id 1.
                var users = (Allabex.Core.MonoControls.MonoGtkEditors.MonoComboEditor)typeof(ObjSettingsView).GetField("cmbUsers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
                users.Value = 1;

                view.SetValue(Setting(view, "COLOR"), "green");
                ((MonoButton)typeof(ObjSettingsView).GetField("btnApply", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view)).PerformClick();

                // The value is stored under user 1.
                Assert.Equal("green", Run(m_db, "select dbo.get_val('DOC', 'COLOR', 1)"));
                // The common value reads as SQL NULL, which ExecuteScalar returns as DBNull.
                Assert.IsType<DBNull>(Run(m_db, "select dbo.get_val('DOC', 'COLOR', -1)"));
                // With a user picked the bag can hold a COLOR spec per user, so the lookup also
                // filters on UserId.
                Assert.Equal("green", Bag(view).Properties.Single(spec => ((ObjProperty)spec.Property).Code == "COLOR" && ((ObjProperty)spec.Property).UserId == 1).DefaultValue);
            }
        }
    }
}
