using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Allabex.Core.Logging;
using Allabex.Smev.Sync.Service;
using Allabex.Smev.Sync.Service.V2;
using Xunit;

namespace Allabex.SMU.Tests
{
    // 012's jobs no other test runs.
    public class SmevSyncServiceStartAndQueueTests
    {
        // The service's start and stop as mono-service calls them: the start reads MsuConnectionString, loads
        // 133/134 by name and starts the SMEV 2 job (appSettings Smev2), whose pass reaches SQL Server's client
        // (no SQL Server runs here), writing to the service's own log; the stop disposes the job's timer.
        [Fact]
        public void Service_StartsItsJobAndStops()
        {
            var logs = Path.Combine(Path.GetTempPath(), "smevsync-" + Guid.NewGuid().ToString("N"));
            var previous = Loggers.LogDirectory;
            var timeout = SmevSyncDb.ConnectionTimeout;
            var service = new SmevSyncWindowsService();
            Func<string> log = () => Directory.Exists(logs) ? string.Concat(Directory.GetFiles(logs, "*", SearchOption.AllDirectories).Select(File.ReadAllText)) : "";
            try
            {
                Loggers.LogDirectory = logs;
                // the service's event log in a folder, as README's mono-service line has it
                Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(logs, "eventlog"));
                SmevSyncDb.ConnectionTimeout = 1;
                Call(service, "OnStart", new object[] { new string[0] });

                Assert.Equal(new[] { "ProcessingComes" }, TimerActionManager.Timers.Keys.ToArray());
                Assert.True(SpinWait.SpinUntil(() => log().Contains("Задача \"Обработка заявок СМЭВ 2\" выполнена."), 60000));
                Assert.True(SpinWait.SpinUntil(() => TimerActionManager.Timers.Values.All(timer => timer.Enabled), 30000));
                Call(service, "OnStop", new object[0]);

                Assert.Empty(TimerActionManager.Timers);
                Assert.Contains("Сервис запущен", File.ReadAllText(Path.Combine(logs, "AllabexSmevSyncService.log")));
                Assert.Contains("Ошибка в задаче \"Обработка заявок СМЭВ 2\"", log());
                Assert.Contains("SqlException", log());
                Assert.Contains("Сервис остановлен.", log());
            }
            finally
            {
                SmevSyncThreads.DisposeAll();
                Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", null);
                SmevSyncDb.ConnectionTimeout = timeout;
                NLog.LogManager.Shutdown();
                Loggers.LogDirectory = previous;
                if (Directory.Exists(logs)) Directory.Delete(logs, true);
            }
        }

        // The SMEV 2 queue as ProcessingComes takes it, kind by kind: taking one kind's applications out of the
        // queue leaves exactly the other kinds' applications in it (a left one would be sent again next pass).
        [Fact]
        public void Smev2Queue_TakingOneKindLeavesTheOthers()
        {
            var other = new Come(-3, "B", ComeState.Send);
            SmevSync2.UnprocessedDataAdd(new[] { new Come(-1, "A", ComeState.Send), new Come(-2, "A", ComeState.Process), other });
            try
            {
                var kind = SmevSync2.GetUnprocessedComesByType().Single(group => group.Key == "A").ToList();
                SmevSync2.Processing(kind);
                SmevSync2.ProcessedDataRemove(kind);

                Assert.Equal(new[] { other }, SmevSync2.GetUnprocessedComesByType().SelectMany(group => group).ToArray());
                Assert.Equal(0, SmevSync2.ProcessedDataCount(come => true));
            }
            finally
            {
                var rest = SmevSync2.GetUnprocessedComesByType().SelectMany(group => group).ToList();
                SmevSync2.Processing(rest);
                SmevSync2.ProcessedDataRemove(rest);
            }
        }

        private static void Call(SmevSyncWindowsService service, string method, object[] arguments) =>
            typeof(SmevSyncWindowsService).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, arguments);
    }
}
