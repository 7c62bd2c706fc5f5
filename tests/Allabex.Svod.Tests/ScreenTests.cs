/*
 * Defines RecordingView, a DispatchProxy that stands in for any screen's view interface, and tests
 * that open administration, check-sum, dictionary-database and planner screens on it over the test
 * database. Each test loads its scripts, resolves or builds a model, resolves the matching
 * presenter and opens it on a RecordingView. User actions are then raised as view events or called
 * on the presenter. The test checks the database and the recorded view calls.
 */
using System.Reflection;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainModels.CheckSums;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.Planner;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Planner;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Admin;
using Allabex.Svod.DomainPresenters.Presenters.CheckSums;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Planner;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.Views.UI.CheckSums;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Allabex.Svod.Views.UI.Planner;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// A view of any screen interface: it keeps what the presenter sets on it and the calls the presenter
    /// makes (name and arguments); its methods do nothing else.
    /// </summary>
    public class RecordingView : DispatchProxy
    {
        /// <summary>
        /// Holds two kinds of entry: values set through property setters, keyed by property name,
        /// and the handlers the presenter subscribed, keyed by "event " plus the event name.
        /// </summary>
        readonly Dictionary<string, object> m_properties = new();

        /// <summary>
        /// Each member invoked on the view, in order, with its arguments. This covers methods,
        /// property gets and sets, and event subscriptions alike.
        /// </summary>
        public List<(string Name, object[] Args)> Calls { get; } = new();

        /// <summary>
        /// DispatchProxy.Create makes an object that implements T and derives from RecordingView.
        /// The same object is handed back twice: typed as T for the presenter and as RecordingView
        /// for the test.
        /// </summary>
        public static T Create<T>(out RecordingView view) where T : class
        {
            var proxy = Create<T, RecordingView>();
            view = (RecordingView)(object)proxy;
            return proxy;
        }

        /// <summary>Raises the view's event <paramref name="name"/> with the view as its sender, as the user's action does.</summary>
        public void Raise(string name, EventArgs args)
        {
            // An event with no subscriber gives a null handler, and nothing runs. The proxy itself
            // is passed as sender, so the presenter sees its own view.
            m_properties.TryGetValue("event " + name, out var handler);
            ((Delegate)handler)?.DynamicInvoke(this, args);
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            // Every member is recorded first, before any special handling. The add is made under a
            // lock on the list, so calls from several threads do not interleave.
            lock (Calls)
                Calls.Add((method.Name, args));
            // Event accessors are named add_X and remove_X, so add_BackgroundOperation gets the
            // key "event BackgroundOperation". Combine and Remove keep every subscriber, and
            // removing the last one leaves null.
            if (method.Name.StartsWith("add_") || method.Name.StartsWith("remove_"))
            {
                var key = "event " + method.Name.Substring(method.Name.IndexOf('_') + 1);
                m_properties.TryGetValue(key, out var handlers);
                m_properties[key] = method.Name.StartsWith("add_") ? Delegate.Combine((Delegate)handlers, (Delegate)args[0]) : Delegate.Remove((Delegate)handlers, (Delegate)args[0]);
                return null;
            }
            // A setter such as set_Text stores its value under "Text".
            if (method.Name.StartsWith("set_"))
            {
                m_properties[method.Name.Substring(4)] = args[0];
                return null;
            }
            // A getter returns what its setter stored. A property that was never set falls through
            // to the defaults below.
            if (method.Name.StartsWith("get_") && m_properties.TryGetValue(method.Name.Substring(4), out var value))
                return value;
            // Defaults: void gives null, Task gives a completed task, a value type gives its zero
            // value such as false or 0, and any other type gives null.
            var type = method.ReturnType;
            if (type == typeof(void))
                return null;
            if (type == typeof(Task))
                return Task.CompletedTask;
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
    }

    /// <summary>The screens of 031 opened with a view, over the schema their models read (031/sql).</summary>
    [Collection("ChooseBox")]
    public class ScreenTests(SvodDatabase db) : SvodScreens(db, answers: false)
    {
        [Fact]
        public async Task UserAdmin_BlocksTheUsersPickedAndShowsTheProtocol()
        {
            await LoadAsync("base_dictionary.sql", "user_admin.sql", "user_admin_list.sql");
            // Three users. The operation below blocks 501 and 503 only.
            await m_db.ExecuteAsync("insert into dbo.svod_user (link, login) values (501, 'ivanov'), (502, 'petrov'), (503, 'sidorov')");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            var model = new ModelProvider<UserAdmModel>(() => new UserAdmModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "SVOD_USER_LIST", identifier);
            var presenter = DomainProvider.ResolvePresenter<UserAdmPresenter>(m_db.DataSource, "SVOD_USER_LIST", identifier);
            var view = RecordingView.Create<IUserAdmView>(out var calls);
            presenter.Open(view, model, null);

            // Called on the presenter directly with the picked links. User 502 must stay
            // unblocked.
            presenter.BackgroundOperation(new ObjectGroupOperationEventArgs { OperationCode = "USER_LIST_BLOCK_USER", ObjectLinks = new List<int> { 501, 503 } });

            Assert.Equal(new[] { "ivanov|True", "petrov|False", "sidorov|True" },
                await m_db.QueryAsync("select login || '|' || case when user_blocked then 'True' else 'False' end from dbo.svod_user order by link"));
            // Exactly one protocol is shown, and it names both blocked logins.
            var protocol = (string)Assert.Single(calls.Calls, c => c.Name == "ShowHtmlProtocol").Args[0];
            Assert.Contains("ivanov", protocol);
            Assert.Contains("sidorov", protocol);
            // the list is shown again after the operation
            Assert.Contains(calls.Calls, c => c.Name == "RefreshView");
        }

        [Fact]
        public async Task UserTemplates_ASaveWithNothingChangedIsReportedToTheList()
        {
            await LoadAsync("base_dictionary.sql", "user_admin.sql", "user_admin_list.sql");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            var model = new ModelProvider<UserAdmModel>(() => new UserAdmModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "SVOD_USER_TEMPLATE_LIST", identifier);
            // The template list is read before Open, and nothing is changed before the save.
            await model.ReloadAsync(identifier);
            var presenter = DomainProvider.ResolvePresenter<UserAdmPresenter>(m_db.DataSource, "SVOD_USER_TEMPLATE_LIST", identifier);
            presenter.Open(RecordingView.Create<IUserAdmView>(out var calls), model, null);

            // the host's save command
            presenter.Save(null);

            // The save is reported to the view exactly once, through OnOutcomeSaved, with ErrorID
            // 0 even though there was nothing to write.
            var saved = Assert.Single(calls.Calls, c => c.Name == "OnOutcomeSaved");
            Assert.Equal(0, ((Allabex.Svod.Utils.Structures.SvodSaveResult)saved.Args[0]).ErrorID);
        }

        /// <summary>The check sums' view, an import view as well (the presenter listens to its import).</summary>
        public interface ICheckSumsImportView : ICheckSumsView, Allabex.Svod.Views.UI.Abstract.IBaseImportView
        {
        }

        [Fact]
        public async Task CheckSums_PuttingRulesIntoAGroupIsSavedAtOnce()
        {
            await LoadAsync("check_sums.sql");
            // Rules 601 to 603 and group 610, which already holds 601.
            await m_db.ExecuteAsync(@"insert into dbo.check_sum_rule (link_rule, entity_id, code) values (601, 'CHECK_SUMS', 'r1'), (602, 'CHECK_SUMS', 'r2'), (603, 'CHECK_SUMS', 'r3');
                insert into dbo.check_sum_group (link_group, entity_id, code, name) values (610, 'CHECK_SUMS', 'g', 'Группа');
                insert into dbo.check_sum_group_rule values (610, 601)");
            SynchronizationContext.SetSynchronizationContext(null);
            // CheckSumsModel is built by hand with its data source and identifier. ReadRules fills
            // it before the presenter opens it.
            var model = new CheckSumsModel { DataSource = m_db.DataSource, OutcomeIdentifier = new CheckSumsIdentifier("CHECK_SUMS", "Контрольные соотношения", null) };
            model.ReadRules(null);
            var presenter = DomainProvider.ResolvePresenter<CheckSumsPresenter>(m_db.DataSource, model.OutcomeIdentifier);
            // The proxy implements the combined interface, so the presenter can subscribe to its
            // import events as well.
            var view = RecordingView.Create<ICheckSumsImportView>(out var calls);
            presenter.Open(view, model, null);

            // Raising IncludeRulesInGroup with 601 and 603 must leave group 610 with exactly those
            // two rules. Rule 601 is not doubled, and 603 is written with no separate save call.
            calls.Raise("IncludeRulesInGroup", new IncludeRulesInGroupEventArgs { GroupLink = 610, RuleLinks = new List<int> { 601, 603 } });

            Assert.Equal(new[] { "601", "603" }, await m_db.QueryAsync("select link_rule from dbo.check_sum_group_rule where link_group = 610 order by link_rule"));
            // the list is read again after the save
            Assert.Contains(calls.Calls, c => c.Name == "RefreshView");
        }

        [Fact]
        public async Task DictionaryDatabase_UsersPickedOnceAreSavedWithTheDatabase()
        {
            await LoadAsync("base_dictionary.sql", "dictionary_database.sql");
            // Database 701 already lists user 501.
            await m_db.ExecuteAsync(@"insert into dbo.dictionary_database (link_database, name) values (701, 'Бухучет');
                insert into dbo.dictionary_database_user values (701, 501, 'ivanov', 'Иванов', null)");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new DictionaryDatabaseEditIdentifier { Link = 701 };
            var model = new ModelProvider<DictionaryDatabaseEditModel>(() => new DictionaryDatabaseEditModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            model.Build(null);
            var presenter = DomainProvider.ResolvePresenter<DictionaryDatabaseEditPresenter>(m_db.DataSource, identifier);
            var view = RecordingView.Create<IDictionaryDatabaseEditView>(out var calls);
            presenter.Open(view, model, null);

            // The picker hands back 501 again and a new user 502, as plain dictionaries keyed by
            // column name.
            var users = new Core.Collections.DictionaryList
            {
                new Dictionary<string, object> { ["LINK_USER"] = 501, ["LOGIN"] = "ivanov", ["FIO"] = "Иванов", ["NOTE"] = null },
                new Dictionary<string, object> { ["LINK_USER"] = 502, ["LOGIN"] = "petrov", ["FIO"] = "Петров", ["NOTE"] = "новый" }
            };
            // Save(null) must add 502 and keep 501 only once.
            presenter.OnValuesSelected(view, users, new BaseSelectModifyingContext { RelationID = "SVOD_USER_LIST" });
            presenter.Save(null);

            Assert.Equal(new[] { "501|ivanov", "502|petrov" },
                await m_db.QueryAsync("select link_user || '|' || loginame from dbo.dictionary_database_user where link_database = 701 order by link_user"));
            // The recorded calls must include SetEditState with true; the test does not check when
            // it came.
            Assert.Contains(calls.Calls, c => c.Name == "SetEditState" && (bool)c.Args[0]);
        }

        [Fact]
        public async Task DictionaryDatabase_ANewDatabaseSavedIsARecordOfTheDatabasesList()
        {
            await LoadAsync("base_dictionary.sql", "dictionary_database.sql");
            SynchronizationContext.SetSynchronizationContext(null);
            // as Svod.CreateDictionaryDatabase opens it
            var identifier = new DictionaryDatabaseEditIdentifier { Link = Allabex.Svod.Utils.Constants.SvodConstants.GetFakeLink() };
            // The editor starts on a link from GetFakeLink rather than on one of a stored
            // database.
            var model = new ModelProvider<DictionaryDatabaseEditModel>(() => new DictionaryDatabaseEditModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            model.Build(null);
            var presenter = DomainProvider.ResolvePresenter<DictionaryDatabaseEditPresenter>(m_db.DataSource, identifier);
            presenter.Open(RecordingView.Create<IDictionaryDatabaseEditView>(out _), model, null);
            // HeaderRow holds the edited database's fields. The name is set before each of the two
            // saves.
            model.HeaderRow["name"] = "Казна";

            presenter.Save(null);
            // saved again, the new database is updated (it was added twice)
            model.HeaderRow["name"] = "Казначейство";
            presenter.Save(null);

            // Only one row carries the final name. The DICTIONARY_DATABASE list from
            // base_dictionary_get holds that same link and name and nothing else, so the two saves
            // made one database.
            var saved = Assert.Single(await m_db.QueryAsync("select link_database || '|' || name from dbo.dictionary_database where name = 'Казначейство'"));
            Assert.Equal(new[] { saved }, await m_db.QueryAsync("select link || '|' || name from dbo.base_dictionary_get('DICTIONARY_DATABASE')"));
        }

        [Fact]
        public async Task Planner_CheckBeforeSaveNamesTheFormsWithAnAttributeLeftEmpty()
        {
            await LoadAsync("base_dictionary.sql", "planner.sql", "planner_edit.sql");
            // Schedule 801 has forms 7 and 8. Form 7 has a value for attribute 21, while form 8
            // has attribute 21 as null and attribute 22 as an empty string.
            await m_db.ExecuteAsync(@"insert into dbo.timing (link_timing, name) values (801, 'Квартальная отчетность');
                insert into dbo.timing_form (link_timing_form, link_timing, link_form) values (811, 801, 7), (812, 801, 8);
                insert into dbo.timing_form_attribute (link_timing_form, link_attribute, value) values (811, 21, 'да'), (812, 21, null), (812, 22, '')");
            SynchronizationContext.SetSynchronizationContext(null);
            var model = new PlannerEditModel { DataSource = m_db.DataSource, OutcomeIdentifier = new PlannerEditIdentifier { ScheduleLink = 801 } };
            model.Build(null);
            var presenter = DomainProvider.ResolvePresenter<PlannerEditPresenter>(m_db.DataSource, model.OutcomeIdentifier);
            var view = RecordingView.Create<IPlannerEditView>(out var calls);
            presenter.Open(view, model, null);

            // CheckBeforeSave is raised as the view fires it. The results come back through the
            // view's AfterCheck.
            calls.Raise("CheckBeforeSave", new Core.Views.Events.ViewEventArgs());

            // The first result is valid, and exactly one result follows it, for form 8. Null and
            // empty both count as not set, giving one message per attribute in attribute order.
            var results = (List<Allabex.Svod.Utils.Validation.ObjectValidateResult>)Assert.Single(calls.Calls, c => c.Name == "AfterCheck").Args[0];
            Assert.True(results[0].IsValid);
            var form = Assert.Single(results.Skip(1));
            Assert.False(form.IsValid);
            Assert.Equal(new[] { "Форма 8: не задано значение атрибута 21.", "Форма 8: не задано значение атрибута 22." }, form.Messages);
        }
    }
}
