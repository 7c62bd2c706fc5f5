/*
 * Seeds one quarterly schedule with two users, two forms and two periods, one already over and one
 * far in the future, plus a saved report for form 8 in the past period. It then runs the scheduled
 * task registered as Svod.Notice.Auto twice and checks which notices it wrote.
 */
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Scheduler;
using Xunit;

namespace Allabex.Svod.Tests
{
    public class NoticeAutoJobTests : IClassFixture<SvodDatabase>
    {
        readonly SvodDatabase m_db;

        public NoticeAutoJobTests(SvodDatabase db) => m_db = db;

        [Fact]
        public async Task NoticeAuto_NoticesTheUsersOfTheReportsPastTheirPeriodNotCreatedOnce()
        {
            // Each script is read from the test output folder and run in the order listed, before
            // the rows below are inserted.
            foreach (var script in new[] { "planner.sql", "report_task_list.sql", "notice_auto.sql" })
                await m_db.ExecuteAsync(await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, script)));
            await m_db.ExecuteAsync(@"insert into dbo.timing (name) values ('Квартал');
                insert into dbo.timing_user values (1, 10), (1, 11);
                insert into dbo.timing_form (link_timing, link_form) values (1, 7), (1, 8);
                insert into dbo.timing_budget_tree values (1, 2, 3);
                insert into dbo.timing_period values (1, 1, 1, '2020-01-01', '2020-03-31'), (1, 1, 2, '2999-04-01', '2999-06-30');
                insert into dbo.saved_form (link_task, link_form, link_organization, link_budget, ""year"", period_type, period_number) values (1, 8, 3, 2, 2020, 1, 1)");

            // The task type is found by its registered name and then built by reflection, so its
            // constructor must accept the dependencies and the save proxy in exactly this order.
            Assert.True(new SchedulerTaskTypesProvider().TryGetTaskType("Svod.Notice.Auto", out var type));
            var deps = new SvodSchedulerTaskDeps<RemoteMessagingSettings>(new RemoteMessagingSettings(), null, m_db.DataSource, null);
            var task = (SvodSchedulerTask<RemoteMessagingSettings>)Activator.CreateInstance(type, deps, new SaveDataProxy());
            // The second run must add nothing: if notices were written again, the two expected
            // rows below would become four.
            await task.RunAsync(CancellationToken.None);
            await task.RunAsync(CancellationToken.None);

            // Trace: form 8 already has a saved report for 2020 period 1, and the 2999 period has
            // not ended yet. That leaves form 7 in 2020 period 1, once for user 10 and once for
            // user 11.
            Assert.Equal(new[] { "10|7|2020|1", "11|7|2020|1" },
                await m_db.QueryAsync("select link_user || '|' || link_form || '|' || \"year\" || '|' || period_number from dbo.notice order by link_user"));
        }
    }
}
