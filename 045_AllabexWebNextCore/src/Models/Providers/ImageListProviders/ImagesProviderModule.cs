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
        // The images list of this core: its adapters, the save of a file's row and the files of the session's storage.
        // The preview's converter to PDF, the signatures' stamp, the report of a file's signatures and the scan
        // processor are the host's: no part has them, so without them a preview is not converted or stamped.
        builder.RegisterType<Allabex.Core.DomainObjects.Adapters.ImagesListAdapter>();
        builder.RegisterType<Allabex.Core.DomainObjects.Adapters.ImagesListSaveAdapter>();
        builder.RegisterType<ImagesSaveProvider>().As<IImagesSaveProvider>().InstancePerLifetimeScope();
        builder.Register(c => new ImagesListProvider(c.ResolveOptional<IImagesReportProvider>(),
                c.Resolve<Allabex.DbClient.Interfaces.IProxy<Allabex.Core.DomainObjects.Adapters.ImagesListAdapter>>(),
                c.Resolve<Allabex.WebNext.Core.Cache.ICacheStorage>(), c.Resolve<ImagesLoaderInitializer>(),
                c.ResolveOptional<Allabex.Core.DomainObjects.Report.IReportConverter>(), c.ResolveOptional<Allabex.Core.DomainObjects.Report.IReportCertProcessor>(),
                c.Resolve<ILogger<ImagesListProvider>>(), c.Resolve<IUserSessionAccessor>(),
                c.Resolve<Allabex.WebNext.Core.Services.FileServices.IPdfService>(),
                c.ResolveOptional<Allabex.ImageDrawing.Abstract.IImageScanProcessor>(),
                c.ResolveOptional<System.Func<Allabex.ImageDrawing.Abstract.ValidatorParameters, Allabex.ImageDrawing.Abstract.BaseImageScanValidator>>()))
            .As<IImagesListProvider>().InstancePerLifetimeScope();
    }
}
