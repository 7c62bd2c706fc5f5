namespace Allabex.MQ.Core.AMQP;

/// <summary>
/// Флаги объявления обменника
/// </summary>
[Flags]
public enum ExchangeOptions
{
    None = 0,
    Persistent = 1,
    AutoDelete = 2,
    Passive = 4,
    NoWait = 8
}
