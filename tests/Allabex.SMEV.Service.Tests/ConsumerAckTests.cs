using System.Xml.Linq;
using Allabex.SMEV.DomainObjects.Smev3;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Allabex.SMEV.Service.Tests;

/// <summary>
/// The consumer with the shipped settings the other tests override (AckAllResponses off, LogSaveMode 0,
/// NodeId empty): only a response of a known format to a request of its own is acknowledged.
/// </summary>
public sealed class ConsumerAckTests
{
    private static readonly XNamespace T = "urn://x-artefacts-smev-gov-ru/services/message-exchange/types/1.2";
    private static readonly XNamespace B = "urn://x-artefacts-smev-gov-ru/services/message-exchange/types/basic/1.2";

    // Three sent requests get answers (the test is the provider): a known format, an unknown format, and a known
    // format to a request whose id the database no longer holds.
    [Fact]
    public async Task GetResponse_AcknowledgesOnlyAKnownFormatAnsweringItsOwnRequest()
    {
        using var certificate = new TestCertificate();
        using var db = new SmevDb();
        using var run = new ServiceRun();
        await using var app = Smev3ServerStub.Smev3ServerApp.Build(new[] { "--Urls", "http://127.0.0.1:0", "--Version", "1.2", "--RedeliverySeconds", "600" });
        await app.StartAsync();
        var exchange = app.Services.GetRequiredService<Smev3ServerStub.Smev3Exchange>();
        db.SetExchange(app.Urls.First() + "/smev3/ws", certificate.Serial, "ftp://127.0.0.1:2121");
        var links = new List<int>();
        for (var i = 0; i < 3; i++)
        {
            var request = new Smev3SaveOutputRequest { InfoType = Smev3InfoType.FNS_INN_Singular, EnvType = Smev3EnvType.Test, MessagePrimaryContent = TestMessages.Request, IsTestMessage = true };
            await db.Transport.OutputRequestSaveAsync(request, true);
            links.Add(request.Link);
        }
        var smev3 = ServiceRun.Smev3("SmevConnectionString", true, false, true);
        smev3.Remove("AckAllResponses");
        smev3.Remove("LogSaveMode");
        smev3["NodeId"] = "";
        run.WriteSettings(new[] { ServiceRun.Connection("SmevConnectionString", db) }, new[] { smev3 });
        run.Start();

        Assert.NotNull(await db.WaitForAsync("select 1 from dbo.smev_3_out_request where last_state = 7 having count(*) = 3"));
        var ids = links.Select(link => (Guid)db.Scalar("select message_id from dbo.smev_3_out_request where link = @link", ("link", link))!).ToList();
        db.Query("update dbo.smev_3_out_request set message_id = gen_random_uuid() where link = @link returning 1", ("link", links[2]));
        var known = new XElement((XNamespace)"urn://x-artefacts-fns-inn-singular/root/270-18/4.0.1" + "FNSINNSingularResponse");
        var contents = new[] { known, new XElement((XNamespace)"urn:b" + "resp", "ok"), known };
        for (var i = 0; i < 3; i++)
            Assert.False(exchange.Handle(Smev3ServerStub.SoapMessage.FromEnvelope(new XElement(Smev3ServerStub.SoapMessage.Soap11 + "Envelope",
                new XElement(Smev3ServerStub.SoapMessage.Soap11 + "Body", new XElement(T + "SendResponseRequest", new XElement(T + "SenderProvidedResponseData",
                    new XElement(T + "MessageID", Guid.NewGuid()), new XElement(T + "To", ids[i].ToString("N")),
                    new XElement(B + "MessagePrimaryContent", contents[i]))))))).IsFault);

        Assert.NotNull(await db.WaitForAsync("select 1 from dbo.smev_3_in_response where response_type = 1 and ack is not null having count(*) = 3"));
        Assert.NotNull(await db.WaitForAsync("select 1 from dbo.smev_3_in_response where response_type = 1 and info_type is not null having count(*) = 2"));
        var rows = ids.Select(id => db.Query("select ack, link_out_request, info_type from dbo.smev_3_in_response where original_message_id = @id", ("id", id)).Single()).ToList();
        Assert.Equal(new object?[] { true, links[0], "FNS_INN_Singular" }, rows[0]);
        Assert.Equal(false, rows[1][0]);
        Assert.Equal(new object?[] { false, null, "None" }, rows[2]);
    }
}
