/*
 * Exercises the SMEV models the way the service wires them. The first test builds an Autofac
 * container from the domain-objects module plus open-generic proxy and model-provider
 * registrations. It then resolves SmevSettingsModel through ModelProvider and reads the test
 * service address and the normalised certificate serial written into the settings database. The
 * second test drives Smev3TransportProxy directly: it saves an outgoing request and changes its
 * info type. It then checks that the send queue, the stored row and the attachment lookup all see
 * that request.
 */
using Autofac;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.DbClient;
using Allabex.DbClient.Interfaces;
using Allabex.SMEV.DomainModels.Models;
using Allabex.SMEV.DomainModels.Smev3;
using Allabex.SMEV.DomainObjects.Constants;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.DomainObjects.Smev3;
using Npgsql;
using Xunit;

namespace Allabex.SMEV.DomainObjects.Tests;

/// <summary>
/// The SMEV settings model as the service worker resolves it from the container: service address
/// from the client path, certificate serial through the adapter proxy.
/// </summary>
public sealed class SettingsModelTests : IDisposable
{
    private readonly SmevDb _db = new();

    public void Dispose() => _db.Dispose();

    [Fact]
    public async Task SmevSettingsModel_ResolvedFromContainerReadsServiceAddressAndSerial()
    {
        _db.Run(_db.Settings.DataBase, "select dbo.set_val(@obj, @prop, 'http://127.0.0.1:1/ws', -1)",
            new NpgsqlParameter("obj", ObjCodeID.NASTR_SMEV), new NpgsqlParameter("prop", ObjPropID.NASTR_SMEV3_TEST_SRV_ADR));
        _db.Run(_db.Settings.DataBase, "select dbo.set_val(@obj, @prop, 'ab:01', -1)",
            new NpgsqlParameter("obj", ObjCodeID.NASTR_SMEV), new NpgsqlParameter("prop", ObjPropID.NASTR_INFO_SYS_CERTIFICATE));
        // One data source serves both the container's adapter context and the model resolution, so
        // the model reads the same database the settings were written to.
        var dataSource = new DataSource(_db.Settings);

        var builder = new ContainerBuilder();
        builder.RegisterModule<SmevDomainObjectsModule>();
        // Any IProxy<T> requested by a resolved type is served by AdapterProxy<T>.
        builder.RegisterGeneric(typeof(AdapterProxy<>)).As(typeof(IProxy<>));
        builder.RegisterGeneric(typeof(ModelProvider<>));
        builder.RegisterType<BaseModelDeps>();
        // The context is built from the shared data source each time it is resolved;
        // DbAccessProvider itself comes from the container, not from this test's registrations.
        builder.Register<IAdapterContext>(c => new AdapterContext(dataSource, c.Resolve<DbAccessProvider>()));
        builder.RegisterType<SettingsAdapter>();
        builder.RegisterType<HtmlReportAdapter>();
        builder.RegisterType<ObjSettingsAdapter>();
        builder.RegisterType<BaseDataAdapter>();
        builder.RegisterType<SmevSettingsModel>();
        using var container = builder.Build();

        var model = container.Resolve<ModelProvider<SmevSettingsModel>>().ResolveModel(dataSource, default, default, ct: default);
        using var client = await container.Resolve<KsDbClientFactory>().GetDbClientAsync(_db.Settings, default);

        Assert.Equal("http://127.0.0.1:1/ws", await model.GetSmev3ServiceUri(client, Smev3Mode.Test));
        // The stored 'ab:01' comes back as 'ab01', with the colon dropped.
        Assert.Equal("ab01", await model.GetInfoSysCertSNAsync(default));
    }

    [Fact]
    public async Task TransportProxy_NamedCommandsReachTheTransportWithTheirArguments()
    {
        var factory = new KsDbClientFactory(new DbAccessProvider());
        // Each call creates a transport for the given settings, and all transports share the one
        // client factory.
        GetSmev3Transport getTransport = settings => new Smev3Transport(settings, new Smev3TransportAdapter(factory));
        // The proxy reaches Smev3TransportWS through AdapterProxy, which creates it from the
        // lambda when needed.
        var proxy = new Smev3TransportProxy(new AdapterProxy<Smev3TransportWS>(() => new Smev3TransportWS(getTransport)));
        var dataSource = new DataSource(_db.Settings);

        var request = new Smev3SaveOutputRequest { InfoType = Smev3InfoType.FNS_IDERN, EnvType = Smev3EnvType.Test, MessagePrimaryContent = "<r/>" };
        // request.Link is read after this save and compared with the queued request, so the save
        // is expected to fill it with the new row's key.
        await proxy.OutputRequestSaveAsync(dataSource, request, true, default);
        await proxy.SetInfoTypeAsync(dataSource, request.Link, Smev3InfoType.FNS_NDFL, default);

        // The saved request must be the one queued for sending in the Test environment; the
        // null-forgiving operator relies on the queue not being empty.
        var toSend = await getTransport(_db.Settings).GetRequestToSendAsync(Smev3EnvType.Test);
        Assert.Equal(request.Link, toSend!.Link);
        // The changed info type is stored as its enum name.
        Assert.Equal("FNS_NDFL", _db.Run(_db.Settings.DataBase, "select info_type from dbo.smev_3_out_request where link = @link", new NpgsqlParameter("link", request.Link)));
        // The result is keyed by link; the entry for the saved request must exist and be empty,
        // because no attachments were saved.
        Assert.Empty((await proxy.GetAttachmentsAsync(dataSource, new List<int> { request.Link }, default))[request.Link]);
    }
}
