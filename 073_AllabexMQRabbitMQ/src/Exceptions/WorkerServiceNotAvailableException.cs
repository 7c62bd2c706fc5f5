using Allabex.MQ.Core.Exceptions;
using System;
using System.Runtime.Serialization;

namespace Allabex.MQ.RabbitMQ.Exceptions;
/// <summary>
/// В очереди нет обработчиков
/// </summary>
[Serializable]
public class WorkerServiceNotAvailableException : QueueException
{
    /// <summary>
    /// Конструктор
    /// </summary>
    public WorkerServiceNotAvailableException()
    {
    }

    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="message">Сообщение</param>
    public WorkerServiceNotAvailableException(string message)
        : base(message)
    {
    }

    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="message">Сообщение</param>
    /// <param name="innerException">innerException</param>
    public WorkerServiceNotAvailableException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

#pragma warning disable SYSLIB0051
    /// <summary>
    /// Конструктор класса
    /// </summary>
    /// <param name="info">данные сериализации</param>
    /// <param name="context">контекст сериализации</param>
    [Obsolete(DiagnosticId = "SYSLIB0051")]
    protected WorkerServiceNotAvailableException(SerializationInfo info, StreamingContext context) :
        base(info,context)
    {
    }
#pragma warning restore SYSLIB0051
}
