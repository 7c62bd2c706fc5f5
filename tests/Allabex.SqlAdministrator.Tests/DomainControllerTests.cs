/*
 * Tests SqlAdministrator controller code with no reachable server. The login test connects through
 * the login presenter on a modal background handler and checks the error each server type gives.
 * The menu test checks the items the main menu model builds for a job node. The constructor sends
 * logs to a new temporary directory and installs a fresh configuration section before each test;
 * Dispose deletes the directory.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Allabex.Core.Configuration;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.SqlAdministrator.Configuration;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainControllers.UI;
using Allabex.SqlAdministrator.DomainObjects;
using Xunit;

namespace Allabex.SqlAdministrator.Tests
{
    public class DomainControllerTests : IDisposable
    {
        /// <summary>
        /// A new GUID is drawn per test instance, so each test writes its logs to its own
        /// directory.
        /// </summary>
        readonly string _logs = Path.Combine(Path.GetTempPath(), "sqladmin-logs-" + Guid.NewGuid().ToString("N"));

        public DomainControllerTests()
        {
            Loggers.LogDirectory = _logs;
            SystemSettings.Config = new SQLAdminConfigurationSection();
        }

        public void Dispose()
        {
            if (Directory.Exists(_logs))
                Directory.Delete(_logs, true);
        }

        [Theory]
        [InlineData(ServerType.SQLServer, typeof(SqlException))]
        [InlineData(ServerType.SSAS, typeof(NotSupportedException))]
        public void Login_fails_with_the_servers_error(ServerType serverType, Type error)
        {
            // Nothing listens on 127.0.0.1:1, so the SQL Server login fails with SqlClient's error;
            // analysis services have no AMO here.
            SQLAdminSettings.Instance.ServerType = serverType;
            // Port 1 and a two-second timeout make the SQL Server connection fail quickly.
            SQLAdminSettings.ConnectionString = "server = 127.0.0.1,1; uid = sa; pwd = x; Connection Timeout = 2;";
            // Presenters are registered from the login presenter's assembly so that
            // ResolvePresenter can find it.
            PresenterProvider.RegisterPresenters(typeof(SqlAdministratorLoginPresenter).Assembly);
            var presenter = PresenterProvider.ResolvePresenter<SqlAdministratorLoginPresenter>();
            Assert.Equal("LOGIN", presenter.EntityID);

            Exception failure = null;
            var completed = CompleteState.None;
            // The two callbacks record the completion state and the error the operation ends with.
            var handler = MTManager.GetBGHandler(BGHandlerTypes.Modal, this, 1,
                new BackgroundHelper((IBackgroundHandler h, out object r, object[] a) => { r = null; return presenter.Connect(h); }),
                (s, state) => completed = state, (s, e) => failure = e);
            // Started from a thread with no user interface, the operation runs on it.
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            handler.ExecuteOperation("Подключение");

            // completed still equals None, its starting value, and the error is of the type
            // expected for the server type.
            Assert.Equal(CompleteState.None, completed);
            Assert.IsType(error, failure);
        }

        [Fact]
        public void Node_menus_run_the_plugins_of_the_node()
        {
            SQLAdminSettings.Instance.ServerType = ServerType.SQLServer;
            var menu = SqlAdminMainMenuModel.GetTypeItems(SqlAdminNodeType.Job, "");

            var items = menu.Items.Cast<MenuLeaf>().ToList();
            // A plugin is named as the class's full name, then "@", then its assembly file.
            Assert.Contains(items, i => i.PluginName == "Allabex.SqlAdministrator.Plugins.Menu.Node.RunJob@Allabex.SqlAdministrator.Plugins.dll");
            Assert.Equal("EditJob", items.Single(i => i.DefaultItem).Name);
            // A node of type None gets a menu with no items.
            Assert.Empty(SqlAdminMainMenuModel.GetTypeItems(SqlAdminNodeType.None, "").Items);
        }
    }
}
