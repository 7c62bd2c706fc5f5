using System.Diagnostics;
using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using Xunit;

namespace Allabex.WebNext.Revizor.Tests;

/// <summary>
/// The audit web host as its built program runs it (Program.Main with the appsettings.json beside it,
/// SQL session storage on SQLite in a temp data folder): it serves a core controller and stops with
/// exit code 0 on SIGTERM, and a start failure in Run (the port is taken) exits with code 1.
/// </summary>
public sealed class ProgramTests : IDisposable
{
    private readonly string m_dataPath = Path.Combine(Path.GetTempPath(), "revizor_" + Guid.NewGuid().ToString("N"));

    [DllImport("libc", SetLastError = true)]
    private static extern int kill(int pid, int sig);

    private Process StartHost(int port)
    {
        Directory.CreateDirectory(m_dataPath);
        // the program's own output folder (same configuration as this test's)
        var configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent!.Name;
        var hostDir = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../084_webnextrevizor/bin", configuration, "net10.0"));
        var info = new ProcessStartInfo("dotnet") { WorkingDirectory = hostDir, RedirectStandardOutput = true, RedirectStandardError = true };
        foreach (var arg in new[] { "webnext_revizor.dll", $"--urls=http://127.0.0.1:{port}", "--SystemSettings:AppDataPath=" + m_dataPath })
            info.ArgumentList.Add(arg);
        var process = Process.Start(info)!;
        process.OutputDataReceived += (_, _) => { };
        process.ErrorDataReceived += (_, _) => { };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        return process;
    }

    private static int FreePort()
    {
        using var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    [Fact]
    public async Task HostServesCaptchaAndStopsWithZero()
    {
        var port = FreePort();
        using var process = StartHost(port);
        using var client = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}") };
        HttpResponseMessage response = null;
        for (var i = 0; i < 120 && response == null && !process.HasExited; i++)
        {
            try { response = await client.PostAsJsonAsync("/Captcha/GetCaptcha", new { Login = "auditor" }); }
            catch (HttpRequestException) { await Task.Delay(500); }
        }

        Assert.Equal(HttpStatusCode.OK, response?.StatusCode);
        Assert.Equal("image/jpg", response.Content.Headers.ContentType?.MediaType);
        kill(process.Id, 15);
        Assert.True(process.WaitForExit(30000));
        Assert.Equal(0, process.ExitCode);
    }

    [Fact]
    public void TakenPortFailsTheStartWithOne()
    {
        using var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        using var process = StartHost(((IPEndPoint)listener.LocalEndpoint).Port);

        Assert.True(process.WaitForExit(60000));
        Assert.Equal(1, process.ExitCode);
    }

    public void Dispose()
    {
        if (Directory.Exists(m_dataPath))
            Directory.Delete(m_dataPath, true);
    }
}
