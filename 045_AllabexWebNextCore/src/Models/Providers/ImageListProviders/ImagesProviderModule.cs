using Allabex.Core.DomainObjects.Images;
using Allabex.IdentityModel;
using Allabex.Images.FileLoader;
using Allabex.Images.FileLoader.Grpc;
using Allabex.Services.Common.SslPolicy;
using Allabex.StorageService.Client;
using Allabex.StorageService.Client.ClientFactory;
using Autofac;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Models.Providers.ImageListProviders;

/// <summary>
/// Attachments storages: the loader of each kind of storage (keyed by its kind) and the initializer
/// that picks the one a database is set up for. The delegation token generator is there only when
/// the host signs its own tokens.
/// </summary>
public class ImagesProviderModule : Module
{
    protected override void Load(ContainerBuilder builder)
    {
        builder.Register(c => new FileLoaderGrpc(c.Resolve<StorageGrpcClientFactory>(), c.Resolve<FileStorageClient>(),
                c.ResolveOptional<IDelegationTokenGenerator>(), c.Resolve<IServerCertificateValidator>(), c.Resolve<ILoggerFactory>()))
            .Keyed<IFileLoader>(StorageTypes.Grpc);
        builder.RegisterType<FileLoaderService>().Keyed<IFileLoader>(StorageTypes.Service);
        builder.RegisterType<ImagesLoaderInitializer>().InstancePerLifetimeScope();
    }
}
