/*
 * Opens dictionary screens the way the navigator, the menu commands and the pickers open them,
 * then checks what they read, saved or showed against the database. Most tests run a task and take
 * the single presenter it put in m_opened. OpenWithItsModelAsync then finds that presenter's view
 * and model types from its SimplePresenter<,> base, resolves and loads the model, and opens the
 * presenter on a RecordingView by reflection. Other tests build the model by hand, raise view
 * events through the recorded calls and check the view calls, the message boxes and the rows
 * written. SvodApplication.CurrentUser is set in tests whose screens check the user's rights.
 */
using System.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Cache;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.ReportStruct;
using Allabex.Svod.DomainObjects.ModelIdentifiers.ReportStruct;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Cache;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.ReportStruct;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Cache;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Allabex.Svod.Views.UI.Report.SavedForm;
using Allabex.Svod.DomainModels.Dictionary.Heat;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.Heat;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Heat;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Heat;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// The screens of Presenters/Dictionary, opened as the navigator, the menu and the pickers open them,
    /// over the schema their models read (031/sql): the records read, a command run, what it saved checked in the database.
    /// </summary>
    [Collection("ChooseBox")]
    public class DictionaryScreensTests(SvodDatabase db) : SvodScreens(db, keepsOpened: true)
    {
        /// <summary>Opens the screen the program opened with the model it names, made for its relation and identifier as the host makes it.</summary>
        async Task<BaseDictionaryModel> OpenWithItsModelAsync(SimplePresenter presenter)
        {
            // Requires the presenter to derive from SimplePresenter<TView, TModel>. The loop walks
            // up the base types until it reaches that generic type, whose first argument is the
            // view type and whose second is the model type.
            var type = presenter.GetType();
            while (!type.IsGenericType || type.GetGenericTypeDefinition() != typeof(SimplePresenter<,>))
                type = type.BaseType;
            // The model is created from the presenter's model type and resolved for the
            // presenter's own relation and identifier. Dynamic reads those two properties because
            // the presenter is typed only as SimplePresenter here.
            var model = new ModelProvider<BaseDictionaryModel>(() => (BaseDictionaryModel)Core.DomainControllers.ModelProvider.ResolveModel(type.GetGenericArguments()[1]))
                .ResolveModel(m_db.DataSource, ((dynamic)presenter).RelationID, (object)((dynamic)presenter).Identifier);
            // Loads the records for the same identifier the model was resolved with, before the
            // screen opens over it.
            await model.ReloadAsync(((dynamic)presenter).Identifier);
            // Calls RecordingView.Create<TView> for the found view type; the null in the argument
            // array fills Create's out parameter, which is not read back here.
            var view = typeof(RecordingView).GetMethod(nameof(RecordingView.Create)).MakeGenericMethod(type.GetGenericArguments()[0]).Invoke(null, new object[] { null });
            // Open is looked up with the exact (view, model, view state) signature of the generic
            // base, so an overload with other parameter types is not picked.
            type.GetMethod("Open", new[] { type.GetGenericArguments()[0], type.GetGenericArguments()[1], typeof(Core.Views.ViewStates.IViewState) }).Invoke(presenter, new[] { view, model, null });
            return model;
        }

        /// <summary>
        /// Every code listed must open one screen through the navigator that reads the seeded
        /// record and saves a rename without a message box.
        /// </summary>
        [Theory]
        [InlineData("DICTIONARY_HEAT_MO")] [InlineData("DICTIONARY_HEAT_TARIF")] [InlineData("DICTIONARY_HEAT_VARIANT")] [InlineData("DICTIONARY_HEAT_PRIKAZ_GROUP")]
        [InlineData("DICTIONARY_BUDG_TYPE")] [InlineData("DICTIONARY_UCHR_TYPE")] [InlineData("DICTIONARY_NPA_TYPE_FORM_6_7")] [InlineData("DICTIONARY_DATABASE")]
        [InlineData("DICTIONARY_EOD")] [InlineData("DICTIONARY_SAVED_FORM_STATUS")] [InlineData("DICTIONARY_EDS_LEVEL")] [InlineData("DICTIONARY_RRO_ROS")]
        [InlineData("DICTIONARY_RRO_FED_NPA_TYPE")] [InlineData("DICT_VERIFY_ROW")] [InlineData("DICTIONARY_FORM_GROUP")] [InlineData("DICTIONARY_FORM_PACKAGE")]
        [InlineData("OPTIONS_EXPORT_XML")] [InlineData("DICTIONARY_ORG_1C")]
        public async Task Navigator_TheDictionaryOpenedByItsCodeReadsItsRecordsAndSavesARenamedOne(string code)
        {
            // Loads the base dictionary schema that each listed code's model reads.
            await LoadAsync("base_dictionary.sql");
            // Link 4901 and every old record of the code are removed first, so the screen reads
            // exactly one record.
            await m_db.ExecuteAsync($"delete from dbo.base_dictionary_row where link = 4901 or entity_id = '{code}'; insert into dbo.base_dictionary_row (link, entity_id, code, name) values (4901, '{code}', '01', 'Запись')");
            // Cleared so that awaited work resumes on the thread pool rather than the runner's
            // context.
            SynchronizationContext.SetSynchronizationContext(null);
            // An administrator is set because some listed dictionaries, such as the signature
            // levels, refuse other users.
            SvodApplication.CurrentUser = new SvodCurrentUser { IsAdministrator = true, OriginalDataSource = m_db.DataSource };

            // the menu commands of the options' XML export and of the organisations of 1C (the navigator's code a name of ours)
            if (code == "OPTIONS_EXPORT_XML")
                NavigatorTasks.OpenOptionsExportXml(m_db.DataSource, code, null);
            else if (code == "DICTIONARY_ORG_1C")
                NavigatorTasks.OpenDictionaryOrg1C(m_db.DataSource, code, null);
            else
                NavigatorTasks.OpenBaseDictionaryList(m_db.DataSource, null, code, null);

            // Whichever task ran, exactly one screen must be opened.
            var presenter = Assert.Single(m_opened);
            // The screen is opened with its own model type, so each code's specific model is
            // exercised.
            var model = await OpenWithItsModelAsync(presenter);

            // The model must hold only record 4901, with the seeded code '01' and name 'Запись'.
            Assert.Equal("4901|01|Запись", string.Join(",", model.Data.Rows.Cast<DataRow>().Select(r => r["LINK"] + "|" + r["CODE"] + "|" + r["NAME"])));
            // The rename is made in the model's data, and Save below must write it to the
            // database.
            model.Data.Rows[0]["NAME"] = "Запись 2";
            ((dynamic)presenter).Save(null);
            // The save must succeed silently.
            Assert.Empty(m_box.Shown);
            // The rename must be stored for link 4901.
            Assert.Equal(new[] { "Запись 2" }, await m_db.QueryAsync("select name from dbo.base_dictionary_row where link = 4901"));
        }

        /// <summary>
        /// Opening the signature levels as a user who is neither an administrator nor a local
        /// administrator must open nothing and show the refusal text.
        /// </summary>
        [Fact]
        public void Navigator_TheSignatureLevelsRefuseAUserWhoIsNoAdministrator()
        {
            // Both rights are false, so neither kind of administrator may open the dictionary.
            SvodApplication.CurrentUser = new SvodCurrentUser { IsAdministrator = false, IsLocalAdmin = false };

            NavigatorTasks.OpenBaseDictionaryList(m_db.DataSource, null, "DICTIONARY_EDS_LEVEL", null);

            Assert.Empty(m_opened);
            // The refusal is checked by its text, and it must be the only box shown.
            Assert.Equal("Справочник доступен только для администраторов и локальных администраторов!", Assert.Single(m_box.Shown).Text);
        }

        /// <summary>
        /// Loading a cache for a date must keep only rows valid on that date, apply a filter on the
        /// view, and save a rename, then reload the view.
        /// </summary>
        [Fact]
        public async Task DictionaryCacheList_LoadsTheRowsOfTheCacheValidOnTheDateAndSavesARenamedOne()
        {
            await LoadAsync("dictionary_cache.sql");
            // Row 4911 has no end date; row 4912 ended on 2023-01-01.
            await m_db.ExecuteAsync(@"delete from dbo.dictionary_cache_row where link_cache = 49;
                insert into dbo.dictionary_cache_row (link, link_cache, code, name, date_begin, date_end) values
                    (4911, 49, '01', 'Действующая', '2020-01-01', null), (4912, 49, '02', 'Закрытая', '2020-01-01', '2023-01-01')");
            SynchronizationContext.SetSynchronizationContext(null);
            // The task only opens the screen, so the model is resolved and the screen opened by
            // hand below.
            NavigatorTasks.DictionaryCacheList(m_db.DataSource, "DICTIONARY_CACHE");
            var presenter = Assert.IsType<DictionaryCachePresenter>(Assert.Single(m_opened));
            var model = new ModelProvider<DictionaryCacheModel>(() => new DictionaryCacheModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource);
            presenter.Open(RecordingView.Create<IDictionaryCacheView>(out var calls), model, null);

            // Raising the view's LoadCacheData event for cache 49 on 2024-06-01 keeps 4911, which
            // is still open, and drops 4912, which ended in 2023.
            calls.Raise("LoadCacheData", new LoadCacheDataEventArgs { LinkCache = 49, Date = new DateTime(2024, 6, 1) });
            Assert.Equal("4911|Действующая", string.Join(",", model.Data.Rows.Cast<DataRow>().Select(r => r["link"] + "|" + r["name"])));
            // Loading must also set a filter on the view.
            Assert.Contains(calls.Calls, c => c.Name == "SetFilter");
            model.Data.Rows[0]["name"] = "Действующая запись";
            // Saves the renamed cache row; the database check follows.
            presenter.Save(null);

            Assert.Empty(m_box.Shown);
            // The new name must be stored for link 4911.
            Assert.Equal(new[] { "Действующая запись" }, await m_db.QueryAsync("select name from dbo.dictionary_cache_row where link = 4911"));
            // After saving, the presenter must ask the view to reload.
            Assert.Contains(calls.Calls, c => c.Name == "Reload");
        }

        /// <summary>
        /// Asking the table designer to pick a universal dictionary must open a picker whose model
        /// lists the dictionaries from dbo.unidict.
        /// </summary>
        [Fact]
        public async Task TableDesigner_ThePickOfAUniversalDictionaryListsTheDictionaries()
        {
            await LoadAsync("base_dictionary.sql", "unidict.sql");
            await m_db.ExecuteAsync("delete from dbo.unidict where link_diction in (4931, 4932); insert into dbo.unidict (link_diction, code, name) values (4931, 'ZZ_OKEI', 'ОКЕИ'), (4932, 'ZZ_OKVED', 'ОКВЭД')");
            SynchronizationContext.SetSynchronizationContext(null);
            // The designer is resolved for form 31, table 3101; no tables for them are seeded
            // because only the picker is checked.
            var designer = DomainProvider.ResolvePresenter<ReportTableStructPresenter>(m_db.DataSource, new ReportTableStructIdentifier { FormLink = 31, TableLink = 3101 });
            // The designer's model is constructed directly with an empty identifier, and only its
            // data source is set.
            designer.Open(RecordingView.Create<IReportTableStructView>(out _), new ReportTableStructModel(new ReportTableStructIdentifier()) { DataSource = m_db.DataSource }, null);

            // "UNIDICT_ITEM" is the field being picked; the designer is expected to open a picker
            // for it.
            designer.OnValuesSelecting(new SelectingViewEventArgs("UNIDICT_ITEM", null));

            // The picker opened by the designer is loaded with its own model type.
            var model = await OpenWithItsModelAsync(Assert.Single(m_opened));
            // Only rows with the 'ZZ_' prefix are compared, since the database may hold other
            // universal dictionaries; both seeded ones must be listed with link, code and name.
            Assert.Equal(new[] { "4931|ZZ_OKEI|ОКЕИ", "4932|ZZ_OKVED|ОКВЭД" }, model.Data.Rows.Cast<DataRow>().Where(r => ((string)r["CODE"]).StartsWith("ZZ_"))
                .Select(r => r["LINK"] + "|" + r["CODE"] + "|" + r["NAME"]));
        }

        /// <summary>
        /// Opening a simple entity by its code must open a SimpleEntityPresenter, and copying a
        /// record there must add a row under link -1 with the copied code and name.
        /// </summary>
        [Fact]
        public async Task SvodSimpleEntityListOpen_OpensTheEntityOfTheCodeWhoseCopyOfARecordTakesTheNewLink()
        {
            await LoadAsync("base_dictionary.sql");
            // Both the entity and its records are removed before they are inserted, so 'ZZ_SIMPLE'
            // has exactly record 4941.
            await m_db.ExecuteAsync(@"delete from dbo.base_dictionary_row where entity_id = 'ZZ_SIMPLE'; delete from dbo.svod_entity where entity_id = 'ZZ_SIMPLE';
                insert into dbo.svod_entity (entity_id, title, close_code) values ('ZZ_SIMPLE', 'Простая сущность', 'link');
                insert into dbo.base_dictionary_row (link, entity_id, code, name) values (4941, 'ZZ_SIMPLE', '01', 'Первая')");
            SynchronizationContext.SetSynchronizationContext(null);
            // The recorded navigator is the presenter the task is run from; its recorded
            // properties are set through reflection just below.
            var navigator = RecordingView.Create<ISimplePresenter>(out var navigatorCalls);
            // The navigator's model carries only the data source.
            var navigatorModel = new Allabex.Svod.DomainModels.Dictionary.SvodEntityManagerModel { DataSource = m_db.DataSource };
            // the navigator's presenter the task is run from, with its model
            ((Dictionary<string, object>)typeof(RecordingView).GetField("m_properties", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(navigatorCalls))["SimpleModel"] = navigatorModel;

            // The entity's code reaches the task through the "code" parameter of the task
            // description.
            UniDictTasks.SvodSimpleEntityListOpen(m_db.DataSource, navigator, new Utils.Structures.Dictionary.SvodTaskDescription { Parameters = { ["code"] = "ZZ_SIMPLE" } });

            var presenter = Assert.Single(m_opened);
            // The class is checked by name because its type is not referenced here.
            Assert.Equal("SimpleEntityPresenter", presenter.GetType().Name);
            // After the screen is opened with its model, it holds record 4941.
            var model = await OpenWithItsModelAsync(presenter);
            ((BaseDictionaryPresenter)presenter).TryEditRecord(new EditBaseDictionaryEntityArgs { Link = -1, CopyLink = 4941 });
            // The copy is added as a second row with link -1 and the code and name of 4941,
            // leaving 4941 unchanged.
            Assert.Equal(new[] { "4941|01|Первая", "-1|01|Первая" }, model.Data.Rows.Cast<DataRow>().Select(r => r["LINK"] + "|" + r["CODE"] + "|" + r["NAME"]));
        }

        /// <summary>The order's card as the host's view shows it: a Svod screen too, which opens the user's files.</summary>
        public interface IHeatPrikazEditScreen : IDictionaryHeatPrikazEditView, IBaseSvodView
        {
        }

        /// <summary>
        /// Loading an attached file from an order's card must write its bytes to a file under the
        /// stored file name and ask the view to open it.
        /// </summary>
        [Fact]
        public async Task HeatPrikazEdit_LoadFileWritesTheAttachedFileOutAndOpensIt()
        {
            await LoadAsync("heat.sql");
            // The file's bytes are written as a PostgreSQL hex bytea literal, which is read back
            // as four bytes.
            await m_db.ExecuteAsync(@"delete from dbo.heat_prikaz_file where link_prikaz = 4951; delete from dbo.heat_prikaz where link_prikaz = 4951;
                insert into dbo.heat_prikaz (link_prikaz, number, date) values (4951, '49-т', '2026-03-01');
                insert into dbo.heat_prikaz_file (link_prikaz, file_name, data) values (4951, 'tarif.pdf', '\x25504446')");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new HeatPrikazIdentifier { LinkPrikaz = 4951 };
            var model = new ModelProvider<DictionaryHeatPrikazEditModel>(() => new DictionaryHeatPrikazEditModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            // Build reads the order and its attached files for link 4951.
            model.Build(null);
            var presenter = DomainProvider.ResolvePresenter<DictionaryHeatPrikazEditPresenter>(m_db.DataSource, identifier);
            // The recorded view implements both the card's view and the Svod view, because the
            // card asks the view to open the file.
            presenter.Open(RecordingView.Create<IHeatPrikazEditScreen>(out var calls), model, null);

            // The LoadFile event carries the file's row from the model's Files table.
            calls.Raise("LoadFile", new HeatPrikazLoadFileEventArgs { DataFile = model.Files.Rows[0] });

            Assert.Empty(m_box.Shown);
            // OpenUserFile must be called exactly once, with the written file's path as its first
            // argument.
            var opened = (string)Assert.Single(calls.Calls, c => c.Name == "OpenUserFile").Args[0];
            // The directory may vary, but the file name must stay the stored 'tarif.pdf'.
            Assert.Equal("tarif.pdf", Path.GetFileName(opened));
            // The written file must hold exactly the stored bytes.
            Assert.Equal(new byte[] { 0x25, 0x50, 0x44, 0x46 }, File.ReadAllBytes(opened));
        }

        /// <summary>
        /// Approving an organisation's edit request must set its state to 1, and rejecting it must
        /// set the state to 2. Either way one box confirms the saved request.
        /// </summary>
        [Theory]
        [InlineData("ApproveEditRequest", 1)]
        [InlineData("RejectEditRequest", 2)]
        public async Task OpenOrganizationRequest_TheAdministratorApprovesOrRejectsTheEditRequestOfTheCard(string command, int state)
        {
            // Loads the organisation tables, including the request tables this card writes.
            await LoadAsync("org_rubp.sql", "org_egrul.sql", "org_requisites.sql");
            // Organisation 4921 and request 4922 are deleted first, so a rerun finds one request
            // for one organisation.
            await m_db.ExecuteAsync(@"delete from dbo.organization where link_organization = 4921; delete from dbo.organization_request where link_request = 4922;
                insert into dbo.organization (link_organization, code, name, inn) values (4921, '49', 'Школа 49', '7701000049');
                insert into dbo.organization_request (link_request, link_organization) values (4922, 4921)");
            SynchronizationContext.SetSynchronizationContext(null);
            // An administrator is set, since only an administrator decides on a request.
            SvodApplication.CurrentUser = new SvodCurrentUser { IsAdministrator = true, OriginalDataSource = m_db.DataSource };
            // The task gets the request's link and then the organisation's link.
            SystemDictionsTasks.OpenOrganizationRequest(m_db.DataSource, 4922, 4921);
            var presenter = Assert.IsType<OrganizationPresenter>(Assert.Single(m_opened));
            // The model is made from its type and resolved with the presenter's own identifier, so
            // it reads the same organisation and request.
            var model = new ModelProvider<OrganizationModel>(() => (OrganizationModel)Core.DomainControllers.ModelProvider.ResolveModel(typeof(OrganizationModel)))
                .ResolveModel(m_db.DataSource, presenter.Identifier);
            // Build loads the card's data before the view is attached.
            model.Build(null);
            presenter.Open(RecordingView.Create<IOrganizationView>(out var calls), model, null);

            // Raising the command's event on the recorded view runs the approve or reject handler.
            calls.Raise(command, new Core.Views.Events.ViewEventArgs());

            // Exactly one box, with caption 'Внимание' and text 'Заявка сохранена', must be shown.
            Assert.Equal(new[] { ("Внимание", "Заявка сохранена") }, m_box.Shown);
            // For "ApproveEditRequest" the row reads "1|Школа 49", and for "RejectEditRequest" it
            // reads "2|Школа 49".
            Assert.Equal(new[] { state + "|Школа 49" }, await m_db.QueryAsync(
                "select r.state || '|' || o.name from dbo.organization_request r join dbo.organization o on o.link_organization = r.link_organization where r.link_request = 4922"));
        }
    }
}
