namespace Allabex.SMEV.Service2.CommandLine;

/// <summary>
/// Что делать после разбора командной строки.
/// </summary>
public class CommandLineResult
{
    /// <summary>
    /// Завершить процесс: командная строка не разобрана или запрошена справка.
    /// </summary>
    public bool Exit { get; set; }

    /// <summary>
    /// Работа сервиса (воркеры по таймерам); иначе - разовый режим.
    /// </summary>
    public bool ServiceRun { get; set; }
}
