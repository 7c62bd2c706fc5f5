using StorageClient = global::StorageService.Storage.StorageClient;

namespace Allabex.StorageService.Client.ClientFactory;

/// <summary>
/// Фабрика клиентов хранилища файлов
/// </summary>
public class StorageGrpcClientFactory
{
    private readonly IGrpcClientManager m_clientManager;

    public StorageGrpcClientFactory(IGrpcClientManager clientManager)
    {
        m_clientManager = clientManager;
    }

    /// <summary>
    /// A client over the shared channel of the host; credentials go into the Authorization header.
    /// </summary>
    public StorageClient CreateClient(string host, string credentials)
    {
        return new StorageClient(m_clientManager.CreateInvoker(host, credentials));
    }
}
