using Allabex.SMEV.DomainObjects.Smev3;
using Xunit;

namespace Allabex.SMEV.Service.Tests;

/// <summary>
/// Wrong or empty input gets the service's own error.
/// </summary>
public sealed class ErrorTests : IDisposable
{
    private readonly SmevDb m_db = new();
    private readonly ServiceRun m_run = new();

    public void Dispose()
    {
        m_run.Dispose();
        m_db.Dispose();
    }

    [Theory]
    [InlineData(false, "Не заданы настройки сервиса \"SmevServiceSettings\".")]
    [InlineData(true, "Недопустимо указывать несколько соединений к одной базе данных.")]
    public async Task Start_WithoutSettingsOrWithTwoConnectionsToOneDatabase_EndsWithItsError(bool duplicate, string error)
    {
        if (duplicate)
            m_run.WriteSettings(new[] { ServiceRun.Connection("SmevConnectionString", m_db), ServiceRun.Connection("Second", m_db) }, Array.Empty<object>());
        else
            File.WriteAllText(Path.Combine(m_run.AppData, "appsettings.json"), "{}");

        Assert.Equal(1, await m_run.RunAsync());
        Assert.Contains(error, m_run.Output);
    }

    [Fact]
    public async Task InputMessageProcessing_UnknownMessageRoot_GetsTheFormatNotFoundError()
    {
        m_run.WriteSettings(new[] { ServiceRun.Connection("SmevConnectionString", m_db) }, Array.Empty<object>());
        var save = new Smev3SaveInputRequest { EnvType = Smev3EnvType.Test, MessageId = Guid.NewGuid(), MessagePrimaryContent = "<unknown xmlns=\"urn:unknown\"/>", ReplyTo = "to" };
        await m_db.Transport.InputRequestSaveAsync(save);

        Assert.Equal(0, await m_run.RunAsync("input-message-processing", "-l", save.Link.ToString()));

        var state = m_db.Query("select state, message from dbo.smev_3_state_history where link = @link order by state_date desc limit 1", ("link", save.Link)).Single();
        Assert.Equal((int)Smev3State.Error, state[0]);
        Assert.Equal("Не удалось определить формат сообщения.", state[1]);
    }

    // The exchange refuses a response to an address it does not know with a SOAP fault (HTTP 500);
    // the response is marked sent with an error and keeps the fault.
    [Fact]
    public async Task SendResponse_RefusedByTheExchange_KeepsItsFault()
    {
        using var certificate = new TestCertificate();
        await using var exchange = await Exchange.StartAsync(m_run.FtpRoot);
        m_db.SetExchange(exchange.ServiceUri, certificate.Serial, "ftp://127.0.0.1:2121");
        var request = new Smev3SaveInputRequest { EnvType = Smev3EnvType.Test, MessageId = Guid.NewGuid(), ReplyTo = "nowhere", MessagePrimaryContent = TestMessages.Request };
        await m_db.Transport.InputRequestSaveAsync(request);
        await m_db.Transport.OutputResponseSaveAsync(new Smev3SaveOutputResponse(0, request.Link, TestMessages.Response), true);
        m_run.WriteSettings(new[] { ServiceRun.Connection("SmevConnectionString", m_db) }, new[] { ServiceRun.Smev3("SmevConnectionString", false, true, false) });
        m_run.Start();

        var state = await m_db.WaitForAsync("select h.message from dbo.smev_3_state_history h join dbo.smev_3_out_response r on r.link = h.link where h.state = 10");
        Assert.Contains("Адрес ответа \"nowhere\" не найден.", (string?)state?[0]);
    }
}
