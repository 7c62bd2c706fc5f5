/*
 * Drives the universal-dictionary menu commands and several system-dictionary screens against a
 * real database, then checks what they opened, showed and saved. Each test seeds its tables with
 * LoadAsync and ExecuteAsync, and clears the synchronization context. It then either runs a task
 * or builds a model through ModelProvider and a presenter through DomainProvider, and opens the
 * presenter on a RecordingView. After one command it asserts on the database rows, on m_opened
 * (the screens the code under test opened) and on m_box.Shown (the message boxes). The two
 * template tests share LoadTemplateAsync for seeding and OpenTemplateAsync for building the edit
 * screen. The xUnit "ChooseBox" collection keeps these tests from running in parallel with other
 * classes of the same collection.
 */
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// The universal dictionaries' menu commands (Tasks/UniDictTasks.cs) and the system dictionaries of 031 not opened
    /// elsewhere (Presenters/Dictionary/SystemDictions: posts, attributes, the templates of the consolidation), over the
    /// schema their models read (031/sql).
    /// </summary>
    [Collection("ChooseBox")]
    public class DictionaryExchangeTests(SvodDatabase db) : SvodScreens(db, keepsOpened: true)
    {
        /// <summary>
        /// Opening a universal dictionary by its link must open exactly one viewing tab whose title
        /// is the name stored in dbo.unidict, not the code.
        /// </summary>
        [Fact]
        public async Task OpenUniDict_OpensTheDictionaryForViewingInATabUnderTheNameReadFromTheDatabase()
        {
            // Creates the universal-dictionary tables and functions the task reads before any row
            // is written.
            await LoadAsync("unidict.sql", "unidict_item.sql");
            // The delete runs before the insert so the test can be rerun on a database kept from
            // earlier runs without a duplicate-key failure on link 2101.
            await m_db.ExecuteAsync("delete from dbo.unidict where link_diction = 2101; insert into dbo.unidict (link_diction, code, name) values (2101, 'OKEI', 'ОКЕИ')");
            // Clears the thread's synchronization context, so work awaited inside the code under
            // test resumes on the thread pool instead of being posted to the test runner's
            // context.
            SynchronizationContext.SetSynchronizationContext(null);

            UniDictTasks.OpenUniDict(m_db.DataSource, 2101);

            // Exactly one screen must be opened, and it must be the item presenter; a second
            // opened screen or none fails here.
            var presenter = Assert.IsType<UniDictItemPresenter>(Assert.Single(m_opened));
            var identifier = (UniDictItemIdentifier)presenter.Identifier;
            Assert.Equal(2101, identifier.Link);
            // The menu command opens the dictionary read-only, so the identifier carries the View
            // mode rather than an editing one.
            Assert.Equal(Utils.Enums.UniDictIdentifierOpenMode.View, identifier.Mode);
            var frame = (FrameContext)presenter.ViewContext;
            Assert.Equal(Core.Views.Abstract.Frame.FrameType.MDIChild, frame.FrameType);
            // The seeded row has code 'OKEI' and name 'ОКЕИ'; the tab text must be the name.
            Assert.Equal("ОКЕИ", frame.FrameInfo.Text);
            // A successful open shows no message box at all.
            Assert.Empty(m_box.Shown);
        }

        /// <summary>
        /// A link with no row in dbo.unidict must open no screen and show one error box with the
        /// given caption.
        /// </summary>
        [Fact]
        public async Task OpenUniDict_ADictionaryNotInTheDatabaseOpensNothingAndShowsTheError()
        {
            await LoadAsync("unidict.sql", "unidict_item.sql");
            // Guarantees link 2199 is absent even if an earlier run left it behind.
            await m_db.ExecuteAsync("delete from dbo.unidict where link_diction = 2199");
            SynchronizationContext.SetSynchronizationContext(null);

            UniDictTasks.OpenUniDict(m_db.DataSource, 2199);

            Assert.Empty(m_opened);
            // Assert.Single also fails if more than one box is shown, so the error is reported
            // once.
            Assert.Equal("Ошибка при открытии справочника", Assert.Single(m_box.Shown).Caption);
        }

        /// <summary>
        /// A renamed record and a new record must both reach dbo.base_dictionary_row on one Save,
        /// and the model must be left with no pending changes.
        /// </summary>
        [Fact]
        public async Task Posts_ARenamedAndAnAddedPostAreSavedWithTheDictionary()
        {
            await LoadAsync("base_dictionary.sql");
            // The entity row is inserted with "on conflict do nothing" because dbo.svod_entity may
            // already hold DICTIONARY_POST. The two records 2201 and 2202 are inserted only after
            // the entity's old records are deleted.
            await m_db.ExecuteAsync(@"delete from dbo.base_dictionary_row where entity_id = 'DICTIONARY_POST';
                insert into dbo.svod_entity (entity_id, title, close_code) values ('DICTIONARY_POST', 'Должности', 'link') on conflict do nothing;
                insert into dbo.base_dictionary_row (link, entity_id, code, name) values (2201, 'DICTIONARY_POST', '01', 'Директор'), (2202, 'DICTIONARY_POST', '02', 'Бухгалтер')");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            // The factory builds the model, and ModelProvider resolves it for this data source,
            // relation and identifier, as the host would.
            var model = new ModelProvider<PostsDictionaryModel>(() => new PostsDictionaryModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "DICTIONARY_POST", identifier);
            // Reads the seeded records into model.Data before the presenter is opened over it.
            await model.ReloadAsync(identifier);
            var presenter = DomainProvider.ResolvePresenter<PostsDictionaryPresenter>(m_db.DataSource, "DICTIONARY_POST", identifier);
            var view = RecordingView.Create<IPostsDictionaryView>(out var calls);
            // Binds the presenter to the recorded view and the loaded model; the null view state
            // means nothing is restored.
            presenter.Open(view, model, null);

            // GetRecord finds the row by its link, so this edits record 2202 in place.
            model.GetRecord(2202)["name"] = "Главный бухгалтер";
            // The new row is given a code and name but no link; the save has to supply the link
            // itself.
            var added = model.Data.NewRow();
            added["code"] = "03";
            added["name"] = "Кассир";
            model.Data.Rows.Add(added);
            // Save is given a null argument and must still write every pending change.
            presenter.Save(null);

            // Ordered by code, the table must read 01 unchanged, 02 renamed and 03 added, with no
            // leftover or doubled row.
            Assert.Equal(new[] { "01|Директор", "02|Главный бухгалтер", "03|Кассир" },
                await m_db.QueryAsync("select code || '|' || name from dbo.base_dictionary_row where entity_id = 'DICTIONARY_POST' order by code"));
            // DataTable.GetChanges returns null only when no row is Added, Modified or Deleted, so
            // the save must have accepted the changes.
            Assert.Null(model.Data.GetChanges());
        }

        /// <summary>
        /// A new row carrying code '01', which record 2211 already has, must overwrite 2211's name
        /// instead of inserting a second '01'.
        /// </summary>
        [Fact]
        public async Task Posts_APostAddedWithTheCodeOfAnExistingOneChangesThatOneInsteadOfDoublingIt()
        {
            await LoadAsync("base_dictionary.sql");
            await m_db.ExecuteAsync(@"delete from dbo.base_dictionary_row where entity_id = 'DICTIONARY_POST';
                insert into dbo.svod_entity (entity_id, title, close_code) values ('DICTIONARY_POST', 'Должности', 'link') on conflict do nothing;
                insert into dbo.base_dictionary_row (link, entity_id, code, name) values (2211, 'DICTIONARY_POST', '01', 'Директор')");
            // Reset here for the same reason as in the other tests, before the model starts any
            // asynchronous load.
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            var model = new ModelProvider<PostsDictionaryModel>(() => new PostsDictionaryModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "DICTIONARY_POST", identifier);
            await model.ReloadAsync(identifier);
            var presenter = DomainProvider.ResolvePresenter<PostsDictionaryPresenter>(m_db.DataSource, "DICTIONARY_POST", identifier);
            // The recorded calls are discarded because this test checks only the database.
            presenter.Open(RecordingView.Create<IPostsDictionaryView>(out _), model, null);

            var added = model.Data.NewRow();
            added["code"] = "01";
            added["name"] = "Руководитель";
            model.Data.Rows.Add(added);
            presenter.Save(null);

            // One row, still with link 2211, now named 'Руководитель': the added row was merged
            // into the existing one by its code.
            Assert.Equal(new[] { "2211|01|Руководитель" },
                await m_db.QueryAsync("select link || '|' || code || '|' || name from dbo.base_dictionary_row where entity_id = 'DICTIONARY_POST'"));
        }

        /// <summary>
        /// The TRY_EDIT_ATTRIBUTE background operation must load the rows of the universal
        /// dictionary that the attribute refers to, hand them to the view, and keep them in the
        /// model.
        /// </summary>
        [Fact]
        public async Task Attributes_EditingAnAttributeGivesTheViewTheRowsOfItsUniversalDictionary()
        {
            await LoadAsync("base_dictionary.sql", "unidict.sql", "unidict_item.sql");
            // Dictionary 2301 gets two rows inserted in the order '14', '12', so the later check
            // shows that the read does not keep insertion order.
            await m_db.ExecuteAsync(@"delete from dbo.unidict where link_diction = 2301;
                insert into dbo.unidict (link_diction, code, name) values (2301, 'OKFS', 'ОКФС');
                insert into dbo.unidict_row (link_diction, code, name) values (2301, '14', 'Собственность субъектов'), (2301, '12', 'Федеральная собственность')");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            var model = new ModelProvider<AttributesDictionaryModel>(() => new AttributesDictionaryModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "DICTIONARY_ATTRIBUTE", identifier);
            var presenter = DomainProvider.ResolvePresenter<AttributesDictionaryPresenter>(m_db.DataSource, "DICTIONARY_ATTRIBUTE", identifier);
            var view = RecordingView.Create<IAttributesDictionaryView>(out var calls);
            presenter.Open(view, model, null);
            // A one-column table gives the presenter the attribute row it reads the dictionary
            // link from; LINK_DICTION is the only column it is given.
            var attributes = new DataTable();
            attributes.Columns.Add("LINK_DICTION", typeof(int));
            var row = attributes.Rows.Add(2301);
            // The operation code picks the branch in the presenter, and the attribute row travels
            // in Additional under "ROW".
            var args = new ObjectGroupOperationEventArgs { OperationCode = "TRY_EDIT_ATTRIBUTE", Additional = new Dictionary<string, object> { ["ROW"] = row } };

            // Runs the operation directly, so the result is checked without a grid or a background
            // thread.
            presenter.BackgroundOperation(args);

            // The view must be notified exactly once, and with the same args instance, so it can
            // read what the operation added to Additional.
            var shown = Assert.Single(calls.Calls, c => c.Name == "AfterBackgroundOperation");
            Assert.Same(args, shown.Args[0]);
            // The presenter returns the dictionary's rows in Additional under "DICTION" as a
            // DataSet; the first table holds them.
            var diction = (DataSet)args.Additional["DICTION"];
            // The expected '12', '14' is the reverse of the insertion order.
            Assert.Equal(new[] { "12", "14" }, diction.Tables[0].Rows.Cast<DataRow>().Select(r => r["code"].ToString()));
            // the rows are kept with the screen for the next attribute of the same dictionary
            Assert.True(model.Dictionaries.ContainsKey(2301));
        }

        /// <summary>
        /// Builds the template edit screen for the given identifier: the model is resolved and
        /// built synchronously with Build(null), then the presenter is opened on a recording view.
        /// The method awaits nothing, so its task is already complete when it returns. The tuple
        /// hands back the recorded calls so tests can check view calls.
        /// </summary>
        async Task<(SvodTemplateDictionaryEditPresenter Presenter, SvodTemplateDictionaryEditModel Model, RecordingView Calls)> OpenTemplateAsync(SvodTemplateDictionaryEditIdentifier identifier)
        {
            // Cleared before the model and presenter are made, as in every test of this class.
            SynchronizationContext.SetSynchronizationContext(null);
            var model = new ModelProvider<SvodTemplateDictionaryEditModel>(() => new SvodTemplateDictionaryEditModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            model.Build(null);
            var presenter = DomainProvider.ResolvePresenter<SvodTemplateDictionaryEditPresenter>(m_db.DataSource, identifier);
            var view = RecordingView.Create<ISvodTemplateDictionaryEditView>(out var calls);
            presenter.Open(view, model, null);
            return (presenter, model, calls);
        }

        /// <summary>
        /// Empties dbo.svod_template, then seeds template 2401 with one form, '0503737', and one
        /// user, 501. The copy test depends on 2401 being the only template.
        /// </summary>
        async Task LoadTemplateAsync()
        {
            await LoadAsync("base_dictionary.sql", "report_svod_settings.sql", "svod_template.sql");
            await m_db.ExecuteAsync(@"delete from dbo.svod_template;
                insert into dbo.svod_template (link_template, name, form_code) values (2401, 'Свод по школам', '0503737');
                insert into dbo.svod_template_form (link_template, form_code) values (2401, '0503737');
                insert into dbo.svod_template_user (link_template, link_user, loginame) values (2401, 501, 'ivanov')");
        }

        /// <summary>
        /// Picking forms and users, some of them already on the template, must store each one once,
        /// and the screen must enter its edit state.
        /// </summary>
        [Fact]
        public async Task SvodTemplate_TheFormsAndUsersPickedAreSavedOnceWithTheTemplate()
        {
            await LoadTemplateAsync();
            var (presenter, _, calls) = await OpenTemplateAsync(new SvodTemplateDictionaryEditIdentifier { Link = 2401 });

            // The relation "DICTIONARY_FORMS" routes the pick to the template's forms. '0503737'
            // is already stored, and '0503738' is new.
            presenter.OnValuesSelected(calls, new DictionaryList
            {
                new Dictionary<string, object> { ["CODE"] = "0503737" },
                new Dictionary<string, object> { ["CODE"] = "0503738" }
            }, new BaseSelectModifyingContext { RelationID = "DICTIONARY_FORMS" });
            // The relation "SVOD_USER_LIST" routes this pick to the users. User 501 is already
            // stored with a null post, and user 502 is new with a post.
            presenter.OnValuesSelected(calls, new DictionaryList
            {
                new Dictionary<string, object> { ["LINK_USER"] = 501, ["LOGIN"] = "ivanov", ["FIO"] = "Иванов", ["POST"] = null },
                new Dictionary<string, object> { ["LINK_USER"] = 502, ["LOGIN"] = "petrov", ["FIO"] = "Петров", ["POST"] = "Бухгалтер" }
            }, new BaseSelectModifyingContext { RelationID = "SVOD_USER_LIST" });
            // One save writes both picks.
            presenter.Save(null);

            // Two forms and no second '0503737' show that an already-present form is not added
            // again.
            Assert.Equal(new[] { "0503737", "0503738" }, await m_db.QueryAsync("select form_code from dbo.svod_template_form where link_template = 2401 order by form_code"));
            // concat_ws skips nulls, so user 501 with no post gives two fields, "501|ivanov",
            // while user 502 gives three fields, ending in "Бухгалтер".
            Assert.Equal(new[] { "501|ivanov", "502|petrov|Бухгалтер" },
                await m_db.QueryAsync("select concat_ws('|', link_user, loginame, post) from dbo.svod_template_user where link_template = 2401 order by link_user"));
            // A pick must switch the view into editing by calling SetEditState with true.
            Assert.Contains(calls.Calls, c => c.Name == "SetEditState" && (bool)c.Args[0]);
        }

        /// <summary>
        /// Opening with Link -1 and CopyLink 2401 must save a new template carrying 2401's forms.
        /// Saving that copy again must update it, not add another template.
        /// </summary>
        [Fact]
        public async Task SvodTemplate_ACopySavesANewTemplateWithTheFormsOfTheOneCopied()
        {
            await LoadTemplateAsync();
            var (presenter, model, _) = await OpenTemplateAsync(new SvodTemplateDictionaryEditIdentifier { Link = -1, CopyLink = 2401 });
            // The copy starts from 2401's data; renaming it lets the later query tell the two
            // templates apart by name.
            model.Outcome.Data.Tables[0].Rows[0]["NAME"] = "Свод (копия)";

            // The first save inserts the copy under a new link.
            presenter.Save(null);
            // saved again, the copy is updated (it was added twice)
            model.Outcome.Data.Tables[0].Rows[0]["NAME"] = "Свод по школам (копия)";
            // The second save must reach the row inserted by the first, so the final name replaces
            // the first one.
            presenter.Save(null);

            // The case expression prints the link only for 2401, because the copy's link is
            // generated. Exactly two rows are expected: the original and the copy with the second
            // name, each joined to form '0503737'.
            Assert.Equal(new[] { "2401|Свод по школам|0503737", "Свод по школам (копия)|0503737" },
                await m_db.QueryAsync(@"select concat_ws('|', case when t.link_template = 2401 then t.link_template end, t.name, f.form_code)
                    from dbo.svod_template t join dbo.svod_template_form f on f.link_template = t.link_template order by t.name"));
            // the templates' list (Svod.OpenSvodTemplatesDict) shows the new one
            Assert.Contains("Свод по школам (копия)", await m_db.QueryAsync("select name from dbo.base_dictionary_get('DICTIONARY_SVOD_TEMPLATES')"));
        }
    }
}
