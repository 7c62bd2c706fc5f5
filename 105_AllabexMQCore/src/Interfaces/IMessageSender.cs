namespace Allabex.MQ.Core.Interfaces;

/// <summary>
/// Отправка сообщений в именованные очереди
/// </summary>
public interface IMessageSender
{
    Version Version { get; }

    Task PostAsync(string queue, string appId, string userId, string id, string message, CancellationToken cancellationToken = default);

    Task<string> GetAsync(string queue, string appId, string userId, string id, string message, int timeout = -1, CancellationToken cancellationToken = default);

    Task NotifyAsync(string queue, string userId, string message, CancellationToken cancellationToken = default);
}
