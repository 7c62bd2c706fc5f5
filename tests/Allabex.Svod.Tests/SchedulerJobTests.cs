/*
 * Runs two scheduler tasks against the shared test database. Each task is found by name through
 * SchedulerTaskTypesProvider and built with Activator.CreateInstance from its dependencies. The
 * client version check writes its warnings through the static ChooseBox, which a recording Box
 * replaces for the run. The update task is pointed at a local SMTP sink through mail options set
 * in the database, and both tests judge the outcome from what was recorded and from the tables.
 */
using Allabex.Core;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.Utils;
using Allabex.Svod.DomainModels.Options;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.TaskSchedulerService.Common;
using Xunit;

namespace Allabex.Svod.Tests
{
    /// <summary>
    /// One SvodDatabase is shared by all tests of the class through the xunit class fixture.
    /// </summary>
    public class SchedulerJobTests : IClassFixture<SvodDatabase>
    {
        readonly SvodDatabase m_db;

        public SchedulerJobTests(SvodDatabase db) => m_db = db;

        /// <summary>
        /// Records every text shown and always answers 1. The overload taking button names forwards
        /// to the other, so calls to either overload are recorded.
        /// </summary>
        sealed class Box : IChooseBox
        {
            public readonly List<string> Texts = new List<string>();
            public int Show(string text, string caption, ChooseIcons icon, string defaultButton, params string[] arrayButtons) => Show(text, caption, icon, "", 1);
            public int Show(string text, string caption, ChooseIcons icon, string buttons, int defaultButton) { Texts.Add(text); return 1; }
        }

        /// <summary>
        /// The application environment handed to the task. AppAssemblyVersion is parsed from
        /// ApplicationVersion, so setting that one string sets both.
        /// </summary>
        sealed class Env : IAppEnvironment
        {
            public Version AppAssemblyVersion => Version.Parse(ApplicationVersion);
            public string ApplicationVersion { get; set; }
            public string AppDataPath => Path.GetTempPath();
            public bool IsWebApplication => false;
            public bool IsDesktopApplication => true;
            public bool IsWebSide => false;
            public ApplicationType ApplicationType => ApplicationType.Windows;
        }

        [Theory]
        [InlineData("8.1", "Версия комплекса меньше минимальной: 9.0")]
        [InlineData("9.10", "Версия комплекса должна быть в диапазоне от 9.0 до 9.5")]
        [InlineData("9.2", null)]
        [InlineData("9.5.0.0", null)]
        public async Task CheckClientVersion_WarnsWhenTheClientIsOutsideTheRangeOfTheOption(string version, string warning)
        {
            await m_db.ExecuteAsync("select dbo.set_val('NEED_CLIENT_VERSION', 'CHAR_VALUE', '9.0 9.5')");
            // Refers to the task's type so that its assembly is loaded before the provider looks
            // the task up by name.
            _ = typeof(CheckClientVersionTask).Assembly;
            Assert.True(new SchedulerTaskTypesProvider().TryGetTaskType("CheckClientVersion", out var type));
            Assert.Equal(typeof(CheckClientVersionTask), type);
            var box = new Box();
            // ChooseBox is static. The finally block puts null back so later tests do not write
            // into this box.
            ChooseBox.Init(box);
            try
            {
                var deps = new SchedulerTaskDeps<TaskSchedulerServiceSettings>(new TaskSchedulerServiceSettings(), null, m_db.DataSource, null);
                // The constructor is chosen by the argument types: dependencies, options loader
                // and environment.
                var task = (SchedulerTask<TaskSchedulerServiceSettings>)Activator.CreateInstance(type, deps, new OptionsLoader(), new Env { ApplicationVersion = version });
                await task.RunAsync(CancellationToken.None);
            }
            finally
            {
                ChooseBox.Init(null);
            }
            // No text at all when the version is in range, otherwise exactly the one warning and
            // nothing else.
            Assert.Equal(warning == null ? Array.Empty<string>() : new[] { warning }, box.Texts);
        }

        /// <summary>
        /// Answers every request for the current user with a user whose IsAdminSp is set.
        /// </summary>
        sealed class UpdateAdmin : Allabex.Svod.Utils.ISvodUserAccessor
        {
            public Task<Allabex.Svod.Utils.SvodUserInfo> GetCurrentUserAsync(CancellationToken cancellationToken = default) => Task.FromResult(new Allabex.Svod.Utils.SvodUserInfo { IsAdminSp = true });
        }

        [Fact]
        public async Task UpdateFromTaskScheduler_MailsTheFailedUpdateToItsRecipientsAndReleasesTheLock()
        {
            using var smtp = new SmtpSink();
            await m_db.ExecuteAsync(await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "appupdate.sql")));
            // The app row starts with IS_UPDATING = 1. The options list two recipients in one
            // comma-separated value and send mail to the sink's port on the loopback address.
            await m_db.ExecuteAsync(@"insert into dbo.appupdate_APP (NAME, VERSION, IS_UPDATING) values ('svod', '9.2', 1);
                select dbo.set_val('EMAIL_FOR_SCHEDULER_UPD', 'CHAR_VALUE', 'a@x.ru,b@x.ru'); select dbo.set_val('MAIL_SERVER', 'CHAR_VALUE', '127.0.0.1');
                select dbo.set_val('MAIL_PORT', 'CHAR_VALUE', @port); select dbo.set_val('MAIL_EMAIL', 'CHAR_VALUE', 'svod@x.ru')", new Npgsql.NpgsqlParameter("port", smtp.Port.ToString()));
            Assert.True(new SchedulerTaskTypesProvider().TryGetTaskType("UpdateFromTaskScheduler", out var type));
            var deps = new SvodSchedulerTaskDeps<ServerJobSettings>(new ServerJobSettings(), null, m_db.DataSource, null) { SvodUserAccessor = new UpdateAdmin() };
            var task = (SvodSchedulerTask<ServerJobSettings>)Activator.CreateInstance(type, deps, new OptionsLoader(),
                Microsoft.Extensions.Options.Options.Create(new Allabex.Core.Configuration.LogConfig()), new Env { ApplicationVersion = "9.2" });

            // the update service's protocol is not known, so connecting refuses: the failure is mailed and the lock released
            await Assert.ThrowsAsync<NotSupportedException>(() => task.RunAsync(CancellationToken.None));
            // One message, addressed to both recipients in the order the option lists them.
            Assert.Equal(new[] { "a@x.ru", "b@x.ru" }, Assert.Single(smtp.Messages).To);
            Assert.Equal(new[] { "0" }, await m_db.QueryAsync("select IS_UPDATING::text from dbo.appupdate_APP"));
        }
    }
}
