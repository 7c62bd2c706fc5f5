using Allabex.Core;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.Utils;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.TaskSchedulerService.Common;
using Xunit;

namespace Allabex.Svod.Tests
{
    public class SchedulerJobTests : IClassFixture<SvodDatabase>
    {
        readonly SvodDatabase m_db;

        public SchedulerJobTests(SvodDatabase db) => m_db = db;

        sealed class Box : IChooseBox
        {
            public readonly List<string> Texts = new List<string>();
            public int Show(string text, string caption, ChooseIcons icon, string defaultButton, params string[] arrayButtons) => Show(text, caption, icon, "", 1);
            public int Show(string text, string caption, ChooseIcons icon, string buttons, int defaultButton) { Texts.Add(text); return 1; }
        }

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
        public async Task CheckClientVersion_WarnsWhenTheClientIsOutsideTheRangeOfTheOption(string version, string warning)
        {
            await m_db.ExecuteAsync("select dbo.set_val('NEED_CLIENT_VERSION', 'CHAR_VALUE', '9.0 9.5')");
            _ = typeof(CheckClientVersionTask).Assembly;
            Assert.True(new SchedulerTaskTypesProvider().TryGetTaskType("CheckClientVersion", out var type));
            Assert.Equal(typeof(CheckClientVersionTask), type);
            var box = new Box();
            ChooseBox.Init(box);
            try
            {
                var deps = new SchedulerTaskDeps<TaskSchedulerServiceSettings>(new TaskSchedulerServiceSettings(), null, m_db.DataSource, null);
                var task = (SchedulerTask<TaskSchedulerServiceSettings>)Activator.CreateInstance(type, deps, new OptionsLoader(), new Env { ApplicationVersion = version });
                await task.RunAsync(CancellationToken.None);
            }
            finally
            {
                ChooseBox.Init(null);
            }
            Assert.Equal(warning == null ? Array.Empty<string>() : new[] { warning }, box.Texts);
        }
    }
}
