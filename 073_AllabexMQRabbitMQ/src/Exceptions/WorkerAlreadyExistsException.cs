using Allabex.MQ.Core.Exceptions;
using System;
using System.Runtime.Serialization;

namespace Allabex.MQ.RabbitMQ.Exceptions;

/// <summary>
/// Обработчик указал наличие себя как обработчика данной очереди ранее
/// </summary>
[Serializable]
public class WorkerAlreadyExistsException : QueueException
{
    /// <summary>
    /// Конструктор
    /// </summary>
    public WorkerAlreadyExistsException()
    {
    }

    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="message">Сообщение</param>
    public WorkerAlreadyExistsException(string message)
        : base(message)
    {
    }

    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="message">Сообщение</param>
    /// <param name="innerException">innerException</param>
    public WorkerAlreadyExistsException(string message, Exception innerException) :
        base(message, innerException)
    {
    }

#pragma warning disable SYSLIB0051
    /// <summary>
    /// Конструктор класса
    /// </summary>
    /// <param name="info">данные сериализации</param>
    /// <param name="context">контекст сериализации</param>
    [Obsolete(DiagnosticId = "SYSLIB0051")]
    protected WorkerAlreadyExistsException(SerializationInfo info,StreamingContext context) :
        base (info,context)
    {
    }
#pragma warning restore SYSLIB0051
}
