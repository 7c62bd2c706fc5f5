using System.Runtime.Serialization;

namespace Allabex.MQ.Core.Exceptions;

/// <summary>
/// Ошибка работы с очередью сообщений
/// </summary>
[Serializable]
public class QueueException : Exception
{
    public QueueException()
    {
    }

    public QueueException(string message) : base(message)
    {
    }

    public QueueException(string message, Exception innerException) : base(message, innerException)
    {
    }

#pragma warning disable SYSLIB0051
    [Obsolete(DiagnosticId = "SYSLIB0051")]
    protected QueueException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
#pragma warning restore SYSLIB0051

    /// <summary>
    /// Причина закрытия соединения или канала брокером
    /// </summary>
    public string ShutdownReason { get; set; }
}
