using Autofac;
using Allabex.IdentityModel;
using Allabex.Images.FileLoader;
using Allabex.Images.FileLoader.Grpc;
using Allabex.Services.Common.SslPolicy;
using Allabex.StorageService.Client;
using Allabex.StorageService.Client.ClientFactory;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.GZ
{
    /// <summary>
    /// The attachments storage of the application: the loader of the gRPC file storage (its client
    /// is added by ConfigureStorageServiceClient), which the web core's images list provider
    /// initializes from the section "ImagesSettings". The delegation token generator is there only
    /// when the host signs its own tokens.
    /// </summary>
    public class ImagesStorageModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.Register(c => new FileLoaderGrpc(c.Resolve<StorageGrpcClientFactory>(), c.Resolve<FileStorageClient>(),
                    c.ResolveOptional<IDelegationTokenGenerator>(), c.Resolve<IServerCertificateValidator>(), c.Resolve<ILoggerFactory>()))
                .As<IFileLoader>();
        }
    }
}
