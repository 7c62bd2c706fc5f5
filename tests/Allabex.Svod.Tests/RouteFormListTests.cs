/*
 * Tests for the route agreement edit screen and for screens whose presenters and models come from
 * DomainProvider and ModelProvider over a seeded database. The route tests create or copy a route
 * through RouteAgreementEditPresenter.Save. They check the stored rows, the link written back into
 * the identifier and, in the first test, that the open routes list is refreshed. The form list and
 * e-archive tests resolve the presenter by type or through DomainResolvingMixin, take their model
 * from the ResolveModel helper, and check the rows shown.
 */
using System.Data;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Generator;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainModels.RouteAgreement;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.DomainObjects.ModelIdentifiers.RouteAgreement;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Generator;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;
using Allabex.Svod.DomainPresenters.Presenters.RouteAgreement;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Svod.Views.UI.RouteAgreement;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// The route agreement's screen with the routes' list open, and the screens whose models take their
    /// dependencies (the report form list, the e-archive) made through DomainProvider, over 031/sql.
    /// </summary>
    [Collection("ChooseBox")]
    public class RouteFormListTests(SvodDatabase db) : SvodScreens(db)
    {
        /// <summary>A model of <typeparamref name="T"/> made by 087's ModelProvider (the container's way, with its dependencies) over the data base.</summary>
        T ResolveModel<T>(object identifier) where T : class =>
            new ModelProvider<T>(() => (T)ModelProvider.ResolveModel(typeof(T))).ResolveModel(m_db.DataSource, null, identifier);

        [Fact]
        public async Task RouteAgreement_ANewRouteSavedIsStoredAndTheOpenRouteListIsShownAgain()
        {
            // Route and dictionary rows for ROUTE_AGREEMENT are emptied, so after the save the
            // list can hold only the new route.
            await LoadAsync("base_dictionary.sql", "report_svod_settings.sql", "route_agreement.sql");
            await m_db.ExecuteAsync("delete from dbo.route_agreement; delete from dbo.base_dictionary_row where entity_id = 'ROUTE_AGREEMENT'");
            SynchronizationContext.SetSynchronizationContext(null);
            // the routes' list open (its model kept with its presenter while it is open)
            var listIdentifier = new BaseDictionaryIdentifier();
            // The list's model is resolved for the ROUTE_AGREEMENT entity and built before the
            // list presenter opens it.
            var listModel = new ModelProvider<BaseDictionaryModel>(() => new BaseDictionaryModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, "ROUTE_AGREEMENT", listIdentifier);
            listModel.Build(null);
            var list = DomainProvider.ResolvePresenter<BaseDictionaryPresenter>(m_db.DataSource, "ROUTE_AGREEMENT", listIdentifier);
            // The list stays open during the save and is closed in finally.
            list.Open(RecordingView.Create<IBaseDictionaryView>(out var listCalls), listModel, null);
            try
            {
                // a new route, as the command Svod.CreateRouteAgreement opens it
                var identifier = new RouteAgreementEditIdentifier { RouteAgreementLink = SvodConstants.GetFakeLink() };
                // The identifier carries a fake link, which marks the route as new.
                var model = new ModelProvider<RouteAgreementEditModel>(() => new RouteAgreementEditModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
                model.Build(null);
                var presenter = DomainProvider.ResolvePresenter<RouteAgreementEditPresenter>(m_db.DataSource, identifier);
                presenter.Open(RecordingView.Create<IRouteAgreementEditView>(out _), model, null);
                // The name is set on the single description row that the build left for the new
                // route.
                model.RouteDescription.Rows[0]["NAME"] = "Согласование годовой отчетности";
                // Earlier calls are cleared, so any RefreshView found later comes from the save.
                listCalls.Calls.Clear();

                presenter.Save(null);

                Assert.Empty(m_box.Shown);
                // Exactly one route is stored with that name.
                var link = Assert.Single(await m_db.QueryAsync("select link_route_agreement from dbo.route_agreement where name = 'Согласование годовой отчетности'"));
                // After the save, the identifier carries the stored link in place of the fake one.
                Assert.Equal(int.Parse(link), identifier.RouteAgreementLink);
                // Saving the route refreshes the open list.
                Assert.Contains(listCalls.Calls, c => c.Name == "RefreshView");
                // The list's model is reloaded and holds only the new route, under its stored
                // link.
                Assert.Equal(link, Convert.ToString(Assert.Single(listModel.Data.Rows.Cast<System.Data.DataRow>())["link"]));
            }
            finally
            {
                // Closing the list in finally runs even when an assert fails.
                list.Close();
            }
        }

        [Fact]
        public async Task RouteAgreement_ACopySavedIsANewRouteWithTheApproversAndBudgetsOfTheRouteCopied()
        {
            await LoadAsync("base_dictionary.sql", "report_svod_settings.sql", "route_agreement.sql");
            // Route 1501 has two approvers in order (a user, then a role) and one budget row,
            // budget 7 with organization 301.
            await m_db.ExecuteAsync(@"delete from dbo.route_agreement;
                insert into dbo.route_agreement (link_route_agreement, name) values (1501, 'Бюджетная');
                insert into dbo.route_agreement_user (link_route_agreement, link_user, login, ""order"", is_role) values (1501, 501, 'ivanov', 1, false), (1501, 610, 'Проверяющие', 2, true);
                insert into dbo.route_agreement_budget values (1501, 7, 301)");
            SynchronizationContext.SetSynchronizationContext(null);
            // as the command Svod.CopyRouteAgreement opens the copy
            var identifier = new RouteAgreementEditIdentifier { RouteAgreementLink = SvodConstants.GetFakeLink(), CopyLink = 1501 };
            var model = new ModelProvider<RouteAgreementEditModel>(() => new RouteAgreementEditModel(new BaseModelDeps(), new LoadDataProxy())).ResolveModel(m_db.DataSource, identifier);
            model.Build(null);
            var presenter = DomainProvider.ResolvePresenter<RouteAgreementEditPresenter>(m_db.DataSource, identifier);
            presenter.Open(RecordingView.Create<IRouteAgreementEditView>(out _), model, null);
            // Only the name is changed; the approvers and budgets come from the copied route.
            model.RouteDescription.Rows[0]["NAME"] = "Бюджетная (копия)";

            presenter.Save(null);

            Assert.Empty(m_box.Shown);
            // The copy is given its own link, not the source's link.
            Assert.NotEqual(1501, identifier.RouteAgreementLink);
            // CopyLink is cleared once the copy is saved.
            Assert.Null(identifier.CopyLink);
            // Ordered by name, the source route comes first; both routes list the same approvers
            // in their order and the same budget pair.
            Assert.Equal(new[] { "Бюджетная|ivanov,Проверяющие|7-301", "Бюджетная (копия)|ivanov,Проверяющие|7-301" },
                await m_db.QueryAsync(@"select r.name || '|' || (select string_agg(u.login, ',' order by u.""order"") from dbo.route_agreement_user u where u.link_route_agreement = r.link_route_agreement)
                    || '|' || (select string_agg(b.link_budget || '-' || b.link_organization, ',') from dbo.route_agreement_budget b where b.link_route_agreement = r.link_route_agreement)
                    from dbo.route_agreement r order by r.name"));
        }

        [Fact]
        public async Task FormList_MadeThroughDomainProviderShowsTheFormsOfTheDatabase()
        {
            await LoadAsync("base_dictionary.sql", "report_forms.sql");
            await m_db.ExecuteAsync(@"delete from dbo.report_form;
                insert into dbo.report_form (link_form, form_code, name) values (31, 'F0503117', 'Отчет об исполнении'), (32, 'F0503127', 'Отчет о кассе')");
            SynchronizationContext.SetSynchronizationContext(null);
            var identifier = new BaseDictionaryIdentifier();

            // the presenter takes its model in its constructor: DomainProvider has the model made with its dependencies
            var presenter = Assert.IsType<ReportFormListPresenter>(DomainProvider.ResolvePresenter(typeof(ReportFormListPresenter), m_db.DataSource, identifier));
            // The model is taken from the container through the helper, with its dependencies, and
            // built before Open.
            var model = ResolveModel<ReportFormListModel>(identifier);
            model.Build(null);
            // The view interface is shared with ReportScreensTests because it adds the export and
            // import views.
            presenter.Open(RecordingView.Create<ReportScreensTests.IReportFormListTestView>(out var calls), model, null);

            Assert.Empty(m_box.Shown);
            Assert.Contains(calls.Calls, c => c.Name == "ShowView");
            // Sorting the pairs keeps the check from depending on the order of the rows.
            Assert.Equal(new[] { "31|F0503117", "32|F0503127" }, presenter.SimpleModel.Data.Rows.Cast<DataRow>().Select(r => r["link_form"] + "|" + r["form_code"]).OrderBy(s => s));
        }

        [Fact]
        public async Task EArchive_OpenedThroughDomainProviderShowsTheReportsOfThePeriod()
        {
            await LoadAsync("base_dictionary.sql", "report_task_list.sql");
            await m_db.ExecuteAsync(@"delete from dbo.saved_form;
                insert into dbo.saved_form (link_saved_form, link_task, link_form, form_code, ""year"", period_type, period_number, is_active) values
                    (9011, 901, 31, 'F0503117', 2026, 2, 1, true), (9031, 903, 32, 'F0503127', 2026, 2, 1, true),
                    (9021, 902, 31, 'F0503117', 2026, 2, 2, true)");
            SynchronizationContext.SetSynchronizationContext(null);
            // as the navigation opens the archive (ReportNavigationPresenter: DomainResolvingMixin.ResolveSimplePresenter)
            var identifier = new ReportTaskListIdentifier { Periods = new List<Period> { new Period(2, 1, 2026) } };
            // Resolved the way the navigation screen opens the archive.
            var presenter = DomainResolvingMixin.ResolveSimplePresenter<SvodEArcPresenter>(m_db.DataSource, identifier);
            var model = ResolveModel<SvodEArcModel>(identifier);
            model.Build(null);
            presenter.Open(RecordingView.Create<ISvodEArcView>(out var calls), model, null);

            Assert.Empty(m_box.Shown);
            Assert.Contains(calls.Calls, c => c.Name == "ShowView");
            // 9011 and 9031 are the quarter 1 rows; 9021, of quarter 2, is not shown.
            Assert.Equal(new[] { "9011|F0503117", "9031|F0503127" }, presenter.SimpleModel.Tasks.Rows.Cast<DataRow>().Select(r => r["link_saved_form"] + "|" + r["form_code"]).OrderBy(s => s));
        }
    }
}
