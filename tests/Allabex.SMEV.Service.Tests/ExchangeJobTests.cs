using Xunit;

namespace Allabex.SMEV.Service.Tests;

/// <summary>
/// The service's exchange jobs, each seen in the run of <see cref="ExchangeFlow"/>: one request from
/// the consumer to the provider and its response back.
/// </summary>
public sealed class ExchangeJobTests : IClassFixture<ExchangeFlow>
{
    private readonly ExchangeFlow m_flow;

    public ExchangeJobTests(ExchangeFlow flow) => m_flow = flow;

    [Fact]
    public void Start_ReadsItsSettingsAndSchedulesWorkersPerConnectionAndRole()
    {
        var log = m_flow.Service.MainLog;
        string Worker(string type, string connection) => $"CreateSmev3Worker: {type}, DbConnectionStringName: {connection},";

        foreach (var type in new[] { "SendRequestWorker", "GetResponseWorker", "GetStatusWorker", "InputMessageProcessingWorker" })
            Assert.Single(log.Split('\n'), line => line.Contains(Worker(type, "SmevConnectionString")));
        foreach (var type in new[] { "GetRequestWorker", "SendResponseWorker", "GetStatusWorker", "InputMessageProcessingWorker" })
            Assert.Single(log.Split('\n'), line => line.Contains(Worker(type, "Provider")));
        Assert.DoesNotContain(Worker("SendRequestWorker", "Provider"), log);
        Assert.DoesNotContain(Worker("GetRequestWorker", "SmevConnectionString"), log);
    }

    [Fact]
    public void SendRequest_QueuedRequestGetsATimeBasedIdAndIsMarkedSent()
    {
        var row = m_flow.Consumer.Query("select last_state, message_id from dbo.smev_3_out_request where link = @link", ("link", m_flow.OutRequest)).Single();
        Assert.Equal(7, row[0]);
        Assert.Equal('1', ((Guid)row[1]!).ToString()[14]);
    }

    [Fact]
    public void GetRequest_ProviderStoresTheRequestWithItsAttachmentAndAcknowledgesIt()
    {
        var request = Assert.IsType<object?[]>(m_flow.InRequest);
        Assert.Equal(ExchangeFlow.RequestContent, request[1]);
        Assert.Equal(true, request[3]);
        Assert.Equal(m_flow.RequestAttachment, m_flow.Provider.Scalar("select data from dbo.smev3_attachment where link_up = @link", ("link", request[0]!)));
    }

    [Fact]
    public void SendResponse_StoredResponseIsSentToTheRequestsReplyAddress()
    {
        Assert.NotNull(m_flow.OutResponseSent);
    }

    [Fact]
    public void GetResponse_ConsumerStoresTheResponseOfItsRequestWithTheFileStorageAttachment()
    {
        var response = Assert.IsType<object?[]>(m_flow.InResponse);
        Assert.Equal(m_flow.OutRequest, response[1]);
        Assert.Equal(ExchangeFlow.ResponseContent, response[2]);
        Assert.Equal(true, response[3]);
        Assert.Equal(m_flow.ResponseAttachment, response[4]);
    }

    [Fact]
    public void GetStatus_DeliveryStatusesAreStoredWithTheMessagesTheyAreAbout()
    {
        Assert.Equal(new object?[] { m_flow.OutRequest, "messageIsDelivered" }, m_flow.ConsumerStatus);
        Assert.Equal(m_flow.OutResponseSent![0], m_flow.ProviderStatus![0]);
    }
}
