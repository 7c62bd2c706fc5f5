using System.Text;
using Allabex.MQ.RabbitMQ.Topology.Interfaces;
using RabbitMQ.Client;

namespace Allabex.MQ.RabbitMQ.Topology.Consumers;

/// <summary>
/// Структура, которая содержит информацию о полученном сообщении от RabbitMQ
/// </summary>
/// <typeparam name="TMessage">Тип сообщения</typeparam>
public sealed class ConsumerContext<TMessage> where TMessage : class
{
    private readonly IMessagePublisher m_publisher;
    public ConsumerContext(IReadOnlyBasicProperties properties, TMessage message, IMessagePublisher publisher)
    {
        m_publisher = publisher;
        Headers = properties.Headers;
        Priority  = properties.Priority;
        ApplicationId = properties.AppId;
        MessageId = properties.MessageId;
        Message   = message;
        CorrelationId = properties.CorrelationId;
        ReplyTo = properties.ReplyTo;
    }
    
    /// <summary>
    /// Задаваемые пользователем заголовки сообщения
    /// </summary>
    private IDictionary<string, object?>? Headers { get; }

    /// <summary>
    /// Приоритет сообщения
    /// </summary>
    public byte Priority { get; }

    /// <summary>
    /// Идентификатор приложения (микросервис). Для идентификации приложения удобно! Отправитель
    /// </summary>
    public string? ApplicationId { get; }
    
    /// <summary>
    /// Идентификатор сообщения
    /// </summary>
    public string? MessageId { get; }
    
    /// <summary>
    /// Сообщение передача реального контента
    /// </summary>
    public TMessage Message { get; }
    
    /// <summary>
    /// Айди для сопоставления в ReplyTo ответе на запросы /RPC Вызовы - определение соответствующее значение реагирования, как правило, RPC Отправить запрос и получить соответственно.
    /// </summary>
    private string? CorrelationId { get; }
    
    /// <summary>
    /// Имя очереди для ответа, используется вместе с CorrelationId
    /// </summary>
    private string? ReplyTo { get; }
    
    /// <summary>
    /// Отправить ответный ответ
    /// </summary>
    /// <param name="message"></param>
    public async Task PublishReplyAsync<TResponse>(TResponse message, CancellationToken cancellationToken) where TResponse : class
    {
        // When ReplyTo is empty the reply is silently skipped, and no error is raised.
        if (!string.IsNullOrWhiteSpace(ReplyTo))
        {
            // The reply goes to the default exchange with ReplyTo as its routing key, and carries
            // the original CorrelationId so the requester can match it.
            var properties = new RmqMessageProperties(readOnly: true, ReplyTo) { ReplyTo = ReplyTo }
                                .WithCorrelationId(CorrelationId);
            await m_publisher.PublishToDefaultExchangeAsync(message, properties, cancellationToken);
        }
    }

    /// <summary>
    /// Возвращает значение заголовков из Messag'а
    /// </summary>
    /// <param name="headerName">Имя заголовка</param>
    /// <returns>Значение заголовка</returns>
    public string? GetStringHeader(string headerName)
    {
        if (Headers == null || !Headers.TryGetValue(headerName, out var value)) 
            return null;
        
        // Header strings arrive from the client as byte arrays and are decoded as UTF-8.
        if (value is byte[] bytes)
            return Encoding.UTF8.GetString(bytes);

        return value?.ToString();
    }
    
    /// <summary>
    /// Возвращает значение заголовков из Messag'а
    /// </summary>
    /// <param name="headerName">Имя заголовка</param>
    /// <returns>Значение заголовка</returns>
    public int? GetIntHeader(string headerName)
    {
        if (Headers == null || !Headers.TryGetValue(headerName, out var value))
            return null;

        try
        {
            // A value that cannot be converted, including one outside the int range, gives null
            // rather than an exception.
            return Convert.ToInt32(value);
        }
        catch (Exception)
        {
            return null;
        }
    }
}
