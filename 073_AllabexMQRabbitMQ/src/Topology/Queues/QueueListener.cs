using System.Text;
using System.Text.Json;
using Allabex.MQ.RabbitMQ.Exceptions;
using Allabex.MQ.RabbitMQ.Extensions;
using Allabex.MQ.RabbitMQ.Topology.Consumers;
using Allabex.MQ.RabbitMQ.Topology.Interfaces;
using Allabex.MQ.RabbitMQ.Topology.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;

namespace Allabex.MQ.RabbitMQ.Topology.Queues;

/// <summary>
/// Listens to one queue and routes each delivery to the consumer registered for the message type
/// named in the delivery's Type property. Every outcome ends in exactly one ack or nack.
/// </summary>
internal sealed class QueueListener
{
    private readonly AsyncEventingBasicConsumer  m_eventConsumer;
    private readonly IChannel                    m_channel;
    private readonly ILogger<MessageBusHostedService>                           m_logger;
    private readonly string                      m_queueName;
    private readonly IServiceScopeFactory        m_serviceScopeFactory;
    private readonly Dictionary<string, Type>    m_consumers;
    
    public QueueListener(
        IServiceScopeFactory serviceScopeFactory,
        ILogger<MessageBusHostedService> logger,
        IChannel channel,
        string queueName,
        IList<ConsumerDefinition> consumerDefinitions)
    {
        m_serviceScopeFactory = serviceScopeFactory;
        m_logger              = logger;
        m_channel             = channel;
        // Keys are full type names with assembly name, so the Type property of a delivery must
        // carry that same form to match. Two definitions for one message type make ToDictionary
        // throw.
        m_consumers           = consumerDefinitions.ToDictionary(x => x.MessageType.GetFullTypeNameWithAssemblyName(), x => x.ConsumerType);
        m_queueName           = queueName;
        m_eventConsumer       = new AsyncEventingBasicConsumer(m_channel);
        // The handler is attached before consuming starts, so no delivery can arrive without it.
        m_eventConsumer.ReceivedAsync += HandleReceivedMessageAsync;
    }

    /// <summary>
    /// Запустить прослушивание очереди
    /// </summary>
    /// <param name="cancellationToken"></param>
    public async Task ListenQueueAsync(CancellationToken cancellationToken)
    {
        // autoAck is false, so the broker keeps each message until HandleReceivedMessageAsync acks
        // or nacks it.
        await m_channel.BasicConsumeAsync(m_queueName, false, m_eventConsumer, cancellationToken);
    }

    /// <summary>
    /// Обработчик входящих сообщений из очереди 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    private async Task HandleReceivedMessageAsync(object sender, BasicDeliverEventArgs args)
    {
        var messageTypeName = typeof(string).GetFullTypeNameWithAssemblyName();
        var isStringMessage = false;
        var messageType = args.BasicProperties.Type;

        // A delivery with no type is treated as a string message, but only if a string consumer is
        // registered on this queue.
        if (string.IsNullOrEmpty(messageType) || messageType == messageTypeName)
        {
            if (!m_consumers.ContainsKey(messageTypeName))
            {
                // requeue is false, so a message nobody can handle is dropped rather than
                // redelivered in a loop.
                await m_channel.BasicNackAsync(args.DeliveryTag, false, false, CancellationToken.None);
                return;
            }
            messageType = messageTypeName;
            isStringMessage = true;
        }

        if (!m_consumers.TryGetValue(messageType, out var consumerType)) // _logger: Не найден консьюмер для сообщения с типом {MessageType};
        {
            // This logs the raw Type property, which may be null or empty, not the resolved
            // messageType.
            m_logger.LogWarning("Не найден консьюмер для сообщения с типом {MessageType}", args.BasicProperties.Type);
            await m_channel.BasicNackAsync(args.DeliveryTag, false, false, CancellationToken.None);
            return;
        }

        var messageBody = Encoding.UTF8.GetString(args.Body.Span);
        // A whitespace-only body is rejected before any deserialization is attempted.
        if (string.IsNullOrWhiteSpace(messageBody)) // _logger: Очередь {QueueName}: получено пустое сообщение;
        {
            m_logger.LogWarning("Очередь {QueueName}: получено пустое сообщение", m_queueName);
            await m_channel.BasicNackAsync(args.DeliveryTag, false, false, CancellationToken.None);
            return;
        }

        Type? messageContentType;
        if (isStringMessage) // Если в очереди была строка, то и консьюмер должен быть наследован от IConsumer<string>
        {
            messageContentType = typeof(string);
        }
        else
        {
            // Resolves the type only among assemblies already loaded, matched by simple name, so
            // version and culture are ignored. A type in an assembly that is not yet loaded yields
            // null.
            messageContentType =
                Type.GetType(
                    messageType,
                    assemblyName =>
                        AppDomain.CurrentDomain.GetAssemblies()
                                 .FirstOrDefault(a => a.GetName().Name == assemblyName.Name),
                    (assembly, name, ignoreCase) => assembly?.GetType(name, throwOnError: false, ignoreCase));    
        }

        if (messageContentType == null) // _logger: Не удалось определить тип данных для {TypeName}
        {
            m_logger.LogWarning("Не удалось определить тип данных для {TypeName}", args.BasicProperties.Type);
            await m_channel.BasicNackAsync(args.DeliveryTag, false, false, CancellationToken.None);
            return;
        }

        object? content;
        try
        {
            // Any exception is caught here. Deserialize may also return null for a body of
            // "null", and that null still reaches the consumer.
            content = isStringMessage ? messageBody : JsonSerializer.Deserialize(messageBody, messageContentType);
        }
        catch (Exception)
        {
            m_logger.LogWarning("Не удалось преобразовать сообщение в тип {TypeName}", messageContentType.FullName);
            await m_channel.BasicNackAsync(args.DeliveryTag, false, false, CancellationToken.None);
            return;
        }

        // Each message gets its own scope, so scoped consumers and their dependencies never
        // outlive one delivery.
        using var scope    = m_serviceScopeFactory.CreateScope();
        var       provider = scope.ServiceProvider;
        
        try
        {
            var publisher = provider.GetRequiredService<IMessagePublisher>();
            // The consumer type must have been registered in DI. MessageBusConfigurator registers
            // it as scoped.
            var consumer  = provider.GetRequiredService(consumerType);

            var mi = typeof(QueueListener).GetMethod(nameof(ExecuteConsumerAsync), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            
            if (mi == null)
            {
                m_logger.LogError("Отсутствует метод {MethodName} для выполнения консьюмера {TypeName}", nameof(ExecuteConsumerAsync), consumerType.FullName);
                await m_channel.BasicNackAsync(args.DeliveryTag, false, false, CancellationToken.None);
                return;
            }

            // ExecuteConsumerAsync requires T to be a class. A value-type message type makes
            // MakeGenericMethod throw, and the general catch below nacks the message.
            var gmi = mi.MakeGenericMethod(messageContentType);
            // Invoke wraps a synchronous throw in TargetInvocationException, so only exceptions
            // from the awaited task reach the ConsumerFailedException catch as themselves.
            var invocationResult = gmi.Invoke(null, [consumer, publisher, args.BasicProperties, content, CancellationToken.None]);
            if (invocationResult is Task invocationTask)
            {
                await invocationTask;
            }
            else
            {
                // The message is still acked after this warning, even though the consumer did not
                // run.
                m_logger.LogWarning("Не удалось вызвать метод {MethodName} у консьюмера {ConsumerName}", gmi.Name, consumerType.FullName);
            }
        }
        catch (ConsumerFailedException ex)
        {
            m_logger.LogError(ex, "Обработка сообщения завершена из-за ошибки в консьюмере");
            
            // Метод BasicNackAsync использует 3 параметра для отклонения полученых сообщений:
            //  - parameter1: ulong deliveryTag
            //  - parameter2: bool multiple
            //  - parameter3: bool requeue

            // Если в параметрах указано значение true, это означает:
            //  - parameter2(true) - отклонить все сообщения в цепочке
            //  - parameter3(true) - переместить сообщения очереди еще раз
            
            // Во всех остальных случаях при Nack-е вызова метода делаем параметры в значение false
            await m_channel.BasicNackAsync(args.DeliveryTag, false, false, CancellationToken.None);
            return;
        }
        catch (Exception ex)
        {
            m_logger.LogError(ex, "Обработка сообщения завершена из-за ошибки");
            await m_channel.BasicNackAsync(args.DeliveryTag, false, false, CancellationToken.None);
            return;
        }

        // Метод BasicAckAsync использует 2 параметра для обработки полученных сообщений:
        //  - parameter1: ulong deliveryTag
        //  - parameter2: bool multiple
        
        // Если в параметрах указано значение true, это означает:
        //  - parameter2(true) - обрабатывает сообщения, начиная со значения deliveryTag параметра и всех предыдущих, которые были отправлены в это же время
        
        // Во всех остальных случаях при Asc-е вызова метода делаем параметры в значение false
        await m_channel.BasicAckAsync(args.DeliveryTag, false, CancellationToken.None);
    }

    /// <summary>
    /// Функция вызывается через метод (Reflection) для добавления конечного типа TMessage в запуск консьюмера
    /// </summary>
    /// <param name="consumer">Консьюмер</param>
    /// <param name="publisher">Наш паблишер</param>
    /// <param name="properties">Свойства сообщения</param>
    /// <param name="message">Тело сообщения</param>
    /// <param name="cancellationToken">Токен отмены</param>
    /// <typeparam name="T">Конечный тип сообщения</typeparam>
    private static async Task ExecuteConsumerAsync<T>(IConsumer<T> consumer, IMessagePublisher publisher, IReadOnlyBasicProperties properties, T message, CancellationToken cancellationToken) where T : class
    {
        // Binds the runtime message type into the strongly typed consumer call.
        var context = new ConsumerContext<T>(properties, message, publisher);
        await consumer.ConsumeAsync(context, cancellationToken);
    }
}
