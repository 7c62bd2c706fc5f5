/*
 * Tests the Wakeup program three ways. It runs the service under mono-service against a local HTTP
 * listener and checks which requests arrive and what it logs. It calls the connection-string
 * parser and PingTimer directly. It runs the command-line switches under mono. Each test instance
 * copies Wakeup.exe and NLog.dll into its own temp folder, which Start uses as the working
 * directory and Dispose deletes.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using Allabex.RemoteMessaging.Tools.Wakeup;
using Xunit;

namespace Allabex.Mono.Tests
{
    public class WakeupTests : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), "wakeup-" + Guid.NewGuid().ToString("N"));

        public WakeupTests()
        {
            // The program as installed: Wakeup.exe and NLog.dll in a folder of their own, with its config beside.
            Directory.CreateDirectory(_dir);
            var bin = AppDomain.CurrentDomain.BaseDirectory;
            foreach (var file in new[] { "Wakeup.exe", "NLog.dll" })
                File.Copy(Path.Combine(bin, file), Path.Combine(_dir, file));
        }

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// Standard input is redirected only when asked, so the switches test can write a line to
        /// the program.
        /// </summary>
        Process Start(string file, string args, bool stdin = false) => Process.Start(new ProcessStartInfo(file, args)
        { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = stdin, WorkingDirectory = _dir });

        [Fact]
        public void Service_pings_each_url_on_its_timer_and_logs_errors()
        {
            var live = "http://127.0.0.1:" + ShareStub.FreePort() + "/";
            // Both ports come from FreePort, but only the first gets a listener, so requests to
            // the "dead" URL fail and should be logged.
            var dead = "http://127.0.0.1:" + ShareStub.FreePort() + "/bus";
            var hits = new ConcurrentQueue<string>();
            var listener = new HttpListener();
            listener.Prefixes.Add(live);
            listener.Start();
            // Records the path of each request and answers with an empty response; listener.Close
            // makes GetContext throw, which ends the loop.
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    while (true)
                    {
                        var ctx = listener.GetContext();
                        hits.Enqueue(ctx.Request.Url.AbsolutePath);
                        ctx.Response.Close();
                    }
                }
                catch (Exception) { }
            });
            // Four entries: "live" should be pinged at /ping; "dead" should log an error; "off"
            // has interval 0; "other" has another provider. The Assert.All below passes only if no
            // request for "off" or "other" ever reaches the listener.
            File.WriteAllText(Path.Combine(_dir, "Wakeup.exe.config"), $@"<configuration><connectionStrings>
  <add name=""live"" providerName=""RMS Wakeup"" connectionString=""URL={live}ping;PingInterval=1"" />
  <add name=""dead"" providerName=""RMS Wakeup"" connectionString=""URL={dead};PingInterval=1"" />
  <add name=""off"" providerName=""RMS Wakeup"" connectionString=""URL={live}off;PingInterval=0"" />
  <add name=""other"" providerName=""System.Data.SqlClient"" connectionString=""URL={live}other;PingInterval=1"" />
</connectionStrings></configuration>");
            var log = Path.Combine(_dir, "wakeup.log");

            var service = Start("mono-service", $"--no-daemon -l:{_dir}/wakeup.lock -d:{_dir} Wakeup.exe");
            try
            {
                // Waits up to 300 × 100 ms for at least two hits and a log line for the dead URL,
                // whichever comes first.
                for (var i = 0; i < 300 && !(hits.Count >= 2 && File.Exists(log) && File.ReadAllText(log).Contains(dead + " - ")); i++)
                    Thread.Sleep(100);
            }
            finally
            {
                // kill sends SIGTERM, so the service stops through its normal path and writes the
                // stop message checked below; the listener is closed last to end the background
                // loop.
                Process.Start("kill", service.Id.ToString()).WaitForExit();
                service.WaitForExit(10000);
                listener.Close();
            }

            Assert.All(hits, path => Assert.Equal("/ping", path));
            Assert.True(hits.Count >= 2);
            var text = File.ReadAllText(log);
            Assert.Contains(dead + " - ", text);
            // A successful ping must leave no error line for the live URL.
            Assert.DoesNotContain(live + "ping - ", text);
            Assert.Contains("Остановка службы.", text);
        }

        [Fact]
        public void Config_entry_is_parsed_into_url_and_interval()
        {
            var args = OnStartArgs.Parse("URL=http://127.0.0.1:1/bus;PingInterval=30");
            Assert.Equal(new Uri("http://127.0.0.1:1/bus"), args.Url);
            // PingInterval is in seconds: 30 becomes a timer Interval of 30000 ms; an entry
            // without PingInterval throws ArgumentException.
            Assert.Equal(30000, new PingTimer(args).Interval);
            Assert.Throws<ArgumentException>(() => OnStartArgs.Parse("URL=http://127.0.0.1:1/bus"));
        }

        [Theory]
        [InlineData("/install", "Installing \"RMS Wakeup\"...")]
        [InlineData("/u", "Uninstalling \"RMS Wakeup\"...")]
        [InlineData("/help", "Wakeup.exe [/[i]nstall] [/[u]ninstall]")]
        public void Command_line_switches(string arg, string firstLine)
        {
            // Each switch is expected to print its first line, exit 0 and finish within 20
            // seconds; the blank line written to stdin is input the program can read before
            // exiting.
            var p = Start("mono", "Wakeup.exe " + arg, true);
            p.StandardInput.WriteLine();
            Assert.Equal(firstLine, p.StandardOutput.ReadLine());
            Assert.True(p.WaitForExit(20000));
            Assert.Equal(0, p.ExitCode);
        }
    }
}
