using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.WS.Smev3.Wrapper;
using Xunit;

namespace Allabex.SMEV.Service.Tests;

/// <summary>
/// A stored response processed through the format dispatch: its root element picks the content
/// format (Kxf* handler), which records the information type of the message.
/// </summary>
public sealed class FormatHandlerTests : IDisposable
{
    private readonly SmevDb m_db = new();
    private readonly ServiceRun m_run = new();

    public FormatHandlerTests()
    {
        m_run.WriteSettings(new[] { ServiceRun.Connection("SmevConnectionString", m_db) }, Array.Empty<object>());
    }

    public void Dispose()
    {
        m_run.Dispose();
        m_db.Dispose();
    }

    [Theory]
    [InlineData("<NDFL3Response xmlns=\"urn://x-artefacts-fns-ndfl3/root/210-10/4.0.5\"/>", "FNS_NDFL")]
    [InlineData("<PensionsOnDateResponse xmlns=\"http://kvs.pfr.com/pensions-on-date/1.0.1\"/>", "RESP_ON_DATE")]
    [InlineData("<livingPlaceRegistrationResponse xmlns=\"urn://mvd/gismu/export-living-place-registration/1.2.0\"><document><russianPassport xmlns=\"urn://mvd/gismu/registration-commons/1.2.0\"><series xmlns=\"urn://mvd/gismu/basic-types/1.2.0\">4500</series></russianPassport></document><regAddressItem fullAddress=\"Moscow\"/></livingPlaceRegistrationResponse>", "ИДЕНТИФ_ГУ")]
    public async Task InputMessageProcessing_ResponseOfAKnownRoot_GetsTheInfoTypeOfItsFormat(string content, string infoType)
    {
        var request = new Smev3SaveOutputRequest { InfoType = Smev3InfoType.FNS_INN_Singular, EnvType = Smev3EnvType.Test, MessagePrimaryContent = TestMessages.Request };
        await m_db.Transport.OutputRequestSaveAsync(request, false);
        var messageId = Guid.NewGuid();
        await m_db.Transport.SetMessageIdAsync(request.Link, messageId);
        var save = new Smev3SaveInputResponse
        {
            EnvType = Smev3EnvType.Test, ResponseType = Smev3ResponseType.Response, MessageId = Guid.NewGuid(), OriginalMessageId = messageId, MessagePrimaryContent = content
        };
        await m_db.Transport.InputResponseSaveAsync(save);

        Assert.Equal(0, await m_run.RunAsync("input-message-processing", "-l", save.Link.ToString(), "-c", "SmevConnectionString"));

        var row = m_db.Query("select info_type, last_state from dbo.smev_3_in_response where link = @link", ("link", save.Link)).Single();
        Assert.Equal(new object?[] { infoType, (int)Smev3State.NotSend }, row);
    }
}
