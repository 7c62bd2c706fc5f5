/*
 * Drives the dictionary screens end to end against the test database. Each test runs the schema
 * scripts and seeds its own rows. It then resolves a model and a presenter for the same data
 * source and opens the presenter on a recording view. Finally it checks the tables, the recorded
 * view calls or the message boxes in m_box. View events are fired through the recorder, and
 * presenter handlers get the recorder as the sender. The ChooseBox collection keeps these tests
 * from running in parallel with the others in that collection, since they share m_db and m_box
 * from the SvodScreens base.
 */
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.SystemDictions;
using Allabex.Svod.DomainModels.Dictionary.UniDict;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Dictionary.SystemDictions;
using Allabex.Svod.Views.UI.Dictionary.UniDict;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// The dictionaries of 031 (Presenters/Dictionary/UniDict and SystemDictions) opened with a view, over the
    /// schema their models read (031/sql).
    /// </summary>
    [Collection("ChooseBox")]
    public class DictionaryTests(SvodDatabase db) : SvodScreens(db)
    {
        [Fact]
        public async Task UniDictTree_DeletesTheDictionariesPickedAndReadsTheTreeAgain()
        {
            await LoadAsync("unidict.sql");
            // The table is emptied first so the tree holds exactly these three dictionaries,
            // whatever the script or an earlier test left behind.
            await m_db.ExecuteAsync(@"delete from dbo.unidict;
                insert into dbo.unidict (link_diction, code, name) values (1001, 'OKVED', 'ОКВЭД'), (1002, 'OKTMO', 'ОКТМО'), (1003, 'KBK', 'КБК')");
            // With no synchronization context, awaits inside the model and presenter resume on the
            // thread pool instead of being posted to the test runner's context.
            SynchronizationContext.SetSynchronizationContext(null);
            // The provider gets a factory for the model and resolves it against the test data
            // source, and the model is built before Open is called.
            var model = new ModelProvider<UniDictTreeModel>(() => new UniDictTreeModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource);
            model.Build(null);
            var presenter = DomainProvider.ResolvePresenter<UniDictTreePresenter>(m_db.DataSource);
            // The recorder implements the view interface and logs each call the presenter makes on
            // it, by name and arguments.
            var view = RecordingView.Create<IUniDictTreeView>(out var calls);
            presenter.Open(view, model, null);

            // Fires the view's delete event as picking 1001 and 1003 would, so of the three seeded
            // codes only OKTMO, link 1002, may survive.
            calls.Raise("DeleteUniDict", new DeleteUniDictEventArgs { Links = new List<int> { 1001, 1003 } });

            Assert.Equal(new[] { "OKTMO" }, await m_db.QueryAsync("select code from dbo.unidict order by link_diction"));
            // the save is reported with no protocol and the tree is shown again
            var saved = Assert.Single(calls.Calls, c => c.Name == "OnOutcomeSaved");
            // ErrorID 0 in the reported save result is what marks the save as having no error
            // protocol.
            Assert.Equal(0, ((Allabex.Svod.Utils.Structures.SvodSaveResult)saved.Args[0]).ErrorID);
            Assert.Contains(calls.Calls, c => c.Name == "RefreshView");
        }

        [Fact]
        public void DictPresenter_TheEntityOfADictionaryGivesItsPresenter()
        {
            // The entity name DICT_VERIFY_ROW must map to the presenter type for verification
            // rows.
            Assert.Equal(typeof(UniDictVerifyRowPresenter), Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract.BaseDictionaryPresenter.GetDictPresenter("DICT_VERIFY_ROW"));
        }

        [Fact]
        public async Task UniDictItem_OpeningADictionaryNotInTheDatabaseShowsItIsNotFound()
        {
            await LoadAsync("unidict.sql", "unidict_item.sql");
            // Removing link 1999 guarantees the identifier points at no dictionary, even if a
            // script or another test created one.
            await m_db.ExecuteAsync("delete from dbo.unidict where link_diction = 1999");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new UniDictItemIdentifier { Link = 1999 };
            var model = new ModelProvider<UniDictItemModel>(() => new UniDictItemModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            // One identifier serves to resolve the model, load it and resolve the presenter. The
            // load runs before Open, so the presenter opens on a model that found nothing.
            await model.ReloadAsync(identifier);
            var presenter = DomainProvider.ResolvePresenter<UniDictItemPresenter>(m_db.DataSource, identifier);
            var view = RecordingView.Create<IUniDictItemView>(out var calls);
            presenter.Open(view, model, null);

            var protocol = Assert.Single(calls.Calls, c => c.Name == "ShowHtmlProtocol");
            Assert.Equal("Справочник 1999 не найден", protocol.Args[0]);
        }

        [Fact]
        public async Task UniDictItem_OpeningADictionaryReadsItsRowsAndShowsNoProtocol()
        {
            await LoadAsync("unidict.sql", "unidict_item.sql");
            // The dictionary and its two rows are recreated so the test owns link 1101, and the
            // rows go in as 75403 then 75203.
            await m_db.ExecuteAsync(@"delete from dbo.unidict where link_diction = 1101;
                insert into dbo.unidict (link_diction, code, name) values (1101, 'OKOPF', 'ОКОПФ');
                insert into dbo.unidict_row (link_diction, code, name) values (1101, '75403', 'Казенные учреждения'), (1101, '75203', 'Бюджетные учреждения')");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new UniDictItemIdentifier { Link = 1101 };
            var model = new ModelProvider<UniDictItemModel>(() => new UniDictItemModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            await model.ReloadAsync(identifier);
            var presenter = DomainProvider.ResolvePresenter<UniDictItemPresenter>(m_db.DataSource, identifier);
            var view = RecordingView.Create<IUniDictItemView>(out var calls);
            presenter.Open(view, model, null);

            Assert.DoesNotContain(calls.Calls, c => c.Name == "ShowHtmlProtocol");
            Assert.Contains(calls.Calls, c => c.Name == "ShowView");
            // Rows inserted as 75403 then 75203 come back as 75203, 75403, so the model's row
            // table is not in insertion order.
            Assert.Equal(new[] { "75203", "75403" }, model.TabDictionRow.Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToString(r["code"])));
        }

        /// <summary>
        /// Shared setup for the merge tests. It seeds three organizations, with two reports for
        /// 1201, one for 1202 and none for 1203. It opens the organizations dictionary under the
        /// DICTIONARY_UCHR entity with an empty identifier, and returns the presenter with the
        /// recorder so tests can pass the recorder back as the view.
        /// </summary>
        async Task<(OrganizationsDictionaryPresenter Presenter, RecordingView Calls)> OpenOrganizationsAsync()
        {
            await LoadAsync("base_dictionary.sql", "org_rubp.sql", "report_task_list.sql", "organizations_merge.sql");
            // The doubled quotes in the verbatim string send year to the database as a quoted
            // identifier.
            await m_db.ExecuteAsync(@"delete from dbo.saved_form; delete from dbo.organization;
                insert into dbo.organization (link_organization, code, name) values (1201, '001', 'Школа 1'), (1202, '002', 'Школа 2'), (1203, '003', 'Гимназия');
                insert into dbo.saved_form (link_saved_form, link_task, link_form, link_organization, link_budget, ""year"") values
                    (12011, 1, 31, 1201, 5, 2026), (12012, 2, 31, 1201, 5, 2026), (12021, 3, 31, 1202, 5, 2026)");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();
            var model = new ModelProvider<OrganizationsDictionaryModel>(() => new OrganizationsDictionaryModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "DICTIONARY_UCHR", identifier);
            var presenter = DomainProvider.ResolvePresenter<OrganizationsDictionaryPresenter>(m_db.DataSource, "DICTIONARY_UCHR", identifier);
            var view = RecordingView.Create<IOrganizationsDictionaryView>(out var calls);
            presenter.Open(view, model, null);
            return (presenter, calls);
        }

        [Fact]
        public async Task Organizations_MergingMovesTheReportsToTheOrganizationPickedAndShowsTheProtocol()
        {
            var (presenter, calls) = await OpenOrganizationsAsync();
            // The picked target row: reports go to organization 1203 under budget 7, and DEL_ORGS
            // true is set for the source organizations to be removed.
            var target = new DictionaryList { new Dictionary<string, object> { ["LINK_BUDGET"] = 7, ["LINK_ORGANIZATION"] = 1203, ["DEL_ORGS"] = true } };

            // Calls the selection handler the way a merge dialog's result arrives: RelationID
            // picks the merge branch and Current lists the sources, 1201 and 1202.
            presenter.OnValuesSelected(calls, target, new BaseSelectModifyingContext { RelationID = "ID_ORGANIZATION_MERGING", Current = new List<int> { 1201, 1202 } });

            // Each report keeps its own link but now carries organization 1203 and budget 7, both
            // taken from the target row.
            Assert.Equal(new[] { "12011|1203|7", "12012|1203|7", "12021|1203|7" },
                await m_db.QueryAsync("select link_saved_form || '|' || link_organization || '|' || link_budget from dbo.saved_form order by link_saved_form"));
            Assert.Equal(new[] { "003" }, await m_db.QueryAsync("select code from dbo.organization order by code"));
            var protocol = (string)Assert.Single(calls.Calls, c => c.Name == "ShowHtmlProtocol").Args[0];
            // The protocol has one row per source organization with code, name and number of
            // reports moved: 2 for 1201 and 1 for 1202.
            Assert.Contains("<td>001</td><td>Школа 1</td><td>2</td>", protocol);
            Assert.Contains("<td>002</td><td>Школа 2</td><td>1</td>", protocol);
        }

        [Fact]
        public async Task Organizations_MergingIntoAnOrganizationOutOfTheTreeIsRefusedAndMovesNothing()
        {
            var (presenter, calls) = await OpenOrganizationsAsync();
            // A DBNull budget is the case under test: the target has no place in the tree, so the
            // merge must be refused.
            var target = new DictionaryList { new Dictionary<string, object> { ["LINK_BUDGET"] = DBNull.Value, ["LINK_ORGANIZATION"] = 1203, ["DEL_ORGS"] = true } };

            presenter.OnValuesSelected(calls, target, new BaseSelectModifyingContext { RelationID = "ID_ORGANIZATION_MERGING", Current = new List<int> { 1201 } });

            // The refusal appears in m_box as a message with this title and text.
            Assert.Contains(("Внимание", "Нельзя перемещать отчеты в организацию, которой нет в дереве."), m_box.Shown);
            Assert.Equal(new[] { "1201", "1201", "1202" }, await m_db.QueryAsync("select link_organization from dbo.saved_form order by link_saved_form"));
            Assert.Equal(3, (await m_db.QueryAsync("select code from dbo.organization")).Count);
            Assert.DoesNotContain(calls.Calls, c => c.Name == "ShowHtmlProtocol");
        }
    }
}
