/*
 * Runs the LoadUniDictVR scheduler task against the test database with default job settings. With
 * no service address set, it must end in an error whose text names the dictionary setting
 * involved.
 */
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.TaskSchedulerService.Common.Tasks;
using Xunit;

namespace Allabex.Svod.Tests
{
    public class EBudgetJobTests : IClassFixture<SvodDatabase>
    {
        readonly SvodDatabase m_db;

        public EBudgetJobTests(SvodDatabase db) => m_db = db;

        [Fact]
        public async Task LoadUniDictVR_EndsWithAnErrorNamingTheSettingWhenTheServiceAddressIsNotSet()
        {
            Assert.True(new SchedulerTaskTypesProvider().TryGetTaskType("LoadUniDictVR", out var type));
            var deps = new SvodSchedulerTaskDeps<ServerJobSettings>(new ServerJobSettings(), null, m_db.DataSource, null);
            // The task type is created by reflection, so its constructor must accept the deps,
            // options loader and budget tasks in this order.
            var task = (SvodSchedulerTask<ServerJobSettings>)Activator.CreateInstance(type, deps, new OptionsLoader(), new OpenBudgetTasks());

            await task.RunAsync(CancellationToken.None);

            Assert.Equal(TaskResultType.Error, task.TaskState.ResultType);
            Assert.Contains("Справочник кодов видов расходов", task.TaskState.ResultText);
        }
    }
}
