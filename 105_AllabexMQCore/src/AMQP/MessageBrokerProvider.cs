using Allabex.MQ.Core.AMQP.Contracts;

namespace Allabex.MQ.Core.AMQP;

/// <summary>
/// Каналы на подключении по умолчанию из фабрики брокера
/// </summary>
public sealed class MessageBrokerProvider : IMessageBrokerProvider
{
    private readonly IMessageBrokerFactory m_factory;

    public MessageBrokerProvider(IMessageBrokerFactory factory)
    {
        m_factory = factory;
    }

    public Task<IMessageBrokerChannel> GetChannelAsync(CancellationToken cancellationToken = default)
        => m_factory.CreateChannelAsync(null, cancellationToken);
}
