/*
 * Calls menu tasks directly and checks the single presenter each opens: its type, identifier,
 * frame type and title, taken from the FrameContext. Tests that need names from the database first
 * load the reader scripts through LoadReadersAsync and insert the row the task reads. Two tests
 * build their own inputs: CopyOrganization gets a presenter resolved in a host container as its
 * caller, and SendMailInSupport builds StatusBarTasks from a MainDataSource and a UiDataRunner
 * whose factory keeps the presenter it creates.
 */
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.RouteAgreement;
using Allabex.Svod.DomainPresenters.Presenters;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.RouteAgreement;
using Allabex.Svod.DomainPresenters.Presenters.Schedule;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Views.UI.Abstract;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>The menu commands of 031 that open screens (Tasks/SystemDictionsTasks.cs, Tasks/NavigatorTasks.cs, Tasks/StatusBarTasks.cs), as the menu calls them.</summary>
    [Collection("ChooseBox")]
    public class MenuTests(SvodDatabase db) : SvodScreens(db, keepsOpened: true)
    {
        // the readers of the names of the routes and schedules (load_data.sql) over the tables they read
        Task LoadReadersAsync() => LoadAsync("unidict.sql", "base_dictionary.sql", "planner.sql", "route_agreement.sql", "report_task_list.sql", "report_svod_settings.sql", "load_data.sql");

        /// <summary>
        /// This throws InvalidCastException for a presenter not opened in a frame, so it is only
        /// used on presenters expected to be in one.
        /// </summary>
        static string Title(SimplePresenter presenter) => ((FrameContext)presenter.ViewContext).FrameInfo.Text;

        [Fact]
        public async Task OpenRouteAgreement_OpensTheRoutesEditorUnderTheNameReadFromTheDatabase()
        {
            await LoadReadersAsync();
            // The route's name inserted here is the title expected below.
            await m_db.ExecuteAsync("insert into dbo.route_agreement (link_route_agreement, name) values (1301, 'Согласование бюджетной отчетности')");
            SynchronizationContext.SetSynchronizationContext(null);

            // The route link is passed as the task gets it from the menu.
            SystemDictionsTasks.OpenRouteList(m_db.DataSource, 1301);

            var presenter = Assert.IsType<RouteAgreementEditPresenter>(Assert.Single(m_opened));
            // The editor's identifier carries the route link that was passed in.
            Assert.Equal(1301, ((RouteAgreementEditIdentifier)presenter.Identifier).RouteAgreementLink);
            Assert.Equal("Согласование бюджетной отчетности", Title(presenter));
            // The opened editor's Parent is the data source instance itself.
            Assert.Same(m_db.DataSource, presenter.Parent);
        }

        [Fact]
        public async Task OpenReportPlan_OpensNothingForAScheduleNotInTheDatabase()
        {
            await LoadReadersAsync();
            // Deleting the schedule makes sure link 1399 is absent on every run.
            await m_db.ExecuteAsync("delete from dbo.timing where link_timing = 1399");
            SynchronizationContext.SetSynchronizationContext(null);

            SystemDictionsTasks.OpenReportPlan(m_db.DataSource, 1399);

            // the schedule is read without an error: there is only nothing to open
            Assert.Empty(m_box.Shown);
            // Nothing was opened for a missing schedule.
            Assert.Empty(m_opened);
        }

        [Fact]
        public async Task ExecuteDataBaseSync_OpensTheChoiceOfTheReportsOfTheProfileUnderItsName()
        {
            await LoadAsync("base_dictionary.sql", "db_sync_profile.sql");
            // The profile is stored in the card table with its name.
            await m_db.ExecuteAsync("insert into dbo.db_sync_profile (link_sync_profile, name, server) values (1401, 'Район', '10.0.0.7')");
            SynchronizationContext.SetSynchronizationContext(null);

            SystemDictionsTasks.ExecuteDataBaseSync(m_db.DataSource, 1401);

            var presenter = Assert.IsType<DataBaseSyncReportsSelectPresenter>(Assert.Single(m_opened));
            // The identifier's object links hold just the profile's link.
            Assert.Equal(new[] { 1401 }, ((BaseDictionaryIdentifier)presenter.Identifier).ObjectLinks);
            // The title is the fixed word with the profile's name in parentheses.
            Assert.Equal("Синхронизация (Район)", Title(presenter));
        }

        [Fact]
        public void CopyOrganization_FromAHostedScreenOpensANewOrganizationCopyingTheOneInAUtilityFrame()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            // The caller is a plain presenter in a HostContainerContext, the hosted case the test
            // name refers to.
            var caller = DomainProvider.ResolvePresenter<SimplePresenter<IView, ISimpleModel>>(m_db.DataSource, new HostContainerContext());
            // The caller's own entry is cleared, so only the presenter the task opens is counted.
            m_opened.Clear();

            SystemDictionsTasks.CopyOrganization(caller, m_db.DataSource, 1501);

            var presenter = Assert.IsType<OrganizationPresenter>(Assert.Single(m_opened));
            var identifier = (OrganizationIdentifier)presenter.Identifier;
            // The new organisation gets a negative link, and the copied one's link goes into
            // CopyLink.
            Assert.True(identifier.Link < 0);
            Assert.Equal(1501, identifier.CopyLink);
            var frame = (FrameContext)presenter.ViewContext;
            Assert.Equal(FrameType.UtilityControl, frame.FrameType);
            Assert.Equal("Новая организация", frame.FrameInfo.Text);
        }
    
        /// <summary>The main data source of the application, as the host gives it.</summary>
        sealed class MainDataSource : ISvodDataSourceProvider
        {
            /// <summary>
            /// This holds the data source the application treats as its main one.
            /// </summary>
            readonly Core.Data.DataSource m_dataSource;

            public MainDataSource(Core.Data.DataSource dataSource) => m_dataSource = dataSource;

            /// <summary>
            /// It returns an already completed task with the source it was given.
            /// </summary>
            public Task<Core.Data.DataSource> GetMainDataSourceAsync(CancellationToken cancellationToken = default) => Task.FromResult(m_dataSource);
        }

        [Fact]
        public async Task SendMailInSupport_OpensTheContactFormOverTheMainDataSourceInAControlFrame()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            // The factory stores the presenter it creates, so the test can inspect it after the
            // task returns.
            UserContactFormPresenter opened = null;
            var runner = new UiDataRunner<UserContactFormPresenter>(() => opened = new UserContactFormPresenter(
                new SvodPresenterDeps<IUserContactFormView, UserContactFormModel>(RecordingView.Create<IUserContactFormView>(out _), null,
                    new UserContactFormModel(new BaseModelDeps()), null, new LoadDataProxy(), null, null, null, null, null, null, null)));

            // The task receives the main data source from the provider and opens the contact form
            // through the runner.
            await new StatusBarTasks(new MainDataSource(m_db.DataSource), runner).SendMailInSupportAsync();

            Assert.NotNull(opened);
            // The form was opened over the provider's data source instance.
            Assert.Same(m_db.DataSource, opened.DataSource);
            Assert.Equal(FrameType.Control, ((FrameContext)opened.ViewContext).FrameType);
        }
    
        [Fact]
        public void OpenBaseDictionaryList_OpensTheSystemDictionaryOfTheCodeWithoutItsReportSuffixInATabUnderTheItemsName()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            // A navigation node is created through the tree's provider and given the item's name
            // and node type.
            var item = Core.Tree.NodeTree<Core.DomainObjects.Nodes.INavigationItem>.Provider.NewNode();
            item.Data = new Core.DomainObjects.Nodes.NavigationItem { Name = "Учреждения", NodeSType = "NODE_BASE_DICT_SYS" };

            // The code passed carries a trailing 2, and the node is the one whose name titles the
            // tab.
            NavigatorTasks.OpenBaseDictionaryList(m_db.DataSource, null, "DICTIONARY_UCHR2", item);

            var presenter = Assert.IsType<OrganizationsDictionaryPresenter>(Assert.Single(m_opened));
            // The relation id drops the trailing suffix: "DICTIONARY_UCHR2" becomes
            // "DICTIONARY_UCHR".
            Assert.Equal("DICTIONARY_UCHR", presenter.RelationID);
            // The dictionary opens in ForSelect mode.
            Assert.Equal(Utils.Enums.BaseDictionaryOpenMode.ForSelect, ((BaseDictionaryIdentifier)presenter.Identifier).OpenMode);
            var frame = (FrameContext)presenter.ViewContext;
            Assert.Equal(FrameType.TabFrame, frame.FrameType);
            // The tab's title is the navigation item's name.
            Assert.Equal("Учреждения", frame.FrameInfo.Text);
        }
    }
}
