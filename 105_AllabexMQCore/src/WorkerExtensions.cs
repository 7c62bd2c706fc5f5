using System.Net;

namespace Allabex.MQ.Core;

/// <summary>
/// Вспомогательные методы обработчиков очередей
/// </summary>
public static class WorkerExtensions
{
    /// <summary>
    /// Адрес этой машины по формату: {0} - имя хоста, {1} - порт
    /// </summary>
    public static string GetFormatLocalAddress(string format, int port)
        => string.Format(format, Dns.GetHostName(), port);
}
