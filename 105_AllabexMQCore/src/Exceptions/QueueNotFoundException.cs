namespace Allabex.MQ.Core.Exceptions;

/// <summary>
/// The message queue a call was to go through does not exist (its service is not running).
/// </summary>
public class QueueNotFoundException : Exception
{
    public QueueNotFoundException(string queueName)
        : base($"Очередь сообщений {queueName} не найдена.")
    {
        QueueName = queueName;
    }

    public QueueNotFoundException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    public string QueueName { get; }
}
