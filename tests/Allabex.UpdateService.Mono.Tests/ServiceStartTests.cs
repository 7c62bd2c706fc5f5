/*
 * Starts the WCF update and upload service programs under mono-service and talks to them over HTTP
 * through their client libraries. ServiceProgram copies a program, the assemblies beside the tests
 * and its configuration into a temp folder, swaps the shipped port for a free one, starts the
 * process and polls the port until it accepts a TCP connection. The tests build URLs from that
 * port and files from that folder, and the update test writes its version folders before Start.
 * Disposing kills the process and deletes the folder. The extern aliases reach the update contract
 * and the upload types through their own assembly references.
 */
extern alias wcf;
extern alias upload;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;
using System.Threading;
using Allabex.WCF.Common;
using Allabex.WCF.UpdateService.Common;
using Xunit;
using UpdateServiceClient = Allabex.WCF.UpdateService.Client.UpdateService;
using IUpdateService = wcf::Allabex.WCF.UpdateService.IUpdateService;
using UploadServiceClient = upload::Allabex.WCF.UploadService.Client.UploadService;
using TransferFileInfo = upload::Allabex.WCF.UploadService.Common.TransferFileInfo;
using FilePartContent = upload::Allabex.WCF.UploadService.Common.FilePartContent;

namespace Allabex.UpdateService.Mono.Tests
{
    /// <summary>
    /// The service programs of the WCF update (039) and upload (040) services, started under mono-service as their README
    /// commands start them, each in a folder of its own with its shipped configuration file (on a free port).
    /// </summary>
    public class ServiceStartTests
    {
        [Fact]
        public void UpdateServiceProgram_ServesVersionsToTheUpdatersClientAndRefusesAWrongAdministrator()
        {
            using (var service = new ServiceProgram("Allabex.WCF.UpdateService.Host", 8339))
            {
                service.Write("Updates/App/1.0.0.0/a.txt", "a");
                service.Write("Updates/App/1.1.0.0/sub/b.txt", "b");
                service.Start();
                using (var client = new UpdateServiceClient(new ConnectionParams(service.Url("UpdateService"))))
                {
                    // Versions come from the folder names under Updates/App written before Start,
                    // expected here in ascending order.
                    Assert.Equal(new[] { "1.0.0.0", "1.1.0.0" }, client.GetAvailableUpdateVersions("App"));
                    // The file in the sub folder is asked for by its path relative to the version
                    // folder, built with the platform separator.
                    Assert.Equal("b", Encoding.UTF8.GetString(client.GetFileContent("App", new Version(1, 1, 0, 0), Path.Combine("sub", "b.txt"), true)));
                }

                var factory = new ChannelFactory<IUpdateService>(new BasicHttpBinding(), service.Url("UpdateService"));
                try
                {
                    var item = new UpdateItemInfo { RelativeName = "c.txt", IsFile = true, Size = 1 };
                    // SaveUpdateFile takes the administrator's credentials as its first argument.
                    // A wrong password must come back as Error text on the result rather than as a
                    // fault.
                    var refused = factory.CreateChannel().SaveUpdateFile(new CredentialInfo { UserName = "admin", Password = "wrong" }, "App", new Version(1, 1, 0, 0), item, new byte[] { 1 }, false, true);
                    // The expected text means "Wrong name or password of the update service
                    // administrator."
                    Assert.StartsWith("Неверное имя или пароль администратора сервиса обновлений.", refused.Error);
                }
                finally
                {
                    // Abort drops the channel without a closing exchange, so a faulted channel
                    // cannot throw from the finally block.
                    factory.Abort();
                }
                // The refused save must leave no c.txt in the version folder.
                Assert.False(File.Exists(service.InDir("Updates/App/1.1.0.0/c.txt")));
            }
        }

        [Fact]
        public void UploadServiceProgram_TakesFilesIntoItsFolderAndGivesThemBack()
        {
            using (var service = new ServiceProgram("Allabex.WCF.UploadService.Host", 8340))
            {
                service.Start();
                using (var client = new UploadServiceClient(new ConnectionParams(service.Url("UploadService"))) { Credentials = new CredentialInfo { UserName = "user" } })
                {
                    foreach (var name in new[] { "a.txt", "b.txt" })
                    {
                        var content = Encoding.UTF8.GetBytes("content of " + name);
                        // The source file is first written into the service's folder, and its path
                        // goes into the transfer info.
                        var info = new TransferFileInfo(service.Write(name, "content of " + name), true) { FileName = name };
                        // One part carries the whole file. EndByte is inclusive, so for "content
                        // of a.txt" (16 bytes) the range is 0 to 15, and IsFinal ends the upload.
                        // The returned value, as a string, is the link used to download it.
                        var link = client.UploadFileContent(info, new FilePartContent { FileName = name, BeginByte = 0, EndByte = content.Length - 1, Content = content, IsFinal = true }, false).ToString();

                        Assert.Equal(content, client.DownloadFileContent(link, 0, content.Length - 1, false).Content);
                        // Each stored file ends in "_" plus its name somewhere under Uploads, and
                        // exactly one file must match each name.
                        Assert.Single(Directory.GetFiles(service.InDir("Uploads"), "*_" + name, SearchOption.AllDirectories));
                    }
                }
            }
        }
    }

    /// <summary>
    /// A service program in a folder of its own: the program, the assemblies beside it and its shipped configuration file
    /// with a free port in place of the shipped one; started under mono-service in that folder, stopped by kill.
    /// </summary>
    internal sealed class ServiceProgram : IDisposable
    {
        /// <summary>
        /// A fresh GUID-named folder per instance, so runs and leftovers from earlier runs never
        /// share files.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "svc-" + Guid.NewGuid().ToString("N"));
        private readonly string exe;
        private readonly int port;
        private Process process;

        /// <summary>
        /// shippedPort is the port written in the shipped configuration. Every DLL of the test
        /// output plus the program is copied before the configuration is rewritten.
        /// </summary>
        public ServiceProgram(string name, int shippedPort)
        {
            exe = name + ".exe";
            var bin = AppDomain.CurrentDomain.BaseDirectory;
            Directory.CreateDirectory(dir);
            foreach (var file in Directory.GetFiles(bin, "*.dll").Concat(new[] { Path.Combine(bin, exe) }))
                File.Copy(file, InDir(Path.GetFileName(file)));
            // Port 0 lets the system pick a free loopback port. The listener is stopped at once so
            // the service can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            File.WriteAllText(InDir(exe + ".config"), File.ReadAllText(Path.Combine(bin, exe + ".config")).Replace("127.0.0.1:" + shippedPort + "/", "127.0.0.1:" + port + "/"));
        }

        public string Url(string path)
        {
            // Uses the host and port written into the configuration, so path is the endpoint's
            // address relative to that base.
            return "http://127.0.0.1:" + port + "/" + path;
        }

        public string InDir(string relativePath)
        {
            return Path.Combine(dir, relativePath);
        }

        public string Write(string relativePath, string text)
        {
            var path = InDir(relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Starts the program and waits until its endpoints take connections.
        /// </summary>
        public void Start()
        {
            // --no-daemon keeps mono-service in the foreground, so this Process is the running
            // service and its Id can be killed later. The lock file and the working folder are
            // both inside the temp folder.
            process = Process.Start(new ProcessStartInfo("mono-service", "--no-daemon -l:" + InDir("service.lock") + " -d:" + dir + " " + exe) { UseShellExecute = false, WorkingDirectory = dir });
            // Up to 300 tries 100 ms apart, about 30 seconds. The sleep sits in the increment
            // clause, so it follows only a failed try.
            for (int i = 0; i < 300; i++, Thread.Sleep(100))
            {
                try
                {
                    // The TcpClient constructor connects, and a refused connection throws
                    // SocketException until the service listens.
                    using (new TcpClient("127.0.0.1", port))
                        return;
                }
                catch (SocketException)
                {
                }
            }
            // Reached only when all 300 tries fail. The process is left running for Dispose to
            // kill.
            throw new TimeoutException(exe + " opened no endpoint.");
        }

        public void Dispose()
        {
            if (process != null)
            {
                // kill with no signal option sends SIGTERM, letting mono-service stop the service,
                // and the process then gets up to 10 seconds to exit before the folder is deleted.
                // When Start never ran, only the folder is removed.
                Process.Start("kill", process.Id.ToString()).WaitForExit();
                process.WaitForExit(10000);
            }
            Directory.Delete(dir, true);
        }
    }
}
