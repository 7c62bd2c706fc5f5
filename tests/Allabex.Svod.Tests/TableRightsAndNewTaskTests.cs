/*
 * Two screen tests over the test database. The first applies a group operation to the column
 * rights of user 61 on table 3101 of form 31 and writes it back with ExportChanges. The second has
 * the new-task screen load the task attributes of a picked form. Each seeds its rows with SQL
 * after the fixtures, opens the presenter on a RecordingView and a model, raises view events by
 * name, and then checks the database or the model.
 */
using System.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Report.SavedForm;
using Allabex.Svod.DomainModels.User;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm;
using Allabex.Svod.Views.UI.Report;
using Allabex.Svod.Views.UI.Report.SavedForm;
using Allabex.Svod.DomainObjects.ModelIdentifiers.User;
using Allabex.Svod.DomainPresenters.Presenters.User;
using Allabex.Svod.Views.UI.User;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>Jobs of 031's screens: the rights of a user on the columns of one table of a form, the attributes of a new task.</summary>
    [Collection("ChooseBox")]
    public class TableRightsAndNewTaskTests(SvodDatabase db) : SvodScreens(db)
    {
        [Fact]
        public async Task UserFormTableRights_AGroupOperationSetsTheColumnsOfTheTableAndTheChangesAreWritten()
        {
            await LoadAsync("user_admin.sql", "user_form_rights.sql");
            // User 61 gets two tables of form 31 and three column rights, all false. The right on
            // table 3102 column 1 is the one that must stay False.
            await m_db.ExecuteAsync(@"delete from dbo.svod_user_table_access; delete from dbo.svod_user_column_access;
                insert into dbo.svod_user_table_access values (61, 31, 3101, false), (61, 31, 3102, false);
                insert into dbo.svod_user_column_access values (61, 3101, 1, false), (61, 3101, 2, false), (61, 3102, 1, false)");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new UserFormTableRightsIdentifier { FormLink = 31, TableLink = 3101, UserLink = 61 };
            // The presenter is resolved under the key ID_FORM_TABLE_ADDITIONAL_RIGHTS with the
            // identifier of user 61, form 31, table 3101.
            var presenter = DomainProvider.ResolvePresenter<UserFormTableRightsPresenter>(m_db.DataSource, "ID_FORM_TABLE_ADDITIONAL_RIGHTS", identifier);
            var model = new ModelProvider<UserFormTableRightsModel>(() => new UserFormTableRightsModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            // The model is built before the view opens, so its Outcome data already holds the
            // tables the group operation works on.
            model.Build(null);
            presenter.Open(RecordingView.Create<IUserFormTableRightsView>(out var calls), model, null);

            // The READ_ONLY operation sets IS_READ_ONLY to true on every row of Tables[1]. The
            // expected result shows this table holds only the columns of table 3101.
            calls.Raise("GroupOperation", new UserGroupOperationEventArgs { OperationCode = "READ_ONLY", Columns = new List<string> { "IS_READ_ONLY" }, Value = true,
                Tables = new[] { model.Outcome.Data.Tables[1] } });
            // The check below reads the database, so the change must be written by this event and
            // not only held in the model.
            calls.Raise("ExportChanges", new ViewEventArgs());

            Assert.Empty(m_box.Shown);
            Assert.Contains(calls.Calls, c => c.Name == "AfterGroupOperation");
            // initcap turns the boolean text into True or False to match the expected strings.
            // Ordering by the joined text gives 3101|1, 3101|2, 3102|1.
            Assert.Equal(new[] { "3101|1|True", "3101|2|True", "3102|1|False" }, await m_db.QueryAsync(
                "select link_table || '|' || link_column || '|' || initcap(is_read_only::text) from dbo.svod_user_column_access where link_user = 61 order by 1"));
        }

        [Fact]
        public async Task ReportNewTask_PickingAFormLoadsItsTaskAttributesWithTheirFirstValues()
        {
            await LoadAsync("unidict.sql", "base_dictionary.sql", "planner.sql", "route_agreement.sql", "report_task_list.sql", "report_svod_settings.sql", "load_data.sql", "form_task_attributes.sql");
            // Attribute 21 belongs only to form 31; attribute 22 belongs to forms 31 and 32.
            await m_db.ExecuteAsync(@"delete from dbo.svod_attribute; delete from dbo.report_form_attribute;
                insert into dbo.svod_attribute (link_attribute, code, name) values (21, 'VB', 'Вид бюджета'), (22, 'UR', 'Уровень');
                insert into dbo.report_form_attribute (link_form, link_attribute) values (31, 21), (31, 22), (32, 22)");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new ReportNewTaskIdentifier { BudgetLink = 1, OrganizationLink = 5 };
            var presenter = DomainProvider.ResolvePresenter<ReportNewTaskPresenter>(m_db.DataSource, "NEW", identifier);
            // Attribute 21 is given the first value 01. Attribute 22 has no default.
            var model = new ReportNewTaskModel(identifier) { DataSource = m_db.DataSource, DefaultAttributeValues = { [21] = "01" } };
            presenter.Open(RecordingView.Create<IReportNewTaskView>(out var calls), model, null);

            // This stands for picking form 31 on the screen.
            calls.Raise("LoadSvodSettingsData", new LoadSvodSettingsAdditionalData(31));

            Assert.Empty(m_box.Shown);
            Assert.Equal(31, Assert.Single(calls.Calls, c => c.Name == "AfterLoadSvodSettings").Args[0]);
            // Form 31's attributes come back as 21 then 22.
            Assert.Equal(new[] { 21, 22 }, model.GetTaskAttributes(31).Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["LINK_ATTRIBUTE"])));
            var edit = model.Outcome.Data.Tables[ReportNewTaskModel.GetAttributeEditTableName(31)];
            // The first edit row of form 31 holds the default 01 for attribute 21 and DBNull for
            // attribute 22, which has no default.
            Assert.Equal(new object[] { "01", DBNull.Value }, edit.Rows[0].ItemArray);
            // The attribute dictionary holds both seeded attributes.
            Assert.Equal(2, model.AttributesDictionary.Rows.Count);
        }
    }
}
