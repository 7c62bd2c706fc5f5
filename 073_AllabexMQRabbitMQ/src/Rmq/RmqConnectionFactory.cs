/*
 * Builds RmqConnection instances through ActivatorUtilities, passing the URI and a typed logger
 * explicitly and resolving any other constructor parameter from the service provider; a missing
 * logger registration makes GetRequiredService throw.
 */
using Allabex.MQ.Core.AMQP.Contracts;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Allabex.MQ.RabbitMQ.Rmq;

internal sealed class RmqConnectionFactory : IMessageBrokerConnectionFactory
{
    private IServiceProvider m_serviceProvider;

    public RmqConnectionFactory(IServiceProvider serviceProvider)
    {
        m_serviceProvider = serviceProvider;
    }

    public IMessageBrokerConnection Create(string uri)
    {
        return ActivatorUtilities.CreateInstance<RmqConnection>(m_serviceProvider, uri, m_serviceProvider.GetRequiredService<ILogger<RmqConnection>>());
    }
}
