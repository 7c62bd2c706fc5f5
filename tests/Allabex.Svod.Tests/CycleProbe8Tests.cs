using System.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.Utils;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
using Allabex.Svod.DomainPresenters.Tasks;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>Jobs of 031's screens no other test ran: the deletion of organisations reports use (asked, then forced), the opening of a dictionary of the register of expense obligations from the context menu.</summary>
    [Collection("CycleChooseBox")]
    public class CycleProbe8Tests(SvodDatabase db) : CycleScreens(db, keepsOpened: true)
    {
        [Fact]
        public async Task Organizations_DeletingOneReportsUseIsAskedAndThenForced()
        {
            await LoadAsync("base_dictionary.sql", "org_rubp.sql", "report_task_list.sql", "organizations_delete.sql");
            await m_db.ExecuteAsync(@"delete from dbo.saved_form; delete from dbo.organization;
                insert into dbo.organization (link_organization, code, name) values (1201, '001', 'Школа 1'), (1203, '003', 'Гимназия');
                insert into dbo.saved_form (link_saved_form, link_task, link_form, link_organization, link_budget, ""year"") values (12011, 1, 31, 1201, 5, 2026);
                delete from dbo.base_dictionary_row where entity_id = 'DICTIONARY_UCHR';
                insert into dbo.base_dictionary_row (link, entity_id, code, name) values (1201, 'DICTIONARY_UCHR', '001', 'Школа 1'), (1203, 'DICTIONARY_UCHR', '003', 'Гимназия')");
            SynchronizationContext.SetSynchronizationContext(null);
            SvodApplication.CurrentUser = new SvodCurrentUser { IsAdministrator = true };
            var identifier = new BaseDictionaryIdentifier();
            var model = new ModelProvider<OrganizationsDictionaryModel>(() => new OrganizationsDictionaryModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "DICTIONARY_UCHR", identifier);
            var presenter = DomainProvider.ResolvePresenter<OrganizationsDictionaryPresenter>(m_db.DataSource, "DICTIONARY_UCHR", identifier);
            model.Build(null);
            presenter.Open(CycleView.Create<IOrganizationsDictionaryView>(out _), model, null);

            foreach (DataRow row in model.Data.Rows.Cast<DataRow>().ToList())
                row.Delete();
            presenter.BeginSave();

            Assert.Equal(new[] { ("Внимание", "Вы собираетесь удалить данные, использующиеся в отчетах. Продолжить?") }, m_box.Shown);
            Assert.Empty(await m_db.QueryAsync("select code from dbo.organization"));
        }

        [Fact]
        public async Task OpenUnidict_OpensTheDictionaryOfTheRegisterOfTheCodeInATab()
        {
            await LoadAsync("unidict.sql", "rro_unidict.sql");
            await m_db.ExecuteAsync(@"delete from dbo.unidict where link_diction in (4961, 4962);
                insert into dbo.unidict (link_diction, code, name, is_rro) values (4961, 'RRO_NPA', 'НПА', 1), (4962, 'RRO_KBK', 'КБК', 0)");
            SynchronizationContext.SetSynchronizationContext(null);

            NavigatorTasks.OpenUnidict(m_db.DataSource, null, "RRO_NPA", null);
            NavigatorTasks.OpenUnidict(m_db.DataSource, null, "RRO_KBK", null);

            var presenter = Assert.Single(m_opened);
            Assert.Equal(4961, ((UniDictItemIdentifier)presenter.Identifier).Link);
        }
    }
}
