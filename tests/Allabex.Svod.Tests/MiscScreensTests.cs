/*
 * Tests that open screens of 031 against the test database and check what the screens save or
 * show. Each test loads the SQL scripts its model reads and seeds its own rows, then builds the
 * model and resolves its presenter. It opens the presenter on a RecordingView that records every
 * call made on the view. The test then raises view events, or calls OnValuesSelected and Save as
 * the picking dialogs and buttons would. Finally it asserts on the database rows, the model's
 * tables, the recorded view calls, and m_box.Shown, which must stay empty when no message box is
 * expected.
 */
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Heat;
using Allabex.Svod.DomainModels.Dictionary.RRO;
using Allabex.Svod.DomainModels.Schedule;
using Allabex.Svod.DomainModels.Selection;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.Heat;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Schedule;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Selection;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Heat;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.RRO;
using Allabex.Svod.DomainPresenters.Presenters.Options;
using Allabex.Svod.DomainPresenters.Presenters.Schedule;
using Allabex.Svod.DomainPresenters.Presenters.Selection;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Heat;
using Allabex.Svod.Views.UI.Dictionary.RRO;
using Allabex.Svod.Views.UI.Schedule;
using Allabex.Svod.Views.UI.Selection;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// The other screens of 031 opened with a view, over the schema their models read (031/sql): the heat
    /// tariffs' orders and protocols, the regulatory acts of the registers of expenditure obligations, the
    /// result of a selection, the settings of a form of an approval route, the profile of the synchronisation
    /// of the databases and the user's numeric options.
    /// </summary>
    [Collection("ChooseBox")]
    public class MiscScreensTests(SvodDatabase db) : SvodScreens(db)
    {
        /// <summary>
        /// Writes content to a file with the given name and returns its path. Each call gets a
        /// fresh directory under the temp path, named by a new GUID, so two calls may use the same
        /// file name without overwriting each other.
        /// </summary>
        static string TempFile(string name, byte[] content)
        {
            var directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            var path = Path.Combine(directory, name);
            File.WriteAllBytes(path, content);
            return path;
        }

        [Fact]
        public async Task HeatPrikazEdit_TheProtocolPickedAndTheFileAddedAreSavedWithTheOrder()
        {
            // Only the heat script is loaded here; the order table and the protocol table are
            // emptied, so order 2101 is the only row the model can read.
            await LoadAsync("heat.sql");
            await m_db.ExecuteAsync(@"delete from dbo.heat_prikaz; delete from dbo.heat_protocol;
                insert into dbo.heat_prikaz (link_prikaz, number, date) values (2101, '15-т', '2026-03-01')");
            // Clears any synchronization context the test runner installed, so continuations in
            // the presenter's code are not posted back to it; every test below does this before
            // opening a screen.
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new HeatPrikazIdentifier { LinkPrikaz = 2101 };
            // The model is resolved for the identifier of order 2101 and built before the
            // presenter is opened on it; the presenter is resolved separately for the same
            // identifier.
            var model = new ModelProvider<DictionaryHeatPrikazEditModel>(() => new DictionaryHeatPrikazEditModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            model.Build(null);
            var presenter = DomainProvider.ResolvePresenter<DictionaryHeatPrikazEditPresenter>(m_db.DataSource, identifier);
            var view = RecordingView.Create<IDictionaryHeatPrikazEditView>(out var calls);
            presenter.Open(view, model, null);

            // Adds one four-byte file, as the view's add-file event would; the last assertion
            // expects length(data) to be 4, the size of this content, under the order's link 2101.
            calls.Raise("AddFile", new HeatPrikazAddFileEventArgs { Pathes = new[] { TempFile("tarif.pdf", new byte[] { 0x25, 0x50, 0x44, 0x46 }) } });
            // Picking a protocol, as the selection dialog for relation PROTOCOL returns it:
            // LINK_PROTOCOL 2201, NUMBER 7 and DATE 2026-02-20 are copied onto the order, while
            // the order's own number stays 15-т.
            presenter.OnValuesSelected(view, new DictionaryList
            {
                new SerializableDictionary<string> { ["LINK_PROTOCOL"] = 2201, ["NUMBER"] = "7", ["DATE"] = new DateTime(2026, 2, 20) }
            }, new BaseSelectModifyingContext { RelationID = "PROTOCOL" });
            // Only this Save writes to the database; the assertions below read back both the
            // order's row and the row of its file.
            presenter.Save(null);

            Assert.Empty(m_box.Shown);
            // The order's number, link_protocol, number_protocol and date_protocol joined by '|',
            // so one string checks all four columns; 2026-02-20 comes from the DATE picked above.
            Assert.Equal(new[] { "15-т|2201|7|2026-02-20" },
                await m_db.QueryAsync("select number || '|' || link_protocol || '|' || number_protocol || '|' || to_char(date_protocol, 'YYYY-MM-DD') from dbo.heat_prikaz"));
            Assert.Equal(new[] { "2101|tarif.pdf|4" }, await m_db.QueryAsync("select link_prikaz || '|' || file_name || '|' || length(data) from dbo.heat_prikaz_file"));
        }

        [Fact]
        public async Task HeatProtocolEdit_ANewProtocolIsAddedWithTheFilesAttached()
        {
            await LoadAsync("base_dictionary.sql", "heat.sql");
            await m_db.ExecuteAsync("delete from dbo.heat_protocol");
            SynchronizationContext.SetSynchronizationContext(null);
            // Link -1 opens the editor on a protocol that is not yet in the database.
            var identifier = new HeatProtocolEditIdentifier { LinkProtocol = -1 };
            var model = new ModelProvider<DictionaryHeatProtocolEditModel>(() => new DictionaryHeatProtocolEditModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            model.Build(null);
            var presenter = DomainProvider.ResolvePresenter<DictionaryHeatProtocolEditPresenter>(m_db.DataSource, identifier);
            var view = RecordingView.Create<IDictionaryHeatProtocolEditView>(out var calls);
            presenter.Open(view, model, null);
            // A number is set before the first Save, which adds the protocol.
            model.Description["number"] = "1";

            // Two files, of two bytes and one byte, attached before either Save.
            calls.Raise("AddFile", new HeatProtocolAddFileEventArgs { Pathes = new[] { TempFile("a.doc", new byte[] { 1, 2 }), TempFile("b.doc", new byte[] { 3 }) } });
            presenter.Save(null);
            // saved again, the new protocol is updated and its files kept once (they were added twice)
            model.Description["number"] = "12";
            // The second Save must update the row the first one added; Assert.Single below fails
            // if it inserted a second protocol.
            presenter.Save(null);

            Assert.Empty(m_box.Shown);
            // The link the database gave the new protocol; the file rows are expected under it,
            // ordered by file name.
            var link = Assert.Single(await m_db.QueryAsync("select link_protocol from dbo.heat_protocol"));
            Assert.Equal(new[] { link + "|a.doc", link + "|b.doc" }, await m_db.QueryAsync("select link_protocol || '|' || file_name from dbo.heat_protocol_file order by file_name"));
            // the protocols' list (SVOD_HEAT_PROTOCOL) has it
            Assert.Equal(new[] { link }, await m_db.QueryAsync("select link from dbo.base_dictionary_get('SVOD_HEAT_PROTOCOL')"));
        }

        [Fact]
        public async Task RRONpa_PickingAnOrganizationSavesItForTheActAtOnceWithItsName()
        {
            // The dictionary, both organisation scripts and the acts' script are loaded;
            // organization 2301 is the only organisation left in the table.
            await LoadAsync("base_dictionary.sql", "org_rubp.sql", "org_egrul.sql", "rro_npa.sql");
            await m_db.ExecuteAsync(@"delete from dbo.rro_npa_organization; delete from dbo.organization;
                insert into dbo.organization (link_organization, code, name) values (2301, '010', 'Финансовое управление')");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            // The entity id DICTIONARY_RRO_FED_NPA selects which dictionary the generic model
            // reads; the presenter below is resolved with the same id and identifier.
            var model = new ModelProvider<DictionaryRRONpaModel>(() => new DictionaryRRONpaModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "DICTIONARY_RRO_FED_NPA", identifier);
            // This model is filled by ReloadAsync rather than Build.
            await model.ReloadAsync(identifier);
            var presenter = DomainProvider.ResolvePresenter<DictionaryRRONpaPresenter>(m_db.DataSource, "DICTIONARY_RRO_FED_NPA", identifier);
            var view = RecordingView.Create<IDictionaryRRONpaView>(out _);
            presenter.Open(view, model, null);
            // the act's row as the list shows it
            var acts = new DataTable();
            acts.Columns.Add("LINK_DICTION_ROW_HISTORY", typeof(int));
            acts.Columns.Add("LINK_ORGANIZATION", typeof(int));
            acts.Columns.Add("ORG_NAME", typeof(string));
            // Act 2311 with no organisation yet; AcceptChanges leaves the row Unchanged, as a row
            // freshly read into the list would be.
            var act = acts.Rows.Add(2311, null, null);
            acts.AcceptChanges();

            // The organisation is picked for the current row through relation LINK_ORGANIZATION,
            // and no Save is called: the assertions show the link is written to
            // rro_npa_organization at once, ORG_NAME is filled from the organization table, and
            // the row is Unchanged again.
            presenter.OnValuesSelected(view, new DictionaryList { new SerializableDictionary<string> { ["LINK_ORGANIZATION"] = 2301 } },
                new BaseSelectModifyingContext { RelationID = "LINK_ORGANIZATION", Current = act });

            Assert.Equal(new[] { "2311|2301" }, await m_db.QueryAsync("select link_diction_row_history || '|' || link_organization from dbo.rro_npa_organization"));
            Assert.Equal("Финансовое управление", act["ORG_NAME"]);
            Assert.Equal(DataRowState.Unchanged, act.RowState);
        }

        [Fact]
        public async Task SelectionResult_OpeningShowsTheRowsOfTheSelectionInTheirOrder()
        {
            await LoadAsync("selection_result.sql");
            // Rows of selection 2401 are inserted with row_order 2 before row_order 1, and a row
            // of selection 2402 is added; only the two rows of 2401 may be read, ordered by
            // row_order.
            await m_db.ExecuteAsync(@"delete from dbo.selection_result;
                insert into dbo.selection_result (link_select, row_order, code, name, value) values
                    (2401, 2, '0702', 'Общее образование', '150'), (2401, 1, '0701', 'Дошкольное образование', '90'), (2402, 1, '0801', 'Культура', '30')");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new SelectionResultIdentifier { SelectionLink = 2401 };
            var model = new ModelProvider<SelectionResultModel>(() => new SelectionResultModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            model.Build(null);
            var presenter = DomainProvider.ResolvePresenter<SelectionResultPresenter>(m_db.DataSource, identifier);
            var view = RecordingView.Create<ISelectionResultView>(out var calls);

            // Opening alone loads the rows and asks the view to show itself; no event is raised.
            presenter.Open(view, model, null);

            Assert.Contains(calls.Calls, c => c.Name == "ShowView");
            // Ordered by row_order the rows are 0701|90 then 0702|150, the reverse of their
            // insertion order; the row of 2402 is absent.
            Assert.Equal(new[] { "0701|90", "0702|150" }, model.Data.Rows.Cast<DataRow>().Select(r => r["code"] + "|" + r["value"]));
        }

        [Fact]
        public async Task RouteAgreementFormNastr_GivesEachTableOfTheFormItsRowAndTakesTheCodesPickedOnce()
        {
            await LoadAsync("report_svod_settings.sql", "route_agreement.sql");
            // Form 31 has tables 2721 and 2722. Only table 2721 has a setting row, 2731, and that
            // row already holds code 0100 in route_agreement_form_type_object.
            await m_db.ExecuteAsync(@"delete from dbo.route_agreement; delete from dbo.report_form_table;
                insert into dbo.route_agreement (link_route_agreement, name) values (2701, 'Согласование');
                insert into dbo.route_agreement_form (link_route_agreement_form, link_route_agreement, link_form) values (2711, 2701, 31);
                insert into dbo.report_form_table (link_table, link_form, code, name, link_diction_sidewall) values (2721, 31, '1', 'Доходы', 1001), (2722, 31, '2', 'Расходы', 1002);
                insert into dbo.route_agreement_form_type (link_route_agreement_form_type_link, link_route_agreement, link_route_agreement_form, link_table) values (2731, 2701, 2711, 2721);
                insert into dbo.route_agreement_form_type_object values (2731, '0100')");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new Allabex.Svod.DomainObjects.ModelIdentifiers.RouteAgreement.RouteAgreementFormNastrIdentifier { FormLink = 31, RouteAgreementLink = 2701, RouteAgreementFormLink = 2711 };
            var model = new ModelProvider<Allabex.Svod.DomainModels.RouteAgreement.RouteAgreementFormNastrModel>(() => new Allabex.Svod.DomainModels.RouteAgreement.RouteAgreementFormNastrModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            model.Build(null);
            var presenter = DomainProvider.ResolvePresenter<Allabex.Svod.DomainPresenters.Presenters.RouteAgreement.RouteAgreementFormNastrPresenter>(m_db.DataSource, identifier);
            var view = RecordingView.Create<Allabex.Svod.Views.UI.RouteAgreement.IRouteAgreementFormNastrView>(out _);
            presenter.Open(view, model, null);

            // the table with no setting yet has a new (negative) row of its own
            var types = model.Types.Rows.Cast<DataRow>().OrderBy(r => Convert.ToInt32(r["link_table"])).ToList();
            Assert.Equal(new[] { 2721, 2722 }, types.Select(r => Convert.ToInt32(r["link_table"])));
            // Table 2722 has no stored setting, so the model gives it a row with a negative link.
            Assert.True(Convert.ToInt32(types[1]["link_route_agreement_form_type_link"]) < 0);

            // 0100 is picked again together with the new 0200 for the row of table 2721; the
            // result must hold 0100 once.
            presenter.OnValuesSelected(view, new DictionaryList
            {
                new SerializableDictionary<string> { ["CODE"] = "0100" },
                new SerializableDictionary<string> { ["CODE"] = "0200" }
            }, new BaseSelectModifyingContext { RelationID = "UNIDICT_SELECT", Current = types[0] });

            // Both codes hang on the stored link 2731: the existing 0100 is kept once and 0200 is
            // added, with nothing duplicated.
            Assert.Equal(new[] { "2731|0100", "2731|0200" }, model.NastrData.Rows.Cast<DataRow>().Select(r => r["link_route_agreement_form_type_link"] + "|" + r["code"]));
        }

        [Fact]
        public async Task RouteAgreementFormNastr_TakesACodePickedWithAnApostrophe()
        {
            await LoadAsync("report_svod_settings.sql", "route_agreement.sql");
            // The same route and form with only table 2721 and its setting row 2731, which has no
            // codes yet.
            await m_db.ExecuteAsync(@"delete from dbo.route_agreement; delete from dbo.report_form_table;
                insert into dbo.route_agreement (link_route_agreement, name) values (2701, 'Согласование');
                insert into dbo.route_agreement_form (link_route_agreement_form, link_route_agreement, link_form) values (2711, 2701, 31);
                insert into dbo.report_form_table (link_table, link_form, code, name, link_diction_sidewall) values (2721, 31, '1', 'Доходы', 1001);
                insert into dbo.route_agreement_form_type (link_route_agreement_form_type_link, link_route_agreement, link_route_agreement_form, link_table) values (2731, 2701, 2711, 2721)");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new Allabex.Svod.DomainObjects.ModelIdentifiers.RouteAgreement.RouteAgreementFormNastrIdentifier { FormLink = 31, RouteAgreementLink = 2701, RouteAgreementFormLink = 2711 };
            var model = new ModelProvider<Allabex.Svod.DomainModels.RouteAgreement.RouteAgreementFormNastrModel>(() => new Allabex.Svod.DomainModels.RouteAgreement.RouteAgreementFormNastrModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            model.Build(null);
            var presenter = DomainProvider.ResolvePresenter<Allabex.Svod.DomainPresenters.Presenters.RouteAgreement.RouteAgreementFormNastrPresenter>(m_db.DataSource, identifier);
            var view = RecordingView.Create<Allabex.Svod.Views.UI.RouteAgreement.IRouteAgreementFormNastrView>(out _);
            presenter.Open(view, model, null);

            // The picked code contains an apostrophe; the assertion below expects it stored in
            // NastrData exactly as given.
            presenter.OnValuesSelected(view, new DictionaryList { new SerializableDictionary<string> { ["CODE"] = "01'А" } },
                new BaseSelectModifyingContext { RelationID = "UNIDICT_SELECT", Current = model.Types.Rows[0] });

            Assert.Equal(new[] { "2731|01'А" }, model.NastrData.Rows.Cast<DataRow>().Select(r => r["link_route_agreement_form_type_link"] + "|" + r["code"]));
        }

        /// <summary>The editor of the synchronisation profile 2501, whose remote database is <paramref name="database"/> on this server.</summary>
        async Task<(DataBaseSyncProfilePresenter Presenter, DataBaseSyncProfileModel Model, RecordingView Calls)> OpenSyncProfileAsync(string server, string database)
        {
            // The scripts of the dictionary, the profile, the remote side and the universal
            // dictionaries are loaded; the profile and its forms are reseeded with profile 2501
            // and one form.
            await LoadAsync("base_dictionary.sql", "db_sync_profile.sql", "db_sync_profile_remote.sql", "unidict.sql");
            await m_db.ExecuteAsync(@"delete from dbo.db_sync_profile; delete from dbo.db_sync_profile_form; delete from dbo.db_sync_profile_unidict;
                insert into dbo.db_sync_profile (link_sync_profile, name, server, database_name, login, password) values (2501, 'Район', @server, @database, @login, @password);
                insert into dbo.db_sync_profile_form (link_sync_profile, code_form, name) values (2501, 'F0503117', 'Отчет об исполнении')",
                new Npgsql.NpgsqlParameter("server", (object)server ?? DBNull.Value), new Npgsql.NpgsqlParameter("database", database),
                new Npgsql.NpgsqlParameter("login", m_db.DataSource.ConnectionSettings.UserName), new Npgsql.NpgsqlParameter("password", m_db.DataSource.ConnectionSettings.Password));
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new DataBaseSyncProfileIdentifier { SyncProfileLink = 2501 };
            var model = new ModelProvider<DataBaseSyncProfileModel>(() => new DataBaseSyncProfileModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            // The profile model is filled by ReloadAsync before the presenter is opened on it.
            await model.ReloadAsync(identifier);
            var presenter = DomainProvider.ResolvePresenter<DataBaseSyncProfilePresenter>(m_db.DataSource, identifier);
            var view = RecordingView.Create<IDataBaseSyncProfileView>(out var calls);
            presenter.Open(view, model, null);
            return (presenter, model, calls);
        }

        [Fact]
        public async Task DataBaseSyncProfile_FormsPickedAreAddedOnceAndSavedWithTheProfile()
        {
            // The profile points back at the test database, so reading the remote side reads the
            // rows this test seeds.
            var (presenter, model, calls) = await OpenSyncProfileAsync("127.0.0.1", m_db.DataSource.ConnectionSettings.DataBase);

            // the form of the profile is picked again with a new one
            presenter.OnValuesSelected(calls, new DictionaryList
            {
                new SerializableDictionary<string> { ["CODE"] = "F0503117", ["NAME"] = "Отчет об исполнении" },
                new SerializableDictionary<string> { ["CODE"] = "F0503127", ["NAME"] = "Отчет о кассе" }
            }, new BaseSelectModifyingContext { RelationID = "DICTIONARY_FORM_GROUP" });
            // Save writes the profile's forms; the query below reads them back ordered by code.
            presenter.Save(null);

            Assert.Empty(m_box.Shown);
            // F0503117 was already in the profile and is picked again, so the model holds two
            // forms rather than three.
            Assert.Equal(2, model.Forms.Rows.Count);
            Assert.Equal(new[] { "F0503117|Отчет об исполнении", "F0503127|Отчет о кассе" },
                await m_db.QueryAsync("select code_form || '|' || name from dbo.db_sync_profile_form where link_sync_profile = 2501 order by 1"));
        }

        [Fact]
        public async Task DataBaseSyncProfile_LoadUnidictReadsTheDictionariesOfTheRemoteDatabase()
        {
            var (_, model, calls) = await OpenSyncProfileAsync("127.0.0.1", m_db.DataSource.ConnectionSettings.DataBase);
            // The universal dictionaries are seeded after the profile is opened, so only the load
            // raised below can bring them into the model.
            await m_db.ExecuteAsync(@"delete from dbo.unidict;
                insert into dbo.unidict (link_diction, code, name) values (2511, 'OKVED', 'ОКВЭД'), (2512, 'OKTMO', 'ОКТМО')");

            // Raised as the view's button would; it reads the remote database, which here is the
            // test database.
            calls.Raise("LoadUnidict", EventArgs.Empty);

            Assert.Empty(m_box.Shown);
            // Sorted before the comparison because the assertion checks only which dictionaries
            // were read, not their order.
            Assert.Equal(new[] { "2511|OKVED", "2512|OKTMO" }, model.Unidicts.Rows.Cast<DataRow>().Select(r => r["link_diction"] + "|" + r["code"]).OrderBy(l => l));
            Assert.Contains(calls.Calls, c => c.Name == "AfterLoadUniDict");
        }

        [Fact]
        public async Task DataBaseSyncProfile_LoadingTheTreeOfAProfileWithoutAServerNamesTheFieldMissing()
        {
            // The profile is stored with no server.
            var (_, model, calls) = await OpenSyncProfileAsync(null, m_db.DataSource.ConnectionSettings.DataBase);

            // Loading the budget tree needs the server, so it stops with a warning that names the
            // empty SERVER field.
            calls.Raise("LoadBudgetTree", new EditBaseDictionaryEntityArgs());

            Assert.Equal(new[] { ("Внимание", "Не указано значение поля SERVER профиля") }, m_box.Shown);
            // Nothing is loaded and the view is not told a tree was loaded.
            Assert.Null(model.BudgetTreeHistory);
            Assert.DoesNotContain(calls.Calls, c => c.Name == "AfterLoadBudgetTree");
        }

        [Fact]
        public async Task SetUserOptions_SavesTheNumericOptionsOfTheUser()
        {
            // Only the two options this test writes are deleted; no script is loaded for it.
            await m_db.ExecuteAsync("delete from dbo.sys_obj_settings where obj_code in ('PROTOCOL_KS_VIEW_MODE', 'GLOBAL_DENIED_ROWS_VISIBLE_MODE')");
            SynchronizationContext.SetSynchronizationContext(null);
            // A simple presenter resolved for the data source alone, with no identifier.
            var presenter = DomainProvider.ResolvePresenter<SimplePresenter<IView, ISimpleModel>>(m_db.DataSource);
            var args = new SetUserOptionsEventArgs { UserLink = 7 };
            // One option is given as a number and the other as a string; both are saved as plain
            // values under user 7.
            args.Settings["PROTOCOL_KS_VIEW_MODE"] = 2;
            args.Settings["GLOBAL_DENIED_ROWS_VISIBLE_MODE"] = "1";

            SvodOptionsPresenter2.SetUserOptions(presenter, RecordingView.Create<IBaseSvodView>(out var calls), args);

            Assert.Empty(m_box.Shown);
            Assert.DoesNotContain(calls.Calls, c => c.Name == "ShowLogicErrors");
            // Ordered by obj_code: GLOBAL_DENIED_ROWS_VISIBLE_MODE with value 1 comes before
            // PROTOCOL_KS_VIEW_MODE with value 2.
            Assert.Equal(new[] { "GLOBAL_DENIED_ROWS_VISIBLE_MODE|7|1", "PROTOCOL_KS_VIEW_MODE|7|2" },
                await m_db.QueryAsync("select obj_code || '|' || user_id || '|' || value from dbo.sys_obj_settings where obj_code in ('PROTOCOL_KS_VIEW_MODE', 'GLOBAL_DENIED_ROWS_VISIBLE_MODE') order by obj_code"));
        }
    }
}
