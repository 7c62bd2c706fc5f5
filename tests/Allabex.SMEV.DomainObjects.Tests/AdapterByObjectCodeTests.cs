/*
 * Builds an Autofac container over a PostgreSQL test database, with the SMEV model and
 * domain-object modules plus several adapter classes, and resolves the SMEV 3 adapter keyed by an
 * FNS object code. One test saves a request, gives it a message id, and stores a completed
 * response linked by that id, then reads both back through ShowResponseAsync. The other sets the
 * personal certificate serial in the settings and checks the result code. A serial of no stored
 * certificate gives 1; the serial of a certificate added to the current user's store gives 0, with
 * its subject in the HTML.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Autofac;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.ModelRegistrations;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.DbClient;
using Allabex.DbClient.Interfaces;
using Allabex.EOD.Core.Models.Files;
using Allabex.SMEV.DomainModels;
using Allabex.SMEV.DomainModels.Models;
using Allabex.SMEV.DomainModels.Smev3.Adapter;
using Allabex.SMEV.DomainObjects.Adapters;
using Allabex.SMEV.DomainObjects.Adapters.Smev;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.WS.Smev3.Wrapper;
using Xunit;

namespace Allabex.SMEV.DomainObjects.Tests;

/// <summary>
/// The jobs every SMEV 3 adapter has beside sending, on an adapter the module names by its object
/// code: showing a request with its responses, and checking the user's personal certificate.
/// </summary>
public sealed partial class AdapterByObjectCodeTests : IDisposable
{
    /// <summary>
    /// Each test instance creates its own database object; Dispose releases it after the container.
    /// </summary>
    private readonly SmevDb _db = new();
    private readonly DataSource _dataSource;
    private readonly IContainer _container;

    public AdapterByObjectCodeTests()
    {
        _dataSource = new DataSource(_db.Settings);
        var builder = new ContainerBuilder();
        builder.RegisterModule(new SmevDomainModelsModule(false));
        builder.RegisterModule<SmevDomainObjectsModule>();
        builder.RegisterGeneric(typeof(AdapterProxy<>)).As(typeof(IProxy<>));
        // The null environment is cast to IAppEnvironment so the constructor taking that interface
        // is chosen.
        builder.RegisterModule(new ModelModule((IAppEnvironment)null!));
        // Every resolved adapter context uses this test's data source, so adapters read and write
        // the same database the assertions query.
        builder.Register<IAdapterContext>(c => new AdapterContext(_dataSource, c.Resolve<DbAccessProvider>()));
        foreach (var type in new[] { typeof(SettingsAdapter), typeof(HtmlReportAdapter), typeof(ObjSettingsAdapter), typeof(BaseDataAdapter),
                     typeof(Smev3AdapterAdapter), typeof(TasksModuleAdapter), typeof(EodFileXml) })
            builder.RegisterType(type);
        _container = builder.Build();
    }

    public void Dispose()
    {
        _container.Dispose();
        _db.Dispose();
    }

    /// <summary>
    /// Resolved on each access by the object code under which the modules register the adapter.
    /// </summary>
    private ISmev3Adapter Adapter => _container.ResolveKeyed<ISmev3Adapter>("FNS_ZPVIPEGRIP_REQ");

    [Fact]
    public async Task ShowResponse_GivesTheRequestWithItsResponses()
    {
        var transport = new Smev3Transport(_db.Settings, new Smev3TransportAdapter(_container.Resolve<KsDbClientFactory>()));
        var request = new Smev3SaveOutputRequest { InfoType = Smev3InfoType.FNS_ZPVIPEGR, EnvType = Smev3EnvType.Test, MessagePrimaryContent = "<q/>" };
        await transport.OutputRequestSaveAsync(request, true);
        var id = Guid.NewGuid();
        // The response is tied to the request only through this message id, which is set after the
        // save has given request.Link.
        await transport.SetMessageIdAsync(request.Link, id);
        var response = new Smev3SaveInputResponse { EnvType = Smev3EnvType.Test, ResponseType = Smev3ResponseType.Response, OriginalMessageId = id, MessagePrimaryContent = "<a/>" };
        await transport.InputResponseSaveAsync(response);
        // Only after this state change is the response expected among the request's shown
        // responses, flagged as a normal response.
        await transport.SetStateAsync(response.Link, Smev3State.ProcessingCompleted, null);

        var info = Assert.Single((await Adapter.ShowResponseAsync(new ShowResponseArgs { DataSource = _dataSource, Links = new() { request.Link.ToString() } }, default)).Infos);

        Assert.Equal("<q/>", info.MessagePrimaryContent);
        var shown = Assert.Single(info.Responses);
        Assert.True(shown.IsNormalResponse);
        Assert.Equal("<a/>", shown.MessagePrimaryContent);
    }

    [Fact]
    public async Task PersonalCertificateTest_FindsTheStoredCertificateOrSaysItIsMissing()
    {
        var settings = _container.Resolve<ModelProvider<SmevSettingsModel>>().ResolveModel(_dataSource);
        await settings.SetPersCertSNAsync("0a0b", default);
        // A serial that matches no certificate in the store gives result 1.
        Assert.Equal(1, (await Adapter.PersonalCertificateTestAsync(_dataSource, default)).Result);

        using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        using var created = new CertificateRequest("CN=smev-probe", key, HashAlgorithmName.SHA256).CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
        // Reloading the exported PFX with PersistKeySet keeps the private key attached once the
        // certificate is added to the store.
        using var certificate = X509CertificateLoader.LoadPkcs12(created.Export(X509ContentType.Pfx), null, X509KeyStorageFlags.PersistKeySet);
        using var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
        store.Open(OpenFlags.ReadWrite);
        store.Add(certificate);
        try
        {
            // The serial is taken from the created certificate so it matches the one just placed
            // in the store.
            await settings.SetPersCertSNAsync(certificate.SerialNumber, default);
            var result = await Adapter.PersonalCertificateTestAsync(_dataSource, default);
            Assert.Equal(0, result.Result);
            Assert.Contains("CN=smev-probe", result.HtmlBody);
        }
        finally
        {
            // Removed in finally so the current user's store ends as it began, even when an
            // assertion fails.
            store.Remove(certificate);
        }
    }
}
