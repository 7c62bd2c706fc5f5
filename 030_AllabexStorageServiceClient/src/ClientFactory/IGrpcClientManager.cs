using Grpc.Core;

namespace Allabex.StorageService.Client.ClientFactory;

/// <summary>
/// Keeps the gRPC channels of the application, one per host and credentials pair.
/// </summary>
public interface IGrpcClientManager
{
    CallInvoker CreateInvoker(string host, string credentials);
}
