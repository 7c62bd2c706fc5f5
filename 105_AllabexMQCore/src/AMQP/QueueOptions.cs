namespace Allabex.MQ.Core.AMQP;

/// <summary>
/// Флаги объявления очереди
/// </summary>
[Flags]
public enum QueueOptions
{
    None = 0,
    Persistent = 1,
    Exclusive = 2,
    AutoDelete = 4,
    Passive = 8,
    NoWait = 16
}
