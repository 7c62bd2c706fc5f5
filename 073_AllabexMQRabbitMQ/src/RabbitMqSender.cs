using System.Collections.Concurrent;
using System.Reflection;
using System.Text;
using Allabex.Reflection;
using Allabex.MQ.RabbitMQ.Interfaces;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using RabbitMQ.Client.Exceptions;
using Allabex.MQ.Core;
using Allabex.MQ.Core.Interfaces;
using Allabex.MQ.Core.Exceptions;

namespace Allabex.MQ.RabbitMQ;

/// <summary>
/// Sends requests to named queues. Connections are cached in a static map keyed by URI, so all
/// instances with the same URI share one connection.
/// </summary>
public class RabbitMqSender : IMessageSender
{
    /// <summary>
    /// Конструктор.
    /// </summary>
    /// <param name="settings">Настройки подключения к RabbitMQ.</param>
    /// <param name="publisher">Менеджер публикаций.</param>
    public RabbitMqSender(RabbitMqSettings settings, IRabbitMqPublisher publisher)
    {
        ConnectionFactory = settings.ConnectionFactory;
        m_publisher = publisher;

        // These options are used for publishing channels. Publisher confirmations are tracked, and
        // the rate limiter caps how many publishes can be awaiting confirmation. A dispatch
        // concurrency of 1 runs reply handlers one at a time.
        m_channelConfEnabledOptions = new CreateChannelOptions(
            publisherConfirmationsEnabled: true,
            publisherConfirmationTrackingEnabled: true,
            outstandingPublisherConfirmationsRateLimiter: new ThrottlingRateLimiter(256, 50),
            consumerDispatchConcurrency: 1
        );
    }
    #region Свойства
    /// <summary>
    /// Фабрика подключения к Rabbit.
    /// </summary>
    private ConnectionFactory ConnectionFactory { get; }
    /// <summary>
    /// Версия плагина.
    /// </summary>
    public Version Version
    {
        get
        {
            return LazyInitializer.EnsureInitialized(ref s_version, () =>
            {
                string? version = GetAssemblyFileVersion(Assembly.GetExecutingAssembly());
                if (!string.IsNullOrEmpty(version))
                {
                    return new Version(version);
                }
                return null!;
            });
        }
    }
    #endregion
    #region Поля
    /// <summary>
    /// Кэширование соединений Rabbit.
    /// </summary>
    private static readonly ConcurrentDictionary<string, Lazy<Task<IConnection>>> s_connections = new();
    /// <summary>
    /// Менеджер публикаций.
    /// </summary>
    private readonly IRabbitMqPublisher m_publisher;
    /// <summary>
    /// Настройки канала.
    /// </summary>
    private readonly CreateChannelOptions m_channelConfEnabledOptions;
    /// <summary>
    /// Версия плагина.
    /// </summary>
    private static Version? s_version;
    #endregion
    #region Вспомогательные методы
#pragma warning disable CA1416
    /// <summary>
    /// Получить версию файла сборки.
    /// </summary>
    /// <param name="assembly">Сборка.</param>
    /// <returns>Версия файла сборки.</returns>
    private static string? GetAssemblyFileVersion(Assembly assembly)
    {
        if (assembly == null)
        {
            return null;
        }

        var version = assembly.GetAttribute<AssemblyFileVersionAttribute>(false); //Для файла сборки

        if (version != null)
        {
            return version.Version;
        }

        // An empty string means the assembly has no file version attribute, while null means there
        // was no assembly.
        return string.Empty;
    }
#pragma warning restore CA1416
    /// <summary>
    /// Получить существующее подключение или создать новое с учетом конкурентности.
    /// </summary>
    /// <returns>Существующее или вновь созданное подключение.</returns>
    private async Task<IConnection> GetConnectionAsync(CancellationToken cancellationToken = default)
    {
        // GetOrAdd may run the factory more than once under contention, but only one Lazy is
        // stored. The Lazy ensures CreateConnectionAsync runs once per URI, and every concurrent
        // caller awaits the same task.
        string key = ConnectionFactory.Uri.ToString();
        Lazy<Task<IConnection>> lazy = s_connections.GetOrAdd(key,
            static (_, arg) =>
            {
                // This changes the shared factory. Only failed creations are evicted, so automatic
                // recovery is what keeps a cached connection usable after network failures.
                arg.Item1.AutomaticRecoveryEnabled = true;

                return new Lazy<Task<IConnection>>(() => arg.Item1.CreateConnectionAsync(arg.Item2));
            },
            (ConnectionFactory, cancellationToken));
        IConnection connection;
        try
        {
            connection = await lazy.Value;
        }
        catch
        {
            s_connections.TryRemove(new KeyValuePair<string, Lazy<Task<IConnection>>>(key, lazy));
            throw;
        }
        return connection;
    }
    /// <summary>
    /// Создать соединение и канал.
    /// </summary>
    /// <param name="options">Опции создания канала.</param>
    /// <returns>Канал.</returns>
    private async Task<IChannel> CreateConnectionAndChannelAsync(CreateChannelOptions? options = null, CancellationToken cancellationToken = default)
    {
        IConnection connection = await GetConnectionAsync(cancellationToken);
        // Every call opens a new channel on the shared connection, and the caller must dispose it.
        IChannel channel = await connection.CreateChannelAsync(options, cancellationToken);

        return channel;
    }
    /// <summary>
    /// Проверить существование очереди.
    /// В случае несуществования выбросить исключение.
    /// </summary>
    /// <param name="queue">Очередь.</param>
    /// <param name="cancellationToken">Токен отмены.</param>
    private async Task ThrowIfQueueNotExistAsync(string queue, CancellationToken cancellationToken = default)
    {
        // A passive declare of a missing queue makes the broker close the channel. A throwaway
        // channel keeps that from affecting the channel used for publishing.
        await using var tempChannel = await CreateConnectionAndChannelAsync(cancellationToken: cancellationToken);
        try
        {
            await tempChannel.QueueDeclarePassiveAsync(queue, cancellationToken);
        }
        catch (OperationInterruptedException e)
        {
            if (e.ShutdownReason != null)
            {
                // This shape is translated to QueueDoesNotExistException. Any other interruption
                // is rethrown unchanged.
                if (e.ShutdownReason.Cause is OperationInterruptedException inner)
                {
                    throw new QueueDoesNotExistException(inner.ShutdownReason, queue);
                }
            }
            throw;
        }
    }
    /// <summary>
    /// Создать, опубликовать и отправить сообщение в канал.
    /// </summary>
    /// <param name="channel">Канал.</param>
    /// <param name="queue">Очередь.</param>
    /// <param name="appId">Идентификатор приложения.</param>
    /// <param name="userId">Идентификатор пользователя.</param>
    /// <param name="id">Идентификатор сообщения.</param>
    /// <param name="message">Сообщение.</param>
    /// <param name="correlationId">Идентификатор корреляции. Опционально.</param>
    /// <param name="replyTo">Очередь для ответа.</param>
    private async Task PublishAsync(IChannel channel, string queue, string? appId, string userId, string? id, string message, string? correlationId = null, string? replyTo = null, CancellationToken cancellationToken = default)
    {
        byte[] sendBytes = Encoding.UTF8.GetBytes(message);

        // Messages are persistent. The user id goes in the "user_id" header as UTF-8 bytes, and
        // GetUserId decodes it.
        BasicProperties properties = new()
        {
            DeliveryMode = DeliveryModes.Persistent,
            AppId = appId,
            MessageId = id,
            Headers = new Dictionary<string, object?>()
            {
                { "user_id", Encoding.UTF8.GetBytes(userId) }
            }
        };

        // Reply fields are set only as a pair. The tracing spans use the same both-present test to
        // mark request–reply traffic.
        if (!string.IsNullOrEmpty(correlationId) && !string.IsNullOrEmpty(replyTo))
        {
            properties.CorrelationId = correlationId;
            properties.ReplyTo = replyTo;
        }

        // This publishes through the "main" exchange, with the queue name as the routing key.
        await m_publisher.BasicPublishAsync(channel, "main", queue, properties, sendBytes, cancellationToken);
    }
    /// <summary>
    /// Подписаться на колбэк события получения любого сообщения. Уточняем это в самом обработчике в случае необходимости, иначе потребление бесконечно.
    /// </summary>
    /// <param name="channel">Канал.</param>
    /// <param name="correlationId">Идентификатор корреляции.</param>
    /// <param name="replyQueueName">Имя очереди выдачи ответа.</param>
    /// <returns>Результат выполнения.</returns>
    private static async Task<string> ReceiveAsync(IChannel channel, string correlationId, string replyQueueName, CancellationToken cancellationToken = default)
    {
        // Asynchronous continuations keep the caller's code from running inline inside the
        // consumer callback or the cancellation callback.
        var completed = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);

        var replyConsumer = new AsyncEventingBasicConsumer(channel);
        replyConsumer.ReceivedAsync += async (_, ea) =>
        {
            // Deliveries with any other correlation id are ignored. Because of auto-ack they are
            // removed from the queue and lost.
            if (ea.BasicProperties.CorrelationId == correlationId)
            {
                completed.TrySetResult(Encoding.UTF8.GetString(ea.Body.ToArray()));
            }
            await Task.CompletedTask;
        };

        // If the token is already cancelled, Register runs the callback immediately, so the task
        // is cancelled before consuming starts.
        await using var ctr = cancellationToken.Register(() =>
        {
            completed.TrySetCanceled();
        });

        if (!cancellationToken.IsCancellationRequested && channel.IsOpen)
        {
            try
            {
                await channel.BasicConsumeAsync(replyQueueName, true, replyConsumer, cancellationToken);
            }
            catch (AlreadyClosedException closedEx)
            {
                completed.TrySetException(closedEx);
            }
            catch (Exception ex)
            {
                // Failures to start consuming surface through the awaited task.
                completed.TrySetException(ex);
            }

        }
        else if (!cancellationToken.IsCancellationRequested)
        {
            completed.TrySetException(new OperationInterruptedException(channel.CloseReason));
        }

        return await completed.Task;
    }
    /// <summary>
    /// Ограничивает длину строки.
    /// </summary>
    /// <param name="source">Исходная строка</param>
    /// <param name="maxLength">Максимально допустимая длина</param>
    /// <returns>Строка с учетом прдела длины</returns>
    private static string LimitLength(string source, int maxLength)
    {
        // Length is counted in UTF-16 chars. For example, "abcdef" with maxLength 4 gives "abcd".
        if (source.Length > maxLength)
        {
            return source[..maxLength];
        }
        return source;
    }
    #endregion
    #region Методы
    /// <summary>
    /// Получить адрес локального подключения.
    /// </summary>
    /// <param name="connection">Подключение.</param>
    /// <returns>Локальный адрес.</returns>
    public static string GetLocalAddress(IConnection connection) => WorkerExtensions.GetFormatLocalAddress("{0}:{1} []", connection?.LocalPort ?? 0);
    /// <summary>
    /// Получить идентификатор пользователя сообщения.
    /// </summary>
    /// <param name="prop">Свойства события получения сообщения.</param>
    /// <returns>Идентификатор пользователя.</returns>
    public static string? GetUserId(IReadOnlyBasicProperties prop)
    {
        object? nameObj = null;
        // A null prop, missing headers or a missing key all leave nameObj null, so the result is
        // null.
        prop?.Headers?.TryGetValue("user_id", out nameObj);
        // Headers arrive from the broker as byte arrays, and string values are also accepted.
        return nameObj switch
        {
            byte[] bytes => Encoding.UTF8.GetString(bytes),
            _ => nameObj as string,
        };
    }
    /// <summary>
    /// Опубликовать сообщение.
    /// </summary>
    /// <param name="queue">Наименование очереди.</param>
    /// <param name="appId">Уникальный идентификатор приложения.</param>
    /// <param name="userId">Уникальный идентификатор пользователя.</param>
    /// <param name="id">Идентификатор сообщения.</param>
    /// <param name="message">Отправляемое сообщение.</param>
    public async Task PostAsync(string queue, string? appId, string userId, string id, string message, CancellationToken cancellationToken = default)
    {
        try
        {
            // The existence check runs first, so a missing queue fails before a publishing channel
            // is opened.
            await ThrowIfQueueNotExistAsync(queue, cancellationToken);
            await using var channel = await CreateConnectionAndChannelAsync(m_channelConfEnabledOptions, cancellationToken);
            await PublishAsync(channel, queue, appId, userId, id, message, cancellationToken: cancellationToken);
        }
        catch (RabbitMQClientException e)
        {
            // Client exceptions are wrapped, and the shutdown reason is carried as text when there
            // is one.
            throw new QueueException(e.GetType().Name + ": " + e.Message)
            {
                ShutdownReason = (e as OperationInterruptedException)?.ShutdownReason?.ToString()
            };
        }
        catch (BrokerUnreachableException e)
        {
            throw new QueueException(e.GetType().Name + ": " + e.Message + ';', e.InnerException); //Поймать исключение исчерпания попыток переподключения.
        }
    }
    /// <summary>
    /// Последовательная обработка цепочки обращение.
    /// </summary>
    /// <param name="queue">Наименование очереди.</param>
    /// <param name="appId">Уникальный идентификатор приложения.</param>
    /// <param name="userId">Уникальный идентификатор пользователя.</param>
    /// <param name="id">Идентификатор сообщения.</param>
    /// <param name="message">Отправляемое сообщение.</param>
    /// <param name="timeout">Разрешенное время выполнения, если 0 или меньше, то отсутствие ограничений.</param>
    /// <returns>Результат выполнения.</returns>
    public async Task<string> GetAsync(string queue, string appId, string userId, string id, string message, int timeout = -1, CancellationToken cancellationToken = default)
    {
        // Timeout is in milliseconds, and 0 or less means no internal timer. For example, 5000
        // cancels the call after 5 s if no reply has arrived.
        using var internalCts = timeout > 0 ? new CancellationTokenSource(timeout) : null;
        var internalToken = internalCts?.Token;
        using var linkedCts = internalToken == null ? null : CancellationTokenSource.CreateLinkedTokenSource(internalToken.Value, cancellationToken);
        // Without a timeout, only the caller's token governs the call.
        var linkedToken = linkedCts?.Token ?? cancellationToken;

        try
        {
            await ThrowIfQueueNotExistAsync(queue, linkedToken);
            await using var replyChannel = await CreateConnectionAndChannelAsync(m_channelConfEnabledOptions, linkedToken);
            // For example, id "42", user "u1" and app "crm" give "_reply_42_u1_crm". With an empty
            // appId the name is "_reply_42_u1". The result is cut to 255 chars.
            string replyQueueName = LimitLength($"_reply_{id}_{userId}{(string.IsNullOrEmpty(appId) ? string.Empty : $"_{appId}")}", 255);
            try
            {
                // The reply queue is non-durable, exclusive and auto-delete. It is declared before
                // publishing so a fast reply has a queue to land in.
                await replyChannel.QueueDeclareAsync(replyQueueName, false, true, true, cancellationToken: linkedToken);
                // A fresh GUID per call lets ReceiveAsync pick out the matching reply.
                string correlationId = Guid.NewGuid().ToString();
                await PublishAsync(replyChannel, queue, appId, userId, id, message, correlationId, replyQueueName, linkedToken);
                // Consuming starts after publishing, and a reply that arrives in between waits in
                // the queue.
                return await ReceiveAsync(replyChannel, correlationId, replyQueueName, linkedToken);
            }
            finally
            {
                try
                {
                    // No token is passed, so cleanup still runs after a timeout or cancellation.
                    // Errors here are dropped so they do not replace the result or the original
                    // exception.
                    await replyChannel.QueueDeleteAsync(replyQueueName);
                }
                catch (Exception) //Поглотить.
                {

                }
            }
        }
        catch (OperationCanceledException internalEx) when (internalToken != null && internalToken.Value.IsCancellationRequested)
        {
            // Only the internal timer becomes a TimeoutException. Cancellation by the caller
            // propagates as OperationCanceledException.
            throw new TimeoutException($"Операция была отменена по истечении времени {timeout} мс.", internalEx);
        }
        catch (RabbitMQClientException e)
        {
            throw new QueueException(e.GetType().Name + ": " + e.Message)
            {
                ShutdownReason = (e as OperationInterruptedException)?.ShutdownReason?.ToString()
            };
        }
        catch (BrokerUnreachableException e)
        {
            throw new QueueException(e.GetType().Name + ": " + e.Message + ';', e.InnerException); //Поймать исключение исчерпания попыток переподключения.
        }
    }
    /// <summary>
    /// Уведомление пользователя.
    /// </summary>
    /// <param name="queue">Очередь.</param>
    /// <param name="userId">Идентификатор пользователя.</param>
    /// <param name="message">Сообщение.</param>
    public async Task NotifyAsync(string queue, string userId, string message, CancellationToken cancellationToken = default)
    {
        // Unlike PostAsync, this skips the queue check and does not wrap client exceptions. It
        // publishes non-persistent messages through "notificator".
        await using var channel = await CreateConnectionAndChannelAsync(m_channelConfEnabledOptions, cancellationToken);
        var props = new BasicProperties()
        {
            Headers = new Dictionary<string, object?>
            {
                { "user_id", Encoding.UTF8.GetBytes(userId) }
            }
        };
        await m_publisher.BasicPublishAsync(channel, "notificator", queue, props, Encoding.UTF8.GetBytes(message), cancellationToken);
    } 
    #endregion
}
