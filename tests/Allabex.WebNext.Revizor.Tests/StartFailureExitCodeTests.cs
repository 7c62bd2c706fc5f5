using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Xunit;

namespace Allabex.WebNext.Revizor.Tests;

public sealed partial class ProgramTests
{
    /// <summary>
    /// A start that takes licences (a Debug build with SystemSettings:UseLicensing) asks the licence server of
    /// LicensingService:Url for the audit application's product (3); the server's refusal fails the start with 1.
    /// </summary>
    [Fact]
    public async Task LicenceRefusalFailsTheStartWithOne()
    {
        var asked = new TaskCompletionSource<string>();
        await using var server = WebApplication.CreateBuilder(["--urls=http://127.0.0.1:0"]).Build();
        server.MapGet("/lic", (HttpContext context) => { asked.TrySetResult(context.Request.Query["product"]); return Results.Text("не активирован", statusCode: 403); });
        await server.StartAsync();

        using var process = StartHost(FreePort(), "--SystemSettings:UseLicensing=true", "--LicensingService:Url=" + server.Urls.First() + "/lic");

        Assert.True(process.WaitForExit(60000));
        Assert.Equal(1, process.ExitCode);
        Assert.Equal("3", await asked.Task.WaitAsync(TimeSpan.FromSeconds(1)));
    }

    /// <summary>
    /// A background service that fails stops the host: the session cache's expiry monitor on a PostgreSQL SqlCache whose
    /// database is missing. That is a failed start, exit code 1 (the host stopped without Run throwing and Main gave 0; mended).
    /// </summary>
    [Fact]
    public void FailedBackgroundServiceStopsTheHostWithOne()
    {
        using var process = StartHost(FreePort(), $"--SystemSettings:SqlCache=DataSourceType=PostgreSql;Host={Environment.GetEnvironmentVariable("PGHOST") ?? "127.0.0.1"};"
            + $"Database=revizor_missing_{Guid.NewGuid():N};Username={Environment.GetEnvironmentVariable("PGUSER") ?? "postgres"};Password={Environment.GetEnvironmentVariable("PGPASSWORD") ?? "postgres"}");

        Assert.True(process.WaitForExit(60000));
        Assert.Equal(1, process.ExitCode);
    }
}
