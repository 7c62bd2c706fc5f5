/*
 * Starts an external share-service stub for tests and stops it again. It works over a fresh temp
 * folder that holds an empty "docs" subfolder, and listens on a loopback port picked by FreePort.
 * The constructor finds the stub's DLL relative to the test binaries, launches it with dotnet and
 * drains its output. It then polls the port until a TCP connect succeeds. Dispose kills the
 * process if it still runs, waits for it to exit and deletes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Allabex.Mono.Tests
{
    /// <summary>Starts stubs/ShareService (net10.0) on a free 127.0.0.1 port over a temp folder holding share "docs".</summary>
    sealed class ShareStub : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "sharestub-" + Guid.NewGuid().ToString("N"));
        public readonly string Url;
        readonly Process _process;

        public ShareStub()
        {
            Directory.CreateDirectory(Path.Combine(Root, "docs"));
            Url = "http://127.0.0.1:" + FreePort() + "/";
            // bin/<Configuration>/net48 of this project -> the stub's bin/<Configuration>/net10.0.
            var bin = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            // Five Parent steps climb from the net48 folder through the configuration folder, bin,
            // the test project and tests up to the repository root; bin.Parent.Name reuses the
            // configuration name, e.g. Debug, for the stub's path.
            var dll = Path.Combine(bin.Parent.Parent.Parent.Parent.Parent.FullName, "stubs", "ShareService", "bin", bin.Parent.Name, "net10.0", "ShareServiceStub.dll");
            var psi = new ProcessStartInfo("dotnet", $"\"{dll}\" --Root \"{Root}\" --Port {new Uri(Url).Port} --Login u --Password p")
            { UseShellExecute = false, RedirectStandardOutput = true };
            _process = Process.Start(psi);
            // An empty handler plus BeginOutputReadLine keeps reading the redirected output, so
            // the stub does not stall writing to a full pipe.
            _process.OutputDataReceived += (s, e) => { };
            _process.BeginOutputReadLine();
            // Polls for about 30 seconds: each refused connect sleeps 100 ms while i < 300; the
            // next failure, or any other exception, kills the stub, deletes the folder and
            // rethrows.
            for (var i = 0; ; i++)
            {
                try { using (new TcpClient("127.0.0.1", new Uri(Url).Port)) break; }
                catch (SocketException) when (i < 300) { Thread.Sleep(100); }
                catch { Dispose(); throw; }
            }
        }

        /// <summary>
        /// Binding port 0 lets the OS choose a free loopback port; the listener is stopped at once,
        /// so the port is only known to have been free a moment ago.
        /// </summary>
        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public void Dispose()
        {
            if (!_process.HasExited)
                _process.Kill();
            _process.WaitForExit();
            Directory.Delete(Root, true);
        }
    }
}
