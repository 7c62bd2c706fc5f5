/*
 * Builds by hand the DataSet a stored server job's card is drawn from. Databases go in "table",
 * the job step in "table1", and schedules with a deletion flag in "table2". ServerJobEditView is
 * drawn over it with PostgreSQL as the current data source, and its private editors and grid are
 * read back through reflection. ApplicationContext.Current is shared with other tests, so its data
 * source type is changed only for this test and restored in finally.
 */
using System.Data;
using System.Linq;
using System.Reflection;
using Allabex.Core;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.DbClient;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views.Objects;
using Xunit;
using Application = Allabex.Core.MonoControls.Application;

namespace Allabex.MonoViews.Tests
{
    public class ServerJobEditViewTests
    {
        private class TestContext : ApplicationContext
        {
        }

        /// <summary>
        /// Uses the runtime type, so only private fields declared on the view's own class are
        /// found, not those of its base classes.
        /// </summary>
        private static T Field<T>(object view, string name)
        {
            return (T)view.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
        }

        // The card of a stored job on PostgreSQL shows its step (locked), the databases to choose from and the job's
        // schedules that are not deleted.
        [Fact]
        public void JobCardShowsTheStepDatabasesAndLiveSchedules()
        {
            Application.Init();
            ApplicationContext.Current = ApplicationContext.Current ?? new TestContext();
            // Saved so finally can put the shared context's data source type back even if an
            // assertion fails.
            var previous = ApplicationContext.Current.ConnectionSettings.DataSourceType;
            ApplicationContext.Current.ConnectionSettings.DataSourceType = DataSourceTypes.Postgre;
            var data = new DataSet();
            var dbs = data.Tables.Add("table");
            dbs.Columns.Add("dbid", typeof(int));
            dbs.Columns.Add("name_db");
            dbs.Rows.Add(1, "budget");
            dbs.Rows.Add(2, "archive");
            var job = data.Tables.Add("table1");
            job.Columns.Add("step_name");
            job.Columns.Add("database_name");
            // The step's database, "archive", is one of the two rows of the first table.
            job.Rows.Add("nightly", "archive");
            var schedules = data.Tables.Add("table2");
            schedules.Columns.Add("sched_id", typeof(int));
            schedules.Columns.Add("sched_name");
            schedules.Columns.Add("del", typeof(int));
            // Schedule 2 carries del = 1; the grid is expected to leave it out, so only 1 of these
            // 2 rows is shown.
            schedules.Rows.Add(1, "daily", 0);
            schedules.Rows.Add(2, "old", 1);
            try
            {
                using (var view = new ServerJobEditView
                {
                    OutcomeInfo = new DocumentEditOutcomeInfo { Outcome = new DocumentEditOutcome { Data = data }, OutcomeIdentifier = new DocumentEditIdentifier { Link = "5" } }
                })
                {
                    view.Draw(null);
                    var name = Field<MonoTextEditor>(view, "uteName");
                    Assert.Equal("nightly", name.Text);
                    Assert.True(name.ReadOnly);
                    // One combo item per database row: 2 rows give 2 items.
                    Assert.Equal(2, Field<MonoComboEditor>(view, "cmbDatabases").Items.Count);
                    Assert.False(Field<MonoCheckEditor>(view, "uceEnabled").Visible);
                    Assert.True(Field<MonoButton>(view, "btnSave").Enabled);
                    // Counts the visible schedules: "daily" stays, "old" with del = 1 is dropped.
                    Assert.Equal(1, Field<MonoGridControl>(view, "gSchedulers").Rows.Count);
                }
            }
            finally
            {
                ApplicationContext.Current.ConnectionSettings.DataSourceType = previous;
            }
        }
    }
}
