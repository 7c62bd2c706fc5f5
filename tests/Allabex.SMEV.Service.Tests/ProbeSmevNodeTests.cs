using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Xunit;

namespace Allabex.SMEV.Service.Tests;

/// <summary>
/// The consumer of the database marked "daldavan_oblast" (setting PROJECT/DB_MARKER): after an empty
/// poll of the response queue it polls again unsigned, with the node "isPHU" in the NodeID header.
/// </summary>
public sealed class ProbeSmevNodeTests
{
    [Fact]
    public async Task GetResponse_OfTheMarkedDatabase_PollsAgainUnsignedAsNodeIsPhu()
    {
        using var certificate = new TestCertificate();
        using var db = new SmevDb();
        using var run = new ServiceRun();
        await using var app = Smev3ServerStub.Smev3ServerApp.Build(new[] { "--Urls", "http://127.0.0.1:0", "--Version", "1.2" });
        var polls = new List<(string? Node, bool Signed)>();
        app.Use(async (HttpContext context, Func<Task> next) =>
        {
            if (HttpMethods.IsPost(context.Request.Method))
            {
                context.Request.EnableBuffering();
                var body = await new StreamReader(context.Request.Body, leaveOpen: true).ReadToEndAsync();
                context.Request.Body.Position = 0;
                if (body.Contains("GetResponseRequest"))
                    lock (polls) polls.Add((context.Request.Headers["NodeID"].FirstOrDefault(), body.Contains("CallerInformationSystemSignature")));
            }
            await next();
        });
        await app.StartAsync();
        db.SetExchange(app.Urls.First() + "/smev3/ws", certificate.Serial, "ftp://127.0.0.1:2121");
        db.Query("select dbo.set_val('PROJECT', 'DB_MARKER', 'daldavan_oblast', -1)");
        run.WriteSettings(new[] { ServiceRun.Connection("SmevConnectionString", db) }, new[] { ServiceRun.Smev3("SmevConnectionString", true, false, false) });
        run.Start();

        for (var i = 0; i < 60 && !polls.ToArray().Any(p => p.Node == "isPHU"); i++)
            await Task.Delay(500);

        var all = polls.ToArray();
        Assert.Contains((null, true), all);
        Assert.Contains(("isPHU", false), all);
    }
}
