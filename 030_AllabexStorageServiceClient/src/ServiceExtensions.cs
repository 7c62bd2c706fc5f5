using Allabex.StorageService.Client.ClientFactory;
using Allabex.StorageService.Client.Configuration;
using Allabex.StorageService.Client.Utils;
using Allabex.StorageService.Common.Interfaces;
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
        
        serviceCollection.AddSingleton<IHashCalculator, LightHashCalculator>();

        return serviceCollection;
    }
}
