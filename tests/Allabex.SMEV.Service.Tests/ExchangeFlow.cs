using Allabex.SMEV.DomainObjects.Smev3;
using Xunit;

namespace Allabex.SMEV.Service.Tests;

/// <summary>
/// One run of the service with two connections: the consumer's database (sends requests, gets
/// responses and statuses, processes what it got) and the provider's (gets requests, sends
/// responses, processes them), against the exchange stand-in and the FTP stand-in. The consumer's
/// application queues a request with a small attachment; when the provider has it, the provider's
/// application stores a response with a large attachment (it travels through the file storage).
/// </summary>
public sealed class ExchangeFlow : IAsyncLifetime
{
    public const string RequestContent = TestMessages.Request;
    public const string ResponseContent = TestMessages.Response;

    public TestCertificate ConsumerCertificate { get; } = new();
    public TestCertificate ProviderCertificate { get; } = new();
    public SmevDb Consumer { get; } = new();
    public SmevDb Provider { get; } = new();
    public ServiceRun Service { get; } = new();
    public Exchange? Exchange { get; private set; }

    public int OutRequest { get; private set; }
    public byte[] RequestAttachment { get; } = { 1, 2, 3, 4 };
    public byte[] ResponseAttachment { get; } = Enumerable.Range(0, 6 * 1024 * 1024).Select(i => (byte)(i % 251)).ToArray();
    public object?[]? InRequest { get; private set; }
    public object?[]? InResponse { get; private set; }
    public object?[]? ConsumerStatus { get; private set; }
    public object?[]? ProviderStatus { get; private set; }
    public object?[]? OutResponseSent { get; private set; }

    public async Task InitializeAsync()
    {
        Exchange = await Exchange.StartAsync(Service.FtpRoot);
        Consumer.SetExchange(Exchange.ServiceUri, ConsumerCertificate.Serial, "ftp://127.0.0.1:2121");
        Provider.SetExchange(Exchange.ServiceUri, ProviderCertificate.Serial, "ftp://127.0.0.1:2121");

        var request = new Smev3SaveOutputRequest
        {
            InfoType = Smev3InfoType.FNS_INN_Singular, EnvType = Smev3EnvType.Test, MessagePrimaryContent = RequestContent, IsTestMessage = true
        };
        request.Attachments.Add(new Smev3SaveAttachment { Uuid = Guid.NewGuid(), FileName = "request.bin", FileData = RequestAttachment });
        await Consumer.Transport.OutputRequestSaveAsync(request, true);
        OutRequest = request.Link;

        Service.WriteSettings(
            new[] { ServiceRun.Connection("SmevConnectionString", Consumer), ServiceRun.Connection("Provider", Provider) },
            new[] { ServiceRun.Smev3("SmevConnectionString", true, false, true), ServiceRun.Smev3("Provider", false, true, true) });
        Service.Start();

        InRequest = await Provider.WaitForAsync("select link, message_primary_content, reply_to, ack from dbo.smev_3_in_request where ack is not null order by link limit 1");
        if (InRequest == null) return;

        var response = new Smev3SaveOutputResponse(0, (int)InRequest[0]!, ResponseContent);
        response.Attachments.Add(new Smev3SaveAttachment { Uuid = Guid.NewGuid(), FileName = "response.bin", FileData = ResponseAttachment });
        await Provider.Transport.OutputResponseSaveAsync(response, true);

        InResponse = await Consumer.WaitForAsync(
            "select r.link, r.link_out_request, r.message_primary_content, r.ack, (select a.data from dbo.smev3_attachment a where a.link_up = r.link) " +
            "from dbo.smev_3_in_response r where r.response_type = 1 and r.ack is not null");
        ConsumerStatus = await Consumer.WaitForAsync("select link_out_request, aps_status_category from dbo.smev_3_in_response where response_type = 4 and aps_status_category = 'messageIsDelivered'");
        ProviderStatus = await Provider.WaitForAsync("select link_out_response, aps_status_category from dbo.smev_3_in_response where response_type = 4 and aps_status_category = 'messageIsDelivered'");
        OutResponseSent = await Provider.WaitForAsync("select link from dbo.smev_3_out_response where last_state = 7");
    }

    public async Task DisposeAsync()
    {
        Service.Dispose();
        if (Exchange != null) await Exchange.DisposeAsync();
        Consumer.Dispose();
        Provider.Dispose();
        ConsumerCertificate.Dispose();
        ProviderCertificate.Dispose();
    }
}
