/*
 * Drives the SQL administration's server-selection dialog the way a user would. A GLib timer picks
 * the second option, types a server and a user name and presses OK. It has to fire while Open is
 * still waiting, because nothing else ends the dialog. Afterwards the test checks the connection
 * settings and the saved list of servers. The servers file in the application data folder is read
 * beforehand and written back (or deleted) in finally.
 */
using System.IO;
using System.Reflection;
using Allabex.Core;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainObjects.LocalItems;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoViews.UI.SqlAdmin;
using Allabex.Core.Utils;
using Allabex.DbClient;
using Xunit;
using Application = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoViews.Tests
{
    // The SQL administration's choice of server: another server chosen with its sign-in is written into
    // the connection and kept among the servers used (the user's file of them is restored afterwards).
    [Collection("start")]
    public class SelectServerViewTests
    {
        private class TestContext : ApplicationContext
        {
        }

        /// <summary>
        /// Reads a private instance field of SelectServerView by name; a misspelt name makes
        /// GetField return null and the call throw.
        /// </summary>
        private static T Field<T>(object view, string name)
        {
            return (T)typeof(SelectServerView).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
        }

        [Fact]
        public void AnotherServerIsWrittenIntoTheConnectionAndKept()
        {
            Application.Init();
            SmartApplication.Create<ProbeApplication>();
            // Keeps a context an earlier test in the collection installed and creates an empty one
            // only when none exists.
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            var file = Path.Combine(PathHelper.ApplicationDataPath, "LocalDbServers.xml");
            // Null records that the file did not exist, so finally deletes it instead of writing
            // bytes back.
            var saved = File.Exists(file) ? File.ReadAllBytes(file) : null;
            var connection = new ConnectionSettings { DataSourceType = DataSourceTypes.Postgre, Server = "db1", UserName = "ivan" };
            var useLocal = true;
            var view = new SelectServerView();
            try
            {
                // Fires once after 300 ms inside the loop Open runs; returning false removes the
                // timer.
                GLib.Timeout.Add(300, () =>
                {
                    // Index 1 is the choice the assertions expect to clear useLocal.
                    Field<MonoOptionSet>(view, "ultraOptionSet").CheckedIndex = 1;
                    Field<MonoComboEditor>(view, "cmbServer").Text = "db2";
                    Field<MonoTextEditor>(view, "uteUserName").Text = "anna";
                    Field<MonoButton>(view, "utbOK").PerformClick();
                    return false;
                });

                Assert.True(view.Open(connection, ref useLocal));

                Assert.False(useLocal);
                Assert.Equal("db2", connection.Server);
                Assert.Equal("anna", connection.UserName);
                // A new LocalDbServers loads from disk, so this checks what the view saved rather
                // than anything held in memory.
                Assert.Contains("db2", ((LocalDbServers)new LocalDbServers().Load()).GetItemsNames((int)DataSourceTypes.Postgre));
            }
            finally
            {
                view.Dispose();
                if (saved == null)
                    File.Delete(file);
                else
                    File.WriteAllBytes(file, saved);
            }
        }
    }
}
