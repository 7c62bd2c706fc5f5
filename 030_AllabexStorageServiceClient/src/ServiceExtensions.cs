using Allabex.StorageService.Client.ClientFactory;
using Allabex.StorageService.Client.Configuration;
using Allabex.StorageService.Client.Utils;
using Allabex.StorageService.Common.Interfaces;
using Allabex.Services.Common.SslPolicy;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Allabex.StorageService.Client;

/// <summary>
/// Класс содержит методы расширения
/// </summary>
public static class ServiceExtensions
{
    /// <summary>
    /// Конфигурирует сервис
    /// </summary>
    /// <param name="serviceCollection">Службы приложения</param>
    public static IServiceCollection ConfigureStorageServiceClient(this IServiceCollection serviceCollection)
    {
        serviceCollection.TryAddSingleton<IGrpcClientManager, GrpcClientManager>();

        serviceCollection.AddTransient<IFileStorageClientSettingsProvider, FileStorageClientSettingsProvider>();
        serviceCollection.TryAddTransient<StorageGrpcClientFactory>();
        serviceCollection.TryAddTransient<FileStorageClient>();

        serviceCollection.AddGrpcClient<global::StorageService.Storage.StorageClient>();
        // The channels (named by the storage's address) check its certificate with the host's validator, where the file
        // loader puts its storage among the trusted servers.
        serviceCollection.ConfigureHttpClientDefaults(b => b.ConfigurePrimaryHttpMessageHandler((handler, sp) =>
        {
            if (handler is SocketsHttpHandler h && h.SslOptions.RemoteCertificateValidationCallback == null && sp.GetService<IServerCertificateValidator>() is { } validator)
                h.SslOptions.RemoteCertificateValidationCallback = validator.ServerCertificateValidationCallback;
        }));
        
        serviceCollection.AddSingleton<IHashCalculator, LightHashCalculator>();

        return serviceCollection;
    }
}
