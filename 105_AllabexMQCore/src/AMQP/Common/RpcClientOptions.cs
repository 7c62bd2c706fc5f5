namespace Allabex.MQ.Core.AMQP.Common;

/// <summary>
/// Настройки RPC клиента
/// </summary>
public class RpcClientOptions
{
    /// <summary>
    /// Таймаут ожидания ответа; null - без ограничения
    /// </summary>
    public TimeSpan? Timeout { get; set; }
}
