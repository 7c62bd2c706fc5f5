using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.DbClient;
using Allabex.SMEV.DomainObjects.Adapters;
using Allabex.SMEV.DomainObjects.Adapters.Smev;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.WS.Smev3.Wrapper;
using Xunit;

namespace Allabex.SMEV.DomainObjects.Tests;

/// <summary>
/// The request-info and refer-links jobs of the SMEV adapters, on PostgreSQL.
/// </summary>
public sealed class AdapterJobTests : IDisposable
{
    private readonly SmevDb _db = new();
    private readonly AdapterContext _context;
    private readonly KsDbClientFactory _factory = new(new DbAccessProvider());

    public AdapterJobTests()
    {
        _context = new AdapterContext(new DataSource(_db.Settings), new DbAccessProvider());
    }

    public void Dispose() => _db.Dispose();

    [Fact]
    public async Task GetRequestInfo_ByRequestOrResponseGivesRequestAndItsFinishedResponses()
    {
        var transport = new Smev3Transport(_db.Settings, new Smev3TransportAdapter(_factory));
        var request = new Smev3SaveOutputRequest { InfoType = Smev3InfoType.FNS_IDERN, EnvType = Smev3EnvType.Test };
        await transport.OutputRequestSaveAsync(request, true);
        var id = Guid.NewGuid();
        await transport.SetMessageIdAsync(request.Link, id);
        var done = new Smev3SaveInputResponse { EnvType = Smev3EnvType.Test, ResponseType = Smev3ResponseType.Response, OriginalMessageId = id };
        var pending = new Smev3SaveInputResponse { EnvType = Smev3EnvType.Test, ResponseType = Smev3ResponseType.Status, OriginalMessageId = id };
        await transport.InputResponseSaveAsync(done);
        await transport.InputResponseSaveAsync(pending);
        await transport.SetStateAsync(done.Link, Smev3State.ProcessingCompleted, null);

        var adapter = new Smev3AdapterAdapter(_context, new HtmlReportAdapter(_context), new SettingsAdapter(_context),
            new ObjSettingsAdapter(_context), new BaseDataAdapter(_context), _factory);
        var byRequest = (System.Data.DataSet)await adapter.GetRequestInfoAsync(new CommandArguments(_db.Settings), request.Link, null, default);
        var byResponse = (System.Data.DataSet)await adapter.GetRequestInfoAsync(new CommandArguments(_db.Settings), null, pending.Link, default);

        Assert.Equal(request.Link, byRequest.Tables[0].Rows[0]["link"]);
        Assert.Equal(done.Link, Assert.Single(byRequest.Tables[1].Rows.Cast<System.Data.DataRow>())["link"]);
        Assert.Equal(request.Link, byResponse.Tables[0].Rows[0]["link"]);
        Assert.Empty(byResponse.Tables[1].Rows);
        Assert.Null(await adapter.GetRequestInfoAsync(new CommandArguments(_db.Settings), null, null, default));
    }

    [Fact]
    public async Task SaveRefer_ResetReplacesLinksAndDeleteRemovesThem()
    {
        var adapter = new DbCommandAdapter(_context, new HtmlReportAdapter(_context), new SettingsAdapter(_context),
            new ObjSettingsAdapter(_context), new BaseDataAdapter(_context), _factory);
        SaveReferData Data(bool reset, List<string>? ins, List<string>? del) =>
            new() { ObjCode = "NASTR_SMEV", PropCode = "GROUPS", DictCode = "D", UserId = 7, Reset = reset, InsLinks = ins, DelLinks = del };

        Assert.Equal("1,2", (await adapter.SaveReferAsync(Data(false, new() { "1", "2" }, null), default)).Value);
        Assert.Equal("3", (await adapter.SaveReferAsync(Data(true, new() { "3" }, null), default)).Value);
        Assert.Equal("", (await adapter.SaveReferAsync(Data(false, null, new() { "3" }), default)).Value);
    }
}
