namespace Allabex.MQ.Core.AMQP;

/// <summary>
/// Тип обменника
/// </summary>
public enum ExchangeType
{
    Direct,
    FanOut,
    Headers,
    Topic
}
