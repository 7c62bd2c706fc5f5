using Grpc.Core;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Allabex.StorageService.Client.ClientFactory;

/// <summary>
/// Registered as a singleton, so the channels built by its invoker factory live as long as the
/// application.
/// </summary>
public class GrpcClientManager : IGrpcClientManager
{
    private readonly StorageGrpcCallInvokerFactory m_invokerFactory;

    public GrpcClientManager(IServiceScopeFactory scopeFactory, ILoggerFactory loggerFactory, IHttpMessageHandlerFactory messageHandlerFactory)
    {
        m_invokerFactory = new StorageGrpcCallInvokerFactory(scopeFactory, loggerFactory, messageHandlerFactory);
    }

    public CallInvoker CreateInvoker(string host, string credentials)
    {
        return m_invokerFactory.CreateInvoker(host, credentials);
    }
}
