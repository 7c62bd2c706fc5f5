/*
 * Checks that saving through a dictionary list presenter also writes, or removes, the row in the
 * card table tied to each record, using the presenters that the SvodScreens base collects in
 * m_opened. The first test loops over eight list entities, seeding a dictionary row and a matching
 * card row under one link for each. It then opens the list, deletes that record, saves, and
 * expects the card row gone. The second test opens a sync profile through its menu task, edits the
 * loaded server value and saves, then reads the name and server back from the card table.
 */
using System.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Schedule;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Schedule;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Schedule;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>The lists whose cards write tables of their own: a record deleted takes the card's row with it; a sync profile added on its list opens and is saved.</summary>
    [Collection("ChooseBox")]
    public class ListCardTablesTests(SvodDatabase db) : SvodScreens(db, keepsOpened: true)
    {
        [Fact]
        public async Task ListsWithCardsOfTheirOwn_ARecordDeletedDeletesTheCardsRow()
        {
            // The scripts create the shared dictionary row table and every card table named in the
            // tuples below; the last script gives the sync profile table that both tests use.
            await LoadAsync("base_dictionary.sql", "wiki_news_notice.sql", "eds_schema.sql", "report_svod_settings.sql", "svod_template.sql", "route_agreement.sql",
                "dictionary_database.sql", "heat.sql", "db_sync_profile.sql");
            // Each tuple is the list's entity id, the table its card writes, and that table's key
            // column. Deleting a record must clear the row in the table whose key equals the
            // record's link.
            var cards = new[] { ("NEWS_LIST_MODEL", "news", "link"), ("EDS_SCHEMA_LIST_MODEL", "eds_schema", "link"), ("DICTIONARY_SVOD_TEMPLATES", "svod_template", "link_template"),
                ("ROUTE_AGREEMENT", "route_agreement", "link_route_agreement"), ("DICTIONARY_DATABASE", "dictionary_database", "link_database"),
                ("DICTIONARY_HEAT_PRIKAZ", "heat_prikaz", "link_prikaz"), ("SVOD_HEAT_PROTOCOL", "heat_protocol", "link_protocol"), ("ID_DICTIONARY_DB_SYNC_OPTIONS_LIST", "db_sync_profile", "link_sync_profile") };
            // With no synchronization context, continuations after awaits run on the thread pool
            // and are not posted to a context left on the test thread.
            SynchronizationContext.SetSynchronizationContext(null);
            var link = 1460;
            foreach (var (entity, table, key) in cards)
            {
                // The increment comes before use, so the first entity gets link 1461 and the
                // eighth 1468. No iteration can match rows inserted by another.
                link++;
                // Both rows share one link: the dictionary row is the record the list shows, and
                // the card row is the one expected to go with it. The entity, table and key are
                // interpolated from the tuple.
                await m_db.ExecuteAsync($"insert into dbo.base_dictionary_row (link, entity_id, name) values ({link}, '{entity}', 'Запись'); insert into dbo.{table} ({key}) values ({link})");
                var identifier = new BaseDictionaryIdentifier();
                // A fresh model is resolved for each entity and identifier. The reload fetches the
                // rows just inserted, which GetRecord(link) needs in order to find the record.
                var list = new ModelProvider<BaseDictionaryModel>(() => new(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, entity, identifier);
                await list.ReloadAsync(identifier);
                var presenter = DomainProvider.ResolvePresenter<BaseDictionaryPresenter>(m_db.DataSource, entity, identifier);
                // The presenter is opened over the loaded list, so Save below acts on that list's
                // changes.
                presenter.Open(RecordingView.Create<IBaseDictionaryView>(out _), list, null);

                // Deleting only marks the record in the list; nothing reaches the database until
                // the presenter saves.
                list.GetRecord(link).Delete();
                presenter.Save(null);

                // The card row's key is looked up directly; an empty result shows the save removed
                // it along with the dictionary row.
                Assert.Empty(await m_db.QueryAsync($"select {key} from dbo.{table} where {key} = {link}"));
                // Each presenter is closed before the next entity's list is opened.
                presenter.Close();
            }
        }

        [Fact]
        public async Task DataBaseSyncProfile_AProfileAddedOnTheListOpensUnderItsNameAndIsSaved()
        {
            await LoadAsync("base_dictionary.sql", "db_sync_profile.sql");
            // Only the dictionary row is inserted, with no db_sync_profile row, so the profile
            // exists on the list alone and the save has to create its card row.
            await m_db.ExecuteAsync("insert into dbo.base_dictionary_row (link, entity_id, name) values (1471, 'ID_DICTIONARY_DB_SYNC_OPTIONS_LIST', 'Район 2')");
            SynchronizationContext.SetSynchronizationContext(null);

            // The task opens the profile screen itself; Assert.Single below requires that it
            // opened exactly one presenter.
            SystemDictionsTasks.OpenDataBaseSyncProfile(m_db.DataSource, 1471);

            var presenter = Assert.IsType<DataBaseSyncProfilePresenter>(Assert.Single(m_opened));
            // The model is resolved from the identifier of the presenter the task opened, so it
            // loads the same profile, 1471.
            var model = new ModelProvider<DataBaseSyncProfileModel>(() => new DataBaseSyncProfileModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, presenter.Identifier);
            await model.ReloadAsync(presenter.Identifier);
            presenter.Open(RecordingView.Create<IDataBaseSyncProfileView>(out _), model, null);
            // Only the server is changed; the name the query expects comes from the dictionary row
            // inserted above.
            model.Description.Rows[0]["server"] = "10.0.0.9";
            presenter.Save(null);

            // The PostgreSQL || operator joins the two columns. One row with the list's name and
            // the new server means the card row was written under link 1471.
            Assert.Equal(new[] { "Район 2|10.0.0.9" }, await m_db.QueryAsync("select name || '|' || server from dbo.db_sync_profile where link_sync_profile = 1471"));
        }
    }
}
