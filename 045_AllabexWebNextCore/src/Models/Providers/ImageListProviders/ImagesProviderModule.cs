using Allabex.Core.DomainObjects.Images;
using Allabex.Images.FileLoader;
using Allabex.Images.FileLoader.Grpc;
using Autofac;

namespace Allabex.WebNext.Core.Models.Providers.ImageListProviders;

/// <summary>
/// Attachments storages: the loader of each kind of storage (keyed by its kind) and the initializer
/// that picks the one a database is set up for.
/// </summary>
public class ImagesProviderModule : Module
{
    protected override void Load(ContainerBuilder builder)
    {
        builder.RegisterType<FileLoaderGrpc>().Keyed<IFileLoader>(StorageTypes.Grpc);
        builder.RegisterType<ImagesLoaderInitializer>().InstancePerLifetimeScope();
    }
}
