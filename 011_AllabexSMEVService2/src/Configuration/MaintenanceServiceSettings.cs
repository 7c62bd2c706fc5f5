namespace Allabex.SMEV.Service2.Configuration;

/// <summary>
/// Настройки обслуживания сервиса.
/// </summary>
public class MaintenanceServiceSettings
{
    /// <summary>
    /// Интервал перезапуска сервиса, в минутах; пусто или 0 - не перезапускать.
    /// </summary>
    public int? TerminateInterval { get; set; }

    /// <summary>
    /// Писать в лог ход перезапуска.
    /// </summary>
    public bool EnableLogging { get; set; }

    /// <summary>
    /// Путь к dotnet для перезапуска.
    /// </summary>
    public string DotnetPath { get; set; }
}
