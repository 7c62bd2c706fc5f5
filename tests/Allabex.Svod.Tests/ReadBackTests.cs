/*
 * Tests the read-back of a saved report table's column rights. Each test sets the connected user's
 * link and rewrites the permission rows, so only its own rows count. It then opens table 71
 * through OpenTable and raises view events on the recording view. Last, it reads the DataTable
 * handed to AfterLoadColumnRights, which LoadedRights flattens into comparable strings. OpenTable
 * also fills the report model's DeniedColumns, so a test can check which columns the load leaves
 * out.
 */
using System.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Report.SavedForm;
using Allabex.Svod.DomainObjects.MetaData;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.ReportStruct;
using Allabex.Svod.Views.UI.Report.SavedForm;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// The read-backs of what another member of ours writes, through 031's presenters opened with a view
    /// over the schema their models read (031/sql).
    /// </summary>
    [Collection("ChooseBox")]
    public class ReadBackTests(SvodDatabase db) : SvodScreens(db)
    {
        /// <summary>
        /// The table 71 of the saved form 9012 (task 901) open on its screen with the data columns <paramref name="columns"/>;
        /// the report screen's columns denied at the report level are <paramref name="reportDeniedColumns"/>.
        /// </summary>
        RecordingView OpenTable(List<ColumnDescription> columns, params int[] reportDeniedColumns)
        {
            // DeniedColumns starts empty with the single int column LINK_COL, and each link passed
            // in becomes one row. A call with no links therefore denies nothing at the report
            // level.
            var reportModel = new ReportModel2(new ReportIdentifier2 { SavedFormLink = 9012, TaskLink = 901 }) { DeniedColumns = new DataTable() };
            reportModel.DeniedColumns.Columns.Add("LINK_COL", typeof(int));
            foreach (var link in reportDeniedColumns)
                reportModel.DeniedColumns.Rows.Add(link);
            // An empty tabReport table and the given columns go to the opener, and only the
            // recording view is kept.
            OpenReportTable(reportModel, new TableDescriptionCollection.TableDescription { TableLink = 71, Name = "Доходы" }, columns, new DataTable("tabReport"), out _, out var calls);
            return calls;
        }

        /// <summary>
        /// Assert.Single fails unless AfterLoadColumnRights was recorded exactly once. Each row of
        /// its first argument becomes "link|checked|name", so column 703 saved as blocked reads
        /// "703|True|" followed by its name.
        /// </summary>
        static IEnumerable<string> LoadedRights(RecordingView calls) =>
            ((DataTable)Assert.Single(calls.Calls, c => c.Name == "AfterLoadColumnRights").Args[0])
                .Rows.Cast<DataRow>().Select(r => r["LINK_COL"] + "|" + r["CHECKED"] + "|" + r["NAME"]);

        [Fact]
        public async Task ReportTable_ColumnRightsLoadedAgainAreCheckedForTheColumnsTheUserSavedAsBlocked()
        {
            await LoadAsync("saved_form_column_permission.sql");
            // User 501 is the connected user. The row inserted below belongs to 502, so it must
            // not come back checked for 501.
            m_db.DataSource.ConnectionSettings.UserLink = 501;
            // another user's block of the column 704 is not the connected user's
            await m_db.ExecuteAsync(@"delete from dbo.saved_form_column_permission;
                insert into dbo.saved_form_column_permission values (9012, 502, 704, 'READ')");
            var calls = OpenTable(new List<ColumnDescription>
            {
                new ColumnDescription { Key = "COL3", ColumnLink = 703, Name = "План", IsData = true, Order = 1 },
                new ColumnDescription { Key = "COL4", ColumnLink = 704, Name = "Факт", IsData = true, Order = 2 }
            });
            var rights = new DataTable();
            rights.Columns.Add("CHECKED", typeof(bool));
            rights.Columns.Add("LINK_COL", typeof(int));
            rights.Rows.Add(true, 703);
            rights.Rows.Add(false, 704);
            // The save marks 703 as blocked and 704 as free before the load runs, so the load has
            // the user's own saved choice to read back.
            calls.Raise("SaveColumnRights", new SaveColumRightsEventArgs { Rights = rights, DenyMode = "READ" });

            calls.Raise("LoadColumnRights", new ViewEventArgs());

            Assert.Empty(m_box.Shown);
            // 704 comes back False although user 502 blocks it, and the rows keep the order of the
            // columns.
            Assert.Equal(new[] { "703|True|План", "704|False|Факт" }, LoadedRights(calls));
        }

        [Fact]
        public async Task ReportTable_ColumnRightsOfferNeitherTheColumnsDeniedForTheReportNorThoseBlockedByRights()
        {
            await LoadAsync("saved_form_column_permission.sql");
            m_db.DataSource.ConnectionSettings.UserLink = 501;
            // With no permission rows at all, no column can come back checked.
            await m_db.ExecuteAsync("delete from dbo.saved_form_column_permission");
            // The columns are listed out of order. Column 704 is denied for the report, and 705
            // carries IsBlockedByRights.
            var calls = OpenTable(new List<ColumnDescription>
            {
                new ColumnDescription { Key = "COL5", ColumnLink = 705, Name = "Остаток", IsData = true, Order = 3, IsBlockedByRights = true },
                new ColumnDescription { Key = "COL4", ColumnLink = 704, Name = "Факт", IsData = true, Order = 2 },
                new ColumnDescription { Key = "COL3", ColumnLink = 703, Name = "План", IsData = true, Order = 1 }
            }, 704);

            calls.Raise("LoadColumnRights", new ViewEventArgs());

            Assert.Empty(m_box.Shown);
            // Only 703 is offered: 704 is dropped by the report-level denial and 705 by its rights
            // flag.
            Assert.Equal(new[] { "703|False|План" }, LoadedRights(calls));
        }
    }
}
