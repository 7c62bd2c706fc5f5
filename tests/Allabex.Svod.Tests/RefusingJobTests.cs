/*
 * Checks that five scheduler tasks, each created from its task-type id, throw
 * NotSupportedException when run. Create finds the type through the task-type provider and builds
 * it with a deps object holding the settings and data source, followed by any extra constructor
 * arguments. Provider wraps a model factory in a ModelProvider whose lambda supplies a new
 * BaseModelDeps and LoadDataProxy. The organisation-sync case runs two organisation scripts first,
 * so its refusal comes after the organisations have been read.
 */
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainModels.EOD.BFT;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.Utils.Settings.BFT;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>The exchanges with the BFT service and the import from the exchange service refuse: their protocols are not known.</summary>
    public class RefusingJobTests : IClassFixture<SvodDatabase>
    {
        readonly SvodDatabase m_db;

        public RefusingJobTests(SvodDatabase db) => m_db = db;

        static object Create<TSettings>(string id, TSettings settings, Core.Data.DataSource dataSource, params object[] more) where TSettings : class
        {
            // The assertion stops the test on an unknown id, before a null type can reach
            // Activator.
            Assert.True(new SchedulerTaskTypesProvider().TryGetTaskType(id, out var type));
            // Arguments are positional: the deps come first, then "more" in the order given. They
            // must match a constructor of the task type, or CreateInstance throws
            // MissingMethodException.
            return Activator.CreateInstance(type, new object[] { new SvodSchedulerTaskDeps<TSettings>(settings, null, dataSource, null) }.Concat(more).ToArray());
        }

        static ModelProvider<T> Provider<T>(Func<BaseModelDeps, LoadDataProxy, T> create) where T : class => new(() => create(new BaseModelDeps(), new LoadDataProxy()));

        [Fact]
        public async Task ImportBFTBudgetRegistry_Refuses()
        {
            // The model provider is passed as the second constructor argument, after the deps.
            var task = (SvodSchedulerTask<BFTDictImportSettings>)Create("ImportBFTBudgetRegistryTask", new BFTDictImportSettings { ServiceUrl = "http://127.0.0.1:9/" }, null,
                Provider((d, p) => new BFTBudgetRegistryImportModel(d, p)));
            await Assert.ThrowsAsync<NotSupportedException>(() => task.RunAsync(CancellationToken.None));
        }

        [Fact]
        public async Task ImportBFTDicts_Refuses()
        {
            // This type is built from the deps alone, with no model provider and no data source.
            var task = (SvodSchedulerTask<BFTDictImportSettings>)Create("ImportBFTDicts", new BFTDictImportSettings { ServiceUrl = "http://127.0.0.1:9/" }, null);
            await Assert.ThrowsAsync<NotSupportedException>(() => task.RunAsync(CancellationToken.None));
        }

        [Fact]
        public async Task SyncOrgsWithBFT_RefusesAfterReadingTheOrganisations()
        {
            // The scripts are read from the test output folder and executed in order, the first
            // script before the second.
            foreach (var script in new[] { "org_rubp.sql", "org_egrul.sql" })
                await m_db.ExecuteAsync(await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, script)));
            // This task type takes a model provider and then a separate LoadDataProxy after the
            // deps.
            var task = (SvodSchedulerTask<ServerJobSettings>)Create("SyncOrgsWithBFT", new ServerJobSettings(), m_db.DataSource,
                Provider((d, p) => new BFTImportOrgModel(d, p)), new LoadDataProxy());
            await Assert.ThrowsAsync<NotSupportedException>(() => task.RunAsync(CancellationToken.None));
        }

        [Fact]
        public async Task SyncOrgsWithBFTPeriod_Refuses()
        {
            // This is the same settings type and model as the non-period sync, but no scripts are
            // run beforehand.
            var task = (SvodSchedulerTask<ServerJobSettings>)Create("SyncOrgsWithBFTPeriod", new ServerJobSettings(), m_db.DataSource, Provider((d, p) => new BFTImportOrgModel(d, p)));
            await Assert.ThrowsAsync<NotSupportedException>(() => task.RunAsync(CancellationToken.None));
        }

        [Fact]
        public async Task ImportFromServiceAuto_Refuses()
        {
            // Default remote messaging settings are passed, and only the refusal is checked.
            var task = (SvodSchedulerTask<RemoteMessagingSettings>)Create("Svod.ImportFromService.Auto", new RemoteMessagingSettings(), m_db.DataSource,
                Provider((d, p) => new SavedFormImportFromServiceModel(d, p)));
            await Assert.ThrowsAsync<NotSupportedException>(() => task.RunAsync(CancellationToken.None));
        }
    }
}
