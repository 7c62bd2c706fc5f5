/*
 * Saving an editable screen writes the rows deleted on it, a new record and changed values back to
 * the database. Each test runs scripts through LoadAsync and seeds rows with fixed links by raw
 * SQL. It then builds the model, resolves its presenter and opens the presenter on a recording
 * view. Finally it edits the model's tables directly, calls Save and reads the tables back with
 * QueryAsync. OpenUser does the opening for the three user and group tests. Every test clears the
 * synchronization context before it builds a model, so awaits inside the screens do not capture a
 * context that nothing in the test runs.
 */
using System.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Admin;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Admin;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>The save paths of 031's editable screens: records and rows deleted on the screen, a new group, a group's members.</summary>
    [Collection("ChooseBox")]
    public class EditableScreenSaveTests(SvodDatabase db) : SvodScreens(db, answers: false)
    {
        /// <summary>
        /// Record 2212 is deleted through the model and saved. Record 2211 must stay, both in the
        /// table and in the model once the model is read again.
        /// </summary>
        [Fact]
        public async Task Posts_ADeletedPostIsRemovedFromTheDictionary()
        {
            await LoadAsync("base_dictionary.sql");
            // The first delete clears rows that earlier tests may have left under this entity in
            // the shared database. With on conflict do nothing, the insert leaves alone an entity
            // row the script already made. Links 2211 and 2212 are fixed so the record can be
            // found by its link.
            await m_db.ExecuteAsync(@"delete from dbo.base_dictionary_row where entity_id = 'DICTIONARY_POST';
                insert into dbo.svod_entity (entity_id, title, close_code) values ('DICTIONARY_POST', 'Должности', 'link') on conflict do nothing;
                insert into dbo.base_dictionary_row (link, entity_id, code, name) values (2211, 'DICTIONARY_POST', '01', 'Директор'), (2212, 'DICTIONARY_POST', '02', 'Бухгалтер')");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            // The entity id DICTIONARY_POST and this identifier are also passed to the presenter,
            // so the model and the presenter name the same dictionary.
            var model = new ModelProvider<PostsDictionaryModel>(() => new PostsDictionaryModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "DICTIONARY_POST", identifier);
            // The model is read before Open, because GetRecord(2212) further down finds the record
            // only among rows already read.
            await model.ReloadAsync(identifier);
            var presenter = DomainProvider.ResolvePresenter<PostsDictionaryPresenter>(m_db.DataSource, "DICTIONARY_POST", identifier);
            presenter.Open(RecordingView.Create<IPostsDictionaryView>(out _), model, null);

            model.GetRecord(2212).Delete();
            presenter.Save(null);

            // Rows come back as code|name ordered by code, so the one expected string shows that
            // 02 is gone and 01 is kept.
            Assert.Equal(new[] { "01|Директор" }, await m_db.QueryAsync("select code || '|' || name from dbo.base_dictionary_row where entity_id = 'DICTIONARY_POST' order by code"));
            // Reading again checks that the model sees the deletion too, not only the table: one
            // row must be left.
            await model.ReloadAsync(identifier);
            Assert.Single(model.Data.Rows);
        }

        /// <summary>The user screen (UserPresenter2) opened for <paramref name="identifier"/>, as Svod.OpenUser opens it.</summary>
        (UserPresenter2 Presenter, UserModel2 Model, RecordingView Calls) OpenUser(UserIdentifier identifier)
        {
            SynchronizationContext.SetSynchronizationContext(null);
            // The model is made directly rather than through ModelProvider, and the same
            // identifier reaches both the model and the presenter.
            var model = new UserModel2 { DataSource = m_db.DataSource, OutcomeIdentifier = identifier };
            var presenter = DomainProvider.ResolvePresenter<UserPresenter2>(m_db.DataSource, identifier);
            // The recorded calls are returned for callers that check what the presenter did to the
            // view.
            presenter.Open(RecordingView.Create<IUserView2>(out var calls), model, null);
            return (presenter, model, calls);
        }

        /// <summary>
        /// User 541 belongs to groups 548 and 549. Taking 548 away on the screen and saving must
        /// leave only 549.
        /// </summary>
        [Fact]
        public async Task User_AGroupTakenAwayIsLeftOnSave()
        {
            await LoadAsync("user_admin.sql");
            await m_db.ExecuteAsync(@"insert into dbo.svod_user (link, login, name, user_type) values (541, 'petrov', 'Петров', 0), (548, 'plan2', 'План', 2), (549, 'buh2', 'Бух', 2);
                insert into dbo.svod_user_group values (541, 548), (541, 549)");
            var (presenter, model, _) = OpenUser(new UserIdentifier { UserLink = 541 });
            // DataTable.Select filters the model's rows. Indexing [0] throws, failing the test at
            // once, if the screen did not load the membership.
            model.TabUserGroups.Select("link_group = 548")[0].Delete();
            presenter.Save(null);
            Assert.Equal(new[] { "549" }, await m_db.QueryAsync("select link_group from dbo.svod_user_group where link_user = 541 order by 1"));
        }

        [Fact]
        public async Task CreateGroup_TheNewEntryIsSavedAsAGroup()
        {
            await LoadAsync("user_admin.sql");
            // Removes a group left by an earlier run, so the final query can only find the row
            // this save writes.
            await m_db.ExecuteAsync("delete from dbo.svod_user where login = 'newgrp'");
            // Svod.CreateGroup: a new (negative) link of the kind Group; the screen fills the record
            var (presenter, model, _) = OpenUser(new UserIdentifier { UserLink = -5, NewUserType = Allabex.Svod.Utils.Enums.UserTypes.Group });
            // Rows.Add with no values appends a row of defaults. The record is then filled by
            // hand, without a user_type.
            var row = model.TabUser.Rows.Add();
            row["login"] = "newgrp";
            row["name"] = "Новая группа";
            presenter.Save(null);
            // The row was given no user_type, so the 2 read back comes from NewUserType = Group on
            // the identifier.
            Assert.Equal(new[] { "2" }, await m_db.QueryAsync("select user_type from dbo.svod_user where login = 'newgrp'"));
        }

        /// <summary>
        /// Group 568 starts with member 562. Picking 561 and removing 562 before a single save must
        /// leave 561 as the only member.
        /// </summary>
        [Fact]
        public async Task Group_AMemberPickedIsAddedAndAMemberTakenAwayLeavesTheGroup()
        {
            await LoadAsync("user_admin.sql");
            await m_db.ExecuteAsync(@"insert into dbo.svod_user (link, login, name, user_type) values (561, 'u561', 'Иванова', 0), (562, 'u562', 'Орлов', 0), (568, 'g568', 'Группа', 2);
                insert into dbo.svod_user_group values (562, 568)");
            var (presenter, model, _) = OpenUser(new UserIdentifier { UserLink = 568 });
            // Plays the user picker's answer: one picked row, whose keys are upper-case column
            // names, under the relation SVOD_USER_LIST.
            presenter.OnValuesSelected(null, new Core.Collections.DictionaryList { new Dictionary<string, object> { ["LINK_USER"] = 561, ["LOGIN"] = "u561", ["FIO"] = "Иванова", ["NOTE"] = null } },
                new BaseSelectModifyingContext { RelationID = "SVOD_USER_LIST" });
            // A group's members are edited in TabRoleStructure. A user's groups, in the test
            // above, are edited in TabUserGroups.
            model.TabRoleStructure.Select("link_user = 562")[0].Delete();
            presenter.Save(null);
            Assert.Equal(new[] { "561" }, await m_db.QueryAsync("select link_user from dbo.svod_user_group where link_group = 568 order by 1"));
        }
        /// <summary>
        /// Schedule 1401 has users 77 and 78, forms 1411 and 1412, and one attribute per form. A
        /// single save has to carry deletions in three tables and one update.
        /// </summary>
        [Fact]
        public async Task PlannerEdit_AUserAndAFormRemovedAreDeletedAndAChangedValueUpdated()
        {
            await LoadAsync("base_dictionary.sql", "planner.sql", "planner_edit.sql");
            // All four timing tables are emptied, so the join in the final check sees only the
            // rows seeded here.
            await m_db.ExecuteAsync(@"delete from dbo.timing; delete from dbo.timing_form; delete from dbo.timing_form_attribute; delete from dbo.timing_user;
                insert into dbo.timing (link_timing, code, name) values (1401, 'Q1', 'Квартальная');
                insert into dbo.timing_user values (1401, 77), (1401, 78); insert into dbo.timing_form (link_timing_form, link_timing, link_form) values (1411, 1401, 31), (1412, 1401, 32);
                insert into dbo.timing_form_attribute (link_timing_form, link_attribute, value) values (1411, 5, 'ГРБС'), (1412, 5, 'ПБС')");
            SynchronizationContext.SetSynchronizationContext(null);
            var model = new Allabex.Svod.DomainModels.Planner.PlannerEditModel { DataSource = m_db.DataSource, OutcomeIdentifier = new Allabex.Svod.DomainObjects.ModelIdentifiers.Planner.PlannerEditIdentifier { ScheduleLink = 1401 } };
            // This model is read with Build instead of ReloadAsync.
            model.Build(null);
            var editor = DomainProvider.ResolvePresenter<Allabex.Svod.DomainPresenters.Presenters.Planner.PlannerEditPresenter>(m_db.DataSource, model.OutcomeIdentifier);
            editor.Open(RecordingView.Create<Allabex.Svod.Views.UI.Planner.IPlannerEditView>(out _), model, null);

            model.ScheduleUsers.Select("link_user = 78")[0].Delete();
            model.ScheduleForms.Select("link_timing_form = 1412")[0].Delete();
            // The attribute row of form 1412 is deleted on its own, alongside the deletion of the
            // form row.
            model.ScheduleFormsAttributes.Select("link_timing_form = 1412")[0].Delete();
            // The remaining attribute, of form 1411, gets a new value, which the save must write
            // as an update.
            model.ScheduleFormsAttributes.Select("link_timing_form = 1411")[0]["value"] = "РБС";
            editor.Save(null);

            // The join gives one string per user, form and attribute of schedule 1401. Only
            // 77|31|РБС comes out if all three deletions and the update were saved. If user 78
            // were kept, for example, a second row would appear.
            Assert.Equal(new[] { "77|31|РБС" }, await m_db.QueryAsync(@"select u.link_user || '|' || f.link_form || '|' || a.value
                from dbo.timing_user u join dbo.timing_form f using (link_timing) join dbo.timing_form_attribute a using (link_timing_form) where link_timing = 1401"));
        }
        /// <summary>
        /// Schedule 57 links users 571 and 572. Removing 572 and saving must leave one link.
        /// </summary>
        [Fact]
        public async Task UserWorkingShedule_AUserRemovedFromAScheduleIsDeleted()
        {
            await LoadAsync("user_admin.sql", "user_working_schedule.sql");
            await m_db.ExecuteAsync(@"delete from dbo.user_working_link; insert into dbo.svod_user (link, login, name) values (571, 'u571', 'Иванов'), (572, 'u572', 'Петров');
                insert into dbo.user_working_schedule (link, name) values (57, 'Дневная смена'); insert into dbo.user_working_link values (57, 571), (57, 572)");
            SynchronizationContext.SetSynchronizationContext(null);
            // This screen is resolved with the data source alone and read with a null identifier.
            var model = new ModelProvider<UserWorkingSheduleModel>(() => new UserWorkingSheduleModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource);
            await model.ReloadAsync(null);
            var presenter = DomainProvider.ResolvePresenter<UserWorkingShedulePresenter>(m_db.DataSource);
            presenter.Open(RecordingView.Create<IUserWorkingSheduleView>(out _), model, null);

            model.Links.Select("link_user = 572")[0].Delete();
            presenter.Save(null);

            // Links come back as owner|user, and only 57|571 may remain.
            Assert.Equal(new[] { "57|571" }, await m_db.QueryAsync("select link_owner || '|' || link_user from dbo.user_working_link order by 1"));
        }
        /// <summary>
        /// Profile 2601 has forms F1 and F2 and one period. Deleting F2 and the period, then
        /// saving, must leave F1 and no period.
        /// </summary>
        [Fact]
        public async Task DataBaseSyncProfile_AFormAndAPeriodRemovedAreDeleted()
        {
            await LoadAsync("base_dictionary.sql", "db_sync_profile.sql");
            await m_db.ExecuteAsync(@"delete from dbo.db_sync_profile; delete from dbo.db_sync_profile_form; delete from dbo.db_sync_profile_period;
                insert into dbo.db_sync_profile (link_sync_profile, name) values (2601, 'Район');
                insert into dbo.db_sync_profile_form values (2601, 'F1', 'Форма 1'), (2601, 'F2', 'Форма 2'); insert into dbo.db_sync_profile_period values (2601, 2025, 1, 4)");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new Allabex.Svod.DomainObjects.ModelIdentifiers.Schedule.DataBaseSyncProfileIdentifier { SyncProfileLink = 2601 };
            var model = new ModelProvider<Allabex.Svod.DomainModels.Schedule.DataBaseSyncProfileModel>(() => new Allabex.Svod.DomainModels.Schedule.DataBaseSyncProfileModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            await model.ReloadAsync(identifier);
            var presenter = DomainProvider.ResolvePresenter<Allabex.Svod.DomainPresenters.Presenters.Schedule.DataBaseSyncProfilePresenter>(m_db.DataSource, identifier);
            presenter.Open(RecordingView.Create<Allabex.Svod.Views.UI.Schedule.IDataBaseSyncProfileView>(out _), model, null);

            model.Forms.Select("code_form = 'F2'")[0].Delete();
            // The seeded period is the only row of Periods, so Rows[0] is that period.
            model.Periods.Rows[0].Delete();
            presenter.Save(null);

            Assert.Equal(new[] { "F1" }, await m_db.QueryAsync("select code_form from dbo.db_sync_profile_form where link_sync_profile = 2601"));
            // The query is limited to this profile's link, and no period row may remain.
            Assert.Empty(await m_db.QueryAsync("select \"year\"::text from dbo.db_sync_profile_period where link_sync_profile = 2601"));
        }
    }
}
