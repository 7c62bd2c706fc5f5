/*
 * Exercises several SMEV adapters and one model directly against a PostgreSQL test database. Each
 * adapter is built by hand from one shared AdapterContext and client factory. Where a test needs a
 * procedure, it creates one with fixed output first, so the adapter's handling of rows and errors
 * can be checked. The cases cover request info by request or response link, saving and removing
 * reference links, reading image records and clearing their link list, and the synchronous
 * unprocessed list. They also cover an input-format error, the storage settings for images and the
 * data-group toolbar summary.
 */
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.DbClient;
using Allabex.Images.FileLoader;
using Allabex.Images.FileLoader.Settings;
using Allabex.Services.Common.Proxy;
using Allabex.SMEV.DomainObjects.Adapters;
using Allabex.SMEV.DomainObjects.Adapters.Smev;
using Allabex.SMEV.DomainModels.Models.Toolbars;
using Allabex.SMEV.DomainObjects.Adapters.Toolbars;
using Allabex.SMEV.DomainObjects.OutcomeIdentifiers.Toolbars;
using Allabex.SMEV.DomainObjects.Outcomes.Toolbars;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.DomainObjects.Images;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.WS.Smev3.Wrapper;
using Allabex.Smev.DomainObjects.Adapters;
using Microsoft.Extensions.Options;
using Xunit;

namespace Allabex.SMEV.DomainObjects.Tests;

/// <summary>
/// The request-info and refer-links jobs of the SMEV adapters, on PostgreSQL.
/// </summary>
public sealed class AdapterJobTests : IDisposable
{
    /// <summary>
    /// One database per test instance; the context and the factory below both work against it.
    /// </summary>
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
        // Only the Response row is marked completed; the Status row stays unfinished, so it must
        // not appear among the request's responses.
        await transport.SetStateAsync(done.Link, Smev3State.ProcessingCompleted, null);

        var adapter = new Smev3AdapterAdapter(_context, new HtmlReportAdapter(_context), new SettingsAdapter(_context),
            new ObjSettingsAdapter(_context), new BaseDataAdapter(_context), _factory);
        // Given a request link, table 0 holds the request and table 1 its finished responses.
        var byRequest = (System.Data.DataSet)await adapter.GetRequestInfoAsync(new CommandArguments(_db.Settings), request.Link, null, default);
        // Given only the status response's link, the adapter finds the request that response
        // answers.
        var byResponse = (System.Data.DataSet)await adapter.GetRequestInfoAsync(new CommandArguments(_db.Settings), null, pending.Link, default);

        Assert.Equal(request.Link, byRequest.Tables[0].Rows[0]["link"]);
        Assert.Equal(done.Link, Assert.Single(byRequest.Tables[1].Rows.Cast<System.Data.DataRow>())["link"]);
        Assert.Equal(request.Link, byResponse.Tables[0].Rows[0]["link"]);
        // Looked up through the status response, the request matches, yet table 1 is empty even
        // though a completed response exists.
        Assert.Empty(byResponse.Tables[1].Rows);
        // With neither link the method returns null, not an empty DataSet.
        Assert.Null(await adapter.GetRequestInfoAsync(new CommandArguments(_db.Settings), null, null, default));
    }

    [Fact]
    public async Task SaveRefer_ResetReplacesLinksAndDeleteRemovesThem()
    {
        var adapter = new DbCommandAdapter(_context, new HtmlReportAdapter(_context), new SettingsAdapter(_context),
            new ObjSettingsAdapter(_context), new BaseDataAdapter(_context), _factory);
        // Builds the save arguments; only the reset flag and the two link lists change between
        // calls, and the object, property, dictionary and user stay fixed.
        SaveReferData Data(bool reset, List<string>? ins, List<string>? del) =>
            new() { ObjCode = "NASTR_SMEV", PropCode = "GROUPS", DictCode = "D", UserId = 7, Reset = reset, InsLinks = ins, DelLinks = del };

        // Trace of the three calls: inserting 1 and 2 gives "1,2"; a reset with 3 drops both and
        // gives "3"; deleting 3 leaves "", so Value is the comma-joined current list.
        Assert.Equal("1,2", (await adapter.SaveReferAsync(Data(false, new() { "1", "2" }, null), default)).Value);
        Assert.Equal("3", (await adapter.SaveReferAsync(Data(true, new() { "3" }, null), default)).Value);
        Assert.Equal("", (await adapter.SaveReferAsync(Data(false, null, new() { "3" }), default)).Value);
    }

    [Fact]
    public async Task Images_RecordsOfTheLinksAreReadAndTheLinkListRemoved()
    {
        // The created function returns one record per dbo.sys_links row for the rid, ordered by
        // link, with path img/<link> and file <link>.png.
        _db.Run(_db.Settings.DataBase, "create function dbo.imagesdatalist(v_rid uuid) returns table (link_self int, link int, row_id uuid, path text, filename text, date timestamp)" +
            " language sql as $$ select l.link::int, 7, gen_random_uuid(), 'img/' || l.link, l.link || '.png', timestamp '2024-01-01'" +
            " from dbo.sys_links l where l.rid = v_rid order by 1 $$;");
        var adapter = new ImagesAdapter(_context, new HtmlReportAdapter(_context), new SettingsAdapter(_context),
            new ObjSettingsAdapter(_context), new BaseDataAdapter(_context), _factory);

        // Links are passed as 5, 3 but come back as img/3, img/5, in the function's order by link.
        var result = await adapter.GetImagesDataAsync(new CommandArguments(new DataSource(_db.Settings)), new() { 5, 3 }, default);

        Assert.Equal(new[] { "img/3", "img/5" }, result.Value.Select(image => image.Path));
        // A count of zero shows that the link list written for the call is deleted after the
        // records are read.
        Assert.Equal(0L, _db.Run(_db.Settings.DataBase, "select count(*) from dbo.sys_links"));
    }

    /// <summary>
    /// The older synchronous data access: the procedure's rows, or its failure as the result's error.
    /// </summary>
    [Fact]
    public void SmevSync_UnprocessedComesAreListed_FailureBecomesTheResultError()
    {
        var arguments = new CommandArguments(new DataSource(_db.Settings));
        // Before the procedure exists, the call fails and the failure is returned in Exception
        // rather than thrown.
        Assert.NotNull(new SmevSyncAdapter().GetUnprocessedAdapterComes(arguments).Exception);

        _db.Run(_db.Settings.DataBase, "create function dbo.unprocessedadaptercomelist() returns setof refcursor language plpgsql as $$ declare c refcursor; begin" +
            " open c for select 12 as link; return next c; end $$;");
        var result = new SmevSyncAdapter().GetUnprocessedAdapterComes(arguments);

        // Once the procedure exists, the first cursor's row comes back as table 0.
        Assert.Equal(12, result.Data.Tables[0].Rows[0]["link"]);
    }

    [Fact]
    public void SpecificPersonal_ComeStatusWithoutItsFourValues_IsTheFormatError()
    {
        // One argument is given where four are needed, which produces the format error below.
        var result = new SocialServiceAdapter().GetComeStatus(new CommandArguments(_db.Settings) { Arguments = new object[] { "code" } });
        Assert.Equal("Оформление заявки. Неправильный формат входных данных.", result.Exception.Message);
    }

    /// <summary>
    /// The storage settings of the database's IMAGES object choose the loader kind; with no loader of that kind the loader is an error.
    /// </summary>
    [Fact]
    public async Task ImagesLoader_DatabaseSettingsChooseTheStorage_NoLoaderOfItsKindIsAnError()
    {
        // The storage type is set to Grpc through dbo.set_val, which should select the gRPC
        // settings class.
        _db.Run(_db.Settings.DataBase, "select dbo.set_val('IMAGES', 'STORAGE_TYPE', 'Grpc'); select dbo.set_val('IMAGES', 'STORAGE_ADDRESS', 'http://127.0.0.1:9');");
        // The provider returns no loaders at all, so no storage kind has a loader.
        var loader = new ImagesLoader(new FileLoaderProvider(() => Array.Empty<IFileLoader>()), new AdapterProxy<ImagesListAdapter>(() => new ImagesListAdapter(_context)),
            Options.Create(new ServiceConnectionConfig()), Options.Create(new ImagesConfig()));
        var dataSource = new DataSource(_db.Settings);

        var settings = Assert.IsType<GrpcStorageImagesSettings>(await loader.GetImagesSettingsAsync(dataSource, default));
        Assert.Equal("http://127.0.0.1:9", settings.StorageAddress);
        // GetSafeAsync reports the missing loader as Success false instead of throwing.
        Assert.False((await loader.GetSafeAsync(dataSource, "p", default)).Success);
    }

    [Fact]
    public async Task DataGroupToolbar_FilterSummaryIsLoaded_NoCurrentGroupStaysNull()
    {
        // The function returns one summary row whose current group is null, which the outcome must
        // carry as a null int.
        _db.Run(_db.Settings.DataBase, "create function dbo.smev_data_group_filter_load() returns table (text_data_group text, current_data_group int, data_group_count int)" +
            " language sql as $$ select 'Все группы', null::int, 3 $$;");

        var model = new DataGroupToolbarModel(new AdapterModelDeps<DataGroupToolbarAdapter, DataGroupToolbarIdentifier, DataGroupToolbarOutcome>(
            new BaseModelDeps(), new DataGroupToolbarAdapter(_context, _factory)));
        var outcome = await model.GetDataAsync();

        // The three values are compared as one tuple: text, a null current group and a count of 3.
        Assert.Equal(("Все группы", (int?)null, 3), (outcome.TextDataGroup, outcome.CurrentDataGroup, outcome.DataGroupCount));
    }
}
