/*
 * Runs the built host as a separate dotnet process on a free loopback port and tests its export
 * downloads against a file placed in the host directory's own App_Data unload folder. The test
 * waits for the host to answer, then fetches the file alone and as a zip, and asks for the name
 * "..", which must get 404. Dispose removes the session folder and the temporary data path.
 */
using System.Diagnostics;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Allabex.WebNext.Revizor.Tests;

/// <summary>
/// The exchange's common actions (047's EOD controller) as the audit host's built program serves them: the
/// files of an export (under the host's App_Data/EOD/Unload/&lt;session id&gt;) one by one or in a zip.
/// </summary>
public sealed class EodHostTests : IDisposable
{
    private readonly string m_dataPath = Path.Combine(Path.GetTempPath(), "revizor_" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Takes the configuration folder above the test's own output folder, so the host is read from
    /// the build of the same configuration.
    /// </summary>
    private readonly string m_hostDir = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../084_webnextrevizor/bin",
        new DirectoryInfo(AppContext.BaseDirectory).Parent!.Name, "net10.0"));
    /// <summary>
    /// A fresh session folder per run, which is the only folder Dispose deletes under the host
    /// directory.
    /// </summary>
    private readonly string m_session = Guid.NewGuid().ToString("N");

    [Fact]
    public async Task HostServesTheFilesOfAnExport()
    {
        var folder = Directory.CreateDirectory(Path.Combine(m_hostDir, "App_Data", "EOD", "Unload", m_session)).FullName;
        File.WriteAllText(Path.Combine(folder, "101.xml"), "<pay/>");
        // Binding port 0 lets the system pick a free port; the listener is stopped so the host can
        // bind that port.
        using var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var info = new ProcessStartInfo("dotnet") { WorkingDirectory = m_hostDir, RedirectStandardOutput = true, RedirectStandardError = true };
        foreach (var arg in new[] { "webnext_revizor.dll", $"--urls=http://127.0.0.1:{port}", "--SystemSettings:AppDataPath=" + m_dataPath })
            info.ArgumentList.Add(arg);
        using var process = Process.Start(info)!;
        // Both redirected streams are drained asynchronously, so the host never blocks writing to
        // a full pipe.
        process.OutputDataReceived += (_, _) => { };
        process.ErrorDataReceived += (_, _) => { };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        using var client = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}") };
        try
        {
            HttpResponseMessage file = null;
            // Retries every 500 ms, up to 120 tries (about a minute), while the host refuses
            // connections, and stops early if the process exits.
            for (var i = 0; i < 120 && file == null && !process.HasExited; i++)
            {
                try { file = await client.GetAsync($"EOD/DownloadFile?sessionId={m_session}&fileName=101.xml"); }
                catch (HttpRequestException) { await Task.Delay(500); }
            }
            using var zip = new ZipArchive(new MemoryStream(await client.GetByteArrayAsync($"EOD/DownloadArchive?sessionId={m_session}")));
            // ".." must not resolve to the session folder's parent, so a 404 is expected.
            var outside = await client.GetAsync($"EOD/DownloadFile?sessionId={m_session}&fileName=..");

            Assert.Equal("<pay/>", await file!.Content.ReadAsStringAsync());
            Assert.Equal("101.xml", zip.Entries.Single().FullName);
            Assert.Equal(HttpStatusCode.NotFound, outside.StatusCode);
        }
        finally
        {
            // Runs in finally, so the host process ends even when a request or an assert fails.
            process.Kill();
            process.WaitForExit(30000);
        }
    }

    public void Dispose()
    {
        // The session folder is deleted recursively; m_dataPath is deleted only if the host
        // created it.
        Directory.Delete(Path.Combine(m_hostDir, "App_Data", "EOD", "Unload", m_session), true);
        if (Directory.Exists(m_dataPath))
            Directory.Delete(m_dataPath, true);
    }
}
