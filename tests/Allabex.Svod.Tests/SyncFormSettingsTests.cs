/*
 * Opens the sync-form-settings dictionary the way the program does and checks both what the model
 * reads and what the presenter reports to the view. The base class supplies the class database and
 * a Box that answers questions. The ChooseBox collection keeps these tests from running alongside
 * the other tests that replace that shared box.
 */
using System.Data;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// The dictionary screens whose models read what their code reads (031/sql/dictionary_columns.sql):
    /// opened as the program opens them, with a view, over the database.
    /// </summary>
    [Collection("ChooseBox")]
    public class SyncFormSettingsTests(SvodDatabase db) : SvodScreens(db)
    {
        [Fact]
        public async Task SyncFormSettings_OpeningListsTheSettingsAndTellsOfTheNewFormsOnly()
        {
            await LoadAsync("base_dictionary.sql", "dictionary_columns.sql");
            // Clears both tables first, because the database is shared by the class. It then seeds
            // F0503117 as an existing form (is_new 0) and F0503127 as a new one (is_new 1).
            await m_db.ExecuteAsync(@"delete from dbo.sync_form_settings; delete from dbo.base_dictionary_row where entity_id = 'SYNC_FORM_SETTINGS';
                insert into dbo.base_dictionary_row (link, entity_id, code, name) values
                    (3201, 'SYNC_FORM_SETTINGS', 'F0503117', 'Отчет об исполнении'), (3202, 'SYNC_FORM_SETTINGS', 'F0503127', 'Отчет о бюджете');
                insert into dbo.sync_form_settings (link, is_new) values (3201, 0), (3202, 1)");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            // The model comes from ModelProvider under the entity id SYNC_FORM_SETTINGS, the same
            // id the presenter is resolved with below.
            var model = new ModelProvider<SyncFormSettingsModel>(() => new SyncFormSettingsModel(new BaseModelDeps(), new LoadDataProxy()))
                .ResolveModel(m_db.DataSource, "SYNC_FORM_SETTINGS", identifier);
            await model.BuildAsync();
            var presenter = DomainProvider.ResolvePresenter<SyncFormSettingsPresenter>(m_db.DataSource, "SYNC_FORM_SETTINGS", identifier);

            // The recording view keeps, in calls, every call the presenter makes on it.
            presenter.Open(RecordingView.Create<ISyncFormSettingsView>(out var calls), model, null);

            Assert.Equal(new[] { "F0503117", "F0503127" }, model.Data.Rows.Cast<DataRow>().Select(r => Convert.ToString(r["code"])));
            // Exactly one protocol is shown, and its text names only the form marked new.
            var protocol = (string)Assert.Single(calls.Calls, c => c.Name == "ShowHtmlProtocol").Args[0];
            Assert.Contains("F0503127", protocol);
            Assert.DoesNotContain("F0503117", protocol);
        }
    }
}
