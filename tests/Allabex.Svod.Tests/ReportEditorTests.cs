/*
 * Drives the saved-report table editor, the report screen and the calculation by mask through
 * recording views. Each test raises an event on the view, then checks the model's tables, the
 * calls recorded on the view, database rows or the messages captured in m_box.Shown. OpenTable
 * opens table 71 with three known rows: a sidewall code column bound to dictionary 1101 and two
 * decimal data columns. Edits, zeroing and column copies can then be compared value by value. The
 * report and calculation tests resolve their presenters from the domain provider and clear the
 * synchronization context first. The calculation test restores the static IsWebClient in a finally
 * block.
 */
using System.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Svod.DomainModels.Report.ReportCalculations;
using Allabex.Svod.DomainModels.Report.SavedForm;
using Allabex.Svod.DomainObjects.MetaData;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations;
using Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Presenters;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Structures.ReportStruct;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Report.ReportCalculations;
using Allabex.Svod.Views.UI.Report.SavedForm;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// The editor of a saved report's table and the calculations of 031 (Presenters/Report/SavedForm,
    /// Presenters/Report/ReportCalculations) opened with a view, over the schema their models read (031/sql).
    /// </summary>
    [Collection("ChooseBox")]
    public class ReportEditorTests(SvodDatabase db) : SvodScreens(db)
    {
        /// <summary>
        /// The table 71 of the saved form 9012 (task 901) open on its screen, its rows as the report screen hands
        /// them to it: the sidewall code column CODE_STR (from the dictionary 1101) and the data columns COL3, COL4;
        /// the rows of the saved rows 1, 2 and 3.
        /// </summary>
        ReportTablePresenter2 OpenTable(out ReportTableModel2 model, out RecordingView calls)
        {
            // The column names must match the column keys given below. LINK_SAVED_ROW is the value
            // that group operations and copies select rows by.
            var data = new DataTable("tabReport");
            data.Columns.Add("LINK_SAVED_ROW", typeof(int));
            data.Columns.Add("LINK_DICTION_ROW", typeof(int));
            data.Columns.Add("CODE_STR", typeof(string));
            data.Columns.Add("COL3", typeof(decimal));
            data.Columns.Add("COL4", typeof(decimal));
            // Every row starts without a dictionary link or a code, so any value in those columns
            // comes from an edit.
            data.Rows.Add(1, null, null, 10.4m, 7.5m);
            data.Rows.Add(2, null, null, 20.6m, 3m);
            data.Rows.Add(3, null, null, 30m, 1.2m);
            // AcceptChanges marks the three rows Unchanged, so only the events raised afterwards
            // leave modified rows.
            data.AcceptChanges();
            return OpenReportTable(new ReportModel2(new ReportIdentifier2 { SavedFormLink = 9012, TaskLink = 901 }),
                new TableDescriptionCollection.TableDescription { TableLink = 71, Name = "Доходы", SidewallDictionLink = 1101 },
                new List<ColumnDescription>
                {
                    new ColumnDescription { Key = "CODE_STR", ColumnLink = 701, Name = "Код строки", IsSidewall = true, IsCode = true, DictionLink = 1101 },
                    new ColumnDescription { Key = "COL3", ColumnLink = 703, Name = "План", IsData = true, Order = 1 },
                    new ColumnDescription { Key = "COL4", ColumnLink = 704, Name = "Факт", IsData = true, Order = 2 }
                }, data, out model, out calls);
        }

        [Fact]
        public async Task ReportTable_TypingASidewallCodeTakesTheLinkOfTheDictionaryRowOfThatCode()
        {
            await LoadAsync("unidict.sql", "unidict_item.sql");
            // Dictionary 1101 is recreated with two rows, and code "0200" belongs to row 11012,
            // the link the edit is expected to find.
            await m_db.ExecuteAsync(@"delete from dbo.unidict where link_diction = 1101;
                insert into dbo.unidict (link_diction, code, name) values (1101, 'STR_DOH', 'Строки доходов');
                insert into dbo.unidict_row (link_diction_row, link_diction, code, name) values (11011, 1101, '0100', 'Налоговые'), (11012, 1101, '0200', 'Неналоговые')");
            OpenTable(out var model, out var calls);

            // RowIndex 1 is the second row, saved row 2.
            calls.Raise("ModifyReportTableCell", new ModifyReportTableCellEventArgs { RowIndex = 1, ColumnKey = "CODE_STR", Value = "0200" });

            Assert.Empty(m_box.Shown);
            var row = model.ReportEditTable.Rows[1];
            Assert.Equal("0200", row["CODE_STR"]);
            // The typed code "0200" is looked up in unidict_row, and its link 11012 is written
            // into the same row as the code.
            Assert.Equal(11012, row["LINK_DICTION_ROW"]);
            // the other rows are left as they were
            Assert.True(model.ReportEditTable.Rows[0].IsNull("CODE_STR") && model.ReportEditTable.Rows[0].IsNull("LINK_DICTION_ROW"));
        }

        [Fact]
        public void ReportTable_AskedForChangesWithoutItsReportScreenOpenAnswersNone()
        {
            OpenTable(out _, out var calls);
            // HasChanges starts at true, so the test passes only if the handler writes false into
            // the args.
            var args = new ReportChangesStateEventArgs { HasChanges = true };

            calls.Raise("ChangesStateRequest", args);

            Assert.False(args.HasChanges);
        }

        [Fact]
        public async Task ReportTable_SavingColumnRightsKeepsTheColumnsTheUserBlocksAndFreesTheOthers()
        {
            await LoadAsync("saved_form_column_permission.sql");
            // 501 is the connected user, and the rows of 502 belong to another user.
            m_db.DataSource.ConnectionSettings.UserLink = 501;
            await m_db.ExecuteAsync(@"delete from dbo.saved_form_column_permission;
                insert into dbo.saved_form_column_permission values (9012, 501, 704, null), (9012, 502, 704, null)");
            OpenTable(out var model, out var calls);
            var rights = new DataTable();
            rights.Columns.Add("CHECKED", typeof(bool));
            rights.Columns.Add("LINK_COL", typeof(int));
            rights.Rows.Add(true, 703);
            rights.Rows.Add(false, 704);

            // CHECKED true asks for a block. Column 703 is to be blocked with the READ mode and
            // column 704 freed.
            calls.Raise("SaveColumnRights", new SaveColumRightsEventArgs { Rights = rights, DenyMode = "READ" });

            Assert.Empty(m_box.Shown);
            // 703 is blocked for the user now, 704 no longer; the other user's right is left alone
            Assert.Equal(new[] { "9012|501|703|READ", "9012|502|704|" },
                await m_db.QueryAsync("select link_saved_form || '|' || link_user || '|' || link_col || '|' || coalesce(deny_mode, '') from dbo.saved_form_column_permission order by link_user, link_col"));
            // The model's SelfBlockedColumns is refreshed as well, and holds only 703.
            Assert.Equal(new[] { 703 }, model.ReportModel.SelfBlockedColumns);
            // The save result is handed once to AfterSaveColumnRights and must carry ErrorID 0.
            var saved = (SvodSaveResult)Assert.Single(calls.Calls, c => c.Name == "AfterSaveColumnRights").Args[0];
            Assert.Equal(0, saved.ErrorID);
        }

        [Fact]
        public void ReportTable_SetToZeroZeroesTheDataOfThePickedRowsOnly()
        {
            OpenTable(out var model, out var calls);

            // ObjectLinks are saved-row links, not row indexes. Links 1 and 3 are the first and
            // third rows here.
            calls.Raise("GroupOperation", new ObjectGroupOperationEventArgs { OperationCode = ObjectViewOperationRelations.SET_TO_ZERO, ObjectLinks = new List<int> { 1, 3 } });

            Assert.Empty(m_box.Shown);
            // The picked rows become "1|0|0" and "3|0|0", while row 2 keeps 20.6 and 3.
            Assert.Equal(new[] { "1|0|0", "2|20.6|3", "3|0|0" },
                model.ReportEditTable.Rows.Cast<DataRow>().Select(r => r["LINK_SAVED_ROW"] + "|" + r["COL3"] + "|" + r["COL4"]));
            Assert.Contains(calls.Calls, c => c.Name == "AfterGroupOperations");
        }

        [Fact]
        public void ReportTable_CopyColumnCopiesTheSourceIntoTheDestinationInThePickedRowsOnly()
        {
            OpenTable(out var model, out var calls);

            // SourceLink and DestinationLinks are column links: 703 is COL3 and 704 is COL4.
            // SavedRowLinks limits the copy to saved row 2, where 20.6 replaces 3.
            calls.Raise("CopyColumn", new CopyReportTableColumnsEventArgs { SourceLink = 703, DestinationLinks = new List<int> { 704 }, SavedRowLinks = new List<int> { 2 } });

            Assert.Empty(m_box.Shown);
            Assert.Equal(new[] { "1|10.4|7.5", "2|20.6|20.6", "3|30|1.2" },
                model.ReportEditTable.Rows.Cast<DataRow>().Select(r => r["LINK_SAVED_ROW"] + "|" + r["COL3"] + "|" + r["COL4"]));
            Assert.Contains(calls.Calls, c => c.Name == "AfterGroupOperations");
        }

        [Fact]
        public void ReportTable_DetalizingACellBySmetaIsOfferedOnlyForNumericDataColumns()
        {
            OpenTable(out _, out var calls);

            // Row 0 is picked in the sidewall code column, which is not a numeric data column, so
            // a warning is expected in place of a detalization.
            calls.Raise("GroupOperation", new ObjectGroupOperationEventArgs
            {
                OperationCode = ObjectViewOperationRelations.SMETA_DETALIZE,
                Additional = new Allabex.Core.Collections.SerializableDictionary<string, object> { ["ROW_INDEX"] = 0, ["COL"] = "CODE_STR" }
            });

            // m_box.Shown holds (caption, text) pairs, and this single warning must be the only
            // entry.
            Assert.Equal(new[] { ("Внимание", "Детализация доступна только для числовых колонок с данными") }, m_box.Shown);
        }

        /// <summary>The report screen's view, a view the picked values are handed to as well.</summary>
        public interface IReportSelectedTestView : IReportView2, Allabex.Svod.Views.UI.Abstract.ISelectedView
        {
        }

        [Fact]
        public async Task Report_UsersPickedAreAddedToTheUsersOfTheReportOnlyWhenNotThereYet()
        {
            await LoadAsync("report_saved_form.sql");
            // Task 901 already has user 501 with reminders on. User 503 is linked only to task
            // 902, so of the two users picked only 503 should be added to task 901.
            await m_db.ExecuteAsync(@"delete from dbo.report_task_user;
                insert into dbo.report_task_user (link_task, link_user, login, remind_on_task_edit) values (901, 501, 'ivanov', true), (902, 503, 'sidorov', false)");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new ReportIdentifier2 { SavedFormLink = 9012, TaskLink = 901, FormLink = 31, FormCode = "F0503117" };
            // The model is given its data source, task and saved form directly, not loaded from
            // the identifier.
            var model = new ReportModel2(identifier)
            {
                DataSource = m_db.DataSource,
                ReportTask = new ReportTask { TaskLink = 901 },
                SavedForm = new Allabex.Svod.DomainObjects.MetaData.SavedForm { LinkSavedForm = 9012, LinkTask = 901 }
            };
            var presenter = DomainProvider.ResolvePresenter<ReportPresenter2>(m_db.DataSource, identifier);
            var view = RecordingView.Create<IReportSelectedTestView>(out var calls);
            presenter.Open(view, model, null);
            // LoadReportUsers is raised first, so ReportUsers holds task 901's current users
            // before the pick arrives.
            calls.Raise("LoadReportUsers", new Allabex.Core.Views.Events.ViewEventArgs());

            // The pick is handed straight to OnValuesSelected under relation SVOD_USER_LIST, with
            // 501 already present and 503 new.
            presenter.OnValuesSelected(view, new Allabex.Core.Collections.DictionaryList
            {
                new Allabex.Core.Collections.SerializableDictionary<string> { ["LINK_USER"] = 501, ["LOGIN"] = "ivanov" },
                new Allabex.Core.Collections.SerializableDictionary<string> { ["LINK_USER"] = 503, ["LOGIN"] = "sidorov" }
            }, new Allabex.Core.DomainModels.Abstract.BaseSelectModifyingContext { RelationID = "SVOD_USER_LIST" });

            Assert.Empty(m_box.Shown);
            // Task 901 is left with two rows: 501 as before with its flag True, and 503 with the
            // flag False.
            Assert.Equal(new[] { "901|501|ivanov|True", "901|503|sidorov|False" },
                model.ReportUsers.Rows.Cast<DataRow>().Select(r => r["link_task"] + "|" + r["link_user"] + "|" + r["login"] + "|" + r["remind_on_task_edit"]));
            Assert.Contains(calls.Calls, c => c.Name == "Selected");
        }

        [Fact]
        public void CalculateByMask_WithoutAMaskShowsWhatIsMissingAndKeepsTheWindowOpen()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            // IsWebClient is static, so its old value is kept here and put back in finally for the
            // tests that follow.
            var web = SvodApplication.IsWebClient;
            SvodApplication.IsWebClient = true;
            try
            {
                // The identifier names one saved form and no table mask.
                var identifier = new ReportCalculateByMaskIdentifier { SavedForms = new List<ISavedFormInfo> { new SavedFormOpenInfo { SavedFormLink = 9012, TaskLink = 901 } } };
                var model = new ReportCalculateByMaskModel(identifier) { DataSource = m_db.DataSource };
                var presenter = DomainProvider.ResolvePresenter<ReportCalculateByMaskPresenter>(m_db.DataSource, identifier);
                presenter.Open(RecordingView.Create<IReportCalculateByMaskTestView>(out var calls), model, null);

                // MakeBackUp is requested, but the run has to stop at the missing mask.
                calls.Raise("Calculate", new CalculateEventArgs { MakeBackUp = true });

                // In the web client the message arrives as a single ShowHtmlProtocol call.
                // CloseView is never recorded, so the window stays open.
                var protocol = (string)Assert.Single(calls.Calls, c => c.Name == "ShowHtmlProtocol").Args[0];
                Assert.Equal("Не указана маска таблиц", protocol);
                Assert.DoesNotContain(calls.Calls, c => c.Name == "CloseView");
            }
            finally
            {
                SvodApplication.IsWebClient = web;
            }
        }

        /// <summary>The view of the calculation by mask, a Svod view as well (the presenter shows its protocol on it in the web client).</summary>
        public interface IReportCalculateByMaskTestView : IReportCalculateByMaskView, Allabex.Svod.Views.UI.Abstract.IBaseSvodView
        {
        }
    }
}
