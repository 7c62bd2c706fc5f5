namespace Allabex.MQ.Core.Configuration;

/// <summary>
/// Настройки брокера сообщений (секция "MessageBroker")
/// </summary>
public class BrokerSettings
{
    /// <summary>
    /// Брокер включён
    /// </summary>
    public bool Enabled { get; set; }

    /// <summary>
    /// Трассировка сообщений (OpenTelemetry)
    /// </summary>
    public bool Traced { get; set; }

    /// <summary>
    /// Адрес брокера, например amqp://guest:guest@127.0.0.1:5672/
    /// </summary>
    public string Address { get; set; }
}
