using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.WS.Smev3.Wrapper;
using Xunit;

namespace Allabex.SMEV.Service.Tests;

/// <summary>
/// The service's one-shot command-line modes: each run does its work and ends.
/// </summary>
public sealed class OneShotTests : IDisposable
{
    private readonly SmevDb m_db = new();
    private readonly ServiceRun m_run = new();

    public OneShotTests()
    {
        m_run.WriteSettings(new[] { ServiceRun.Connection("SmevConnectionString", m_db) }, Array.Empty<object>());
    }

    public void Dispose()
    {
        m_run.Dispose();
        m_db.Dispose();
    }

    private async Task<(int Link, Guid MessageId)> SentRequestAsync()
    {
        var request = new Smev3SaveOutputRequest { InfoType = Smev3InfoType.FNS_INN_Singular, EnvType = Smev3EnvType.Test, MessagePrimaryContent = TestMessages.Request };
        await m_db.Transport.OutputRequestSaveAsync(request, false);
        var messageId = Guid.NewGuid();
        await m_db.Transport.SetMessageIdAsync(request.Link, messageId);
        return (request.Link, messageId);
    }

    [Fact]
    public async Task LoadSmev3Message_StoresTheReplyFromTheFileAgainstItsRequestAndProcessesIt()
    {
        var (link, messageId) = await SentRequestAsync();
        var file = Path.Combine(m_run.Folder, "reply.xml");
        File.WriteAllText(file, TestMessages.GetResponseResponse(messageId, 3, "В работе"));

        Assert.Equal(0, await m_run.RunAsync("load-smev3-message", "-f", file, "-c", "SmevConnectionString", "-e", "Test"));

        var row = m_db.Query("select link_out_request, response_type, status_code, status_description, last_state from dbo.smev_3_in_response").Single();
        Assert.Equal(new object?[] { link, (int)Smev3ResponseType.Status, 3, "В работе", (int)Smev3State.NotSend }, row);
    }

    [Fact]
    public async Task InputMessageProcessing_GivenRejectionTakesTheInfoTypeOfItsRequest()
    {
        var (_, messageId) = await SentRequestAsync();
        var save = new Smev3SaveInputResponse
        {
            EnvType = Smev3EnvType.Test, ResponseType = Smev3ResponseType.Reject, MessageId = Guid.NewGuid(), OriginalMessageId = messageId,
            RejectionCode = "NO_DATA", RejectionDescription = "Нет данных"
        };
        await m_db.Transport.InputResponseSaveAsync(save);

        Assert.Equal(0, await m_run.RunAsync("input-message-processing", "-l", save.Link.ToString(), "-c", "SmevConnectionString"));

        var row = m_db.Query("select info_type, last_state from dbo.smev_3_in_response where link = @link", ("link", save.Link)).Single();
        Assert.Equal(new object?[] { "FNS_INN_Singular", (int)Smev3State.NotSend }, row);
    }
}
