/*
 * Exception for a queue the broker lacks; it keeps the queue name and the shutdown reason as text,
 * which is null when no reason was given.
 */
using Allabex.MQ.Core.Exceptions;
using RabbitMQ.Client.Events;

namespace Allabex.MQ.RabbitMQ;

/// <summary>
/// Очередь, в которую отправляется сообщение, не существует
/// </summary>
public class QueueDoesNotExistException : QueueException
{
    public QueueDoesNotExistException(ShutdownEventArgs shutdownReason, string queue)
        : base($"Очередь {queue} не существует")
    {
        Queue = queue;
        ShutdownReason = shutdownReason?.ToString();
    }

    public string Queue { get; }
}
