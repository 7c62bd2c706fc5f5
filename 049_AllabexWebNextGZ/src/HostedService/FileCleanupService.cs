using System;
using System.IO;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.GZ.HostedService;

public class FileCleanupService : BackgroundService
{
    private readonly ILogger<FileCleanupService> m_logger;
    
    /// <summary>
    /// Время удаления файла.
    /// </summary>
    private const int DELAYMINUTES = 5;

    private readonly Channel<string> m_channel;

    public FileCleanupService(ILogger<FileCleanupService> logger)
    {
        m_logger = logger;
        // Канал с ограничением 5000 элементов (можно настроить). FullMode: Wait.
        m_channel = Channel.CreateBounded<string>(
            new BoundedChannelOptions(5000)
            {
                FullMode = BoundedChannelFullMode.Wait
            });
    }

    /// <summary>
    /// Кладём файл в очередь на удаление 
    /// </summary>
    public void AddFile(string filePath)
    {
        // TryWrite never waits. With 5000 paths queued, or after StopAsync has completed the
        // writer, it returns false and the file is only logged, not deleted.
        if (!m_channel.Writer.TryWrite(filePath))
        {
            m_logger.LogWarning($"Не удалось добавить файл в очередь на удаление: {filePath}");
        }
    }

    /// <summary>
    /// Основной цикл сервиса. Читаем очередь и для каждого файла запускаем отложенное удаление.
    /// </summary>
    protected override async Task ExecuteAsync(CancellationToken cancellationToken)
    {
        // Слушаем канал до тех пор, пока он не закроется и сервис не будет остановлен
        await foreach (var filePath in m_channel.Reader.ReadAllAsync(cancellationToken))
        {
            // Запускаем независимую «фоновую» задачу удаления (ждать не будем, 
            // чтобы не блокировать основной цикл).
            _ = ScheduleDeletion(filePath, cancellationToken);
        }
    }

    /// <summary>
    /// При остановке сервиса закрываем канал, чтобы ReadAllAsync завершился.
    /// </summary>
    public override async Task StopAsync(CancellationToken cancellationToken)
    {
        // Completing the writer first lets ReadAllAsync finish. Deletions still waiting are
        // cancelled by the stopping token, and those files stay on disk.
        m_channel.Writer.Complete();
        await base.StopAsync(cancellationToken);
    }

    /// <summary>
    /// Метод с задержкой удаления в 5 минут.
    /// </summary>
    private async Task ScheduleDeletion(string filePath, CancellationToken cancellationToken)
    {
        try
        {
            // Ждём 5 минут
            await Task.Delay(TimeSpan.FromMinutes(DELAYMINUTES), cancellationToken);

            // Удаляем файл (с проверкой, чтобы не выбросить ошибку если уже нет)
            if (File.Exists(filePath))
            {
                // Clears read-only and other attributes so that Delete does not fail on a
                // read-only file.
                File.SetAttributes(filePath, FileAttributes.Normal);
                File.Delete(filePath);
                m_logger.LogInformation($"Удалён файл: {filePath}");
            }
        }
        catch (OperationCanceledException)
        {
            // Если сервис остановлен во время ожидания
        }
        catch (Exception ex)
        {
            // The file may vanish between Exists and Delete; that and any other IO error is
            // logged, not rethrown.
            m_logger.LogWarning(ex, $"Не удалось удалить {filePath}");
        }
    }
}
