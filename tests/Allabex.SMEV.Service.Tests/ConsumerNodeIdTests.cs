using Allabex.SMEV.DomainObjects.Smev3;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Xunit;

namespace Allabex.SMEV.Service.Tests;

/// <summary>
/// The consumer of the database marked "lipeckaya_oblast" (setting PROJECT/DB_MARKER): it sends an
/// IDERN request unsigned with the node "isPHU" in the NodeID header, and after an empty poll of the
/// response queue it polls that node's queue the same way.
/// </summary>
public sealed class ConsumerNodeIdTests
{
    [Fact]
    public async Task LipetskDatabase_SendsIdernAndPollsResponsesUnsignedAsNodeIsPhu()
    {
        using var certificate = new TestCertificate();
        using var db = new SmevDb();
        using var run = new ServiceRun();
        await using var app = Smev3ServerStub.Smev3ServerApp.Build(new[] { "--Urls", "http://127.0.0.1:0", "--Version", "1.2" });
        var polls = new List<(string Kind, string? Node, bool Signed)>();
        app.Use(async (HttpContext context, Func<Task> next) =>
        {
            if (HttpMethods.IsPost(context.Request.Method))
            {
                context.Request.EnableBuffering();
                var body = await new StreamReader(context.Request.Body, leaveOpen: true).ReadToEndAsync();
                context.Request.Body.Position = 0;
                var kind = body.Contains("GetResponseRequest") ? "GetResponse" : body.Contains("SendRequestRequest") ? "SendRequest" : null;
                if (kind != null)
                    lock (polls) polls.Add((kind, context.Request.Headers["NodeID"].FirstOrDefault(), body.Contains("CallerInformationSystemSignature")));
            }
            await next();
        });
        await app.StartAsync();
        db.SetExchange(app.Urls.First() + "/smev3/ws", certificate.Serial, "ftp://127.0.0.1:2121");
        db.Query("select dbo.set_val('PROJECT', 'DB_MARKER', 'lipeckaya_oblast', -1)");
        await db.Transport.OutputRequestSaveAsync(new Smev3SaveOutputRequest { InfoType = Smev3InfoType.FNS_IDERN, EnvType = Smev3EnvType.Test,
            MessagePrimaryContent = "<IDERNRequest xmlns=\"urn://x-artefacts-fns-idern/root/1.0.0\"/>" }, true);
        run.WriteSettings(new[] { ServiceRun.Connection("SmevConnectionString", db) }, new[] { ServiceRun.Smev3("SmevConnectionString", true, false, false) });
        run.Start();

        for (var i = 0; i < 60 && polls.ToArray().Count(p => p.Node == "isPHU") < 2; i++)
            await Task.Delay(500);

        var all = polls.ToArray();
        Assert.Contains(("SendRequest", "isPHU", false), all);
        Assert.Contains(("GetResponse", null, true), all);
        Assert.Contains(("GetResponse", "isPHU", false), all);
    }
}
