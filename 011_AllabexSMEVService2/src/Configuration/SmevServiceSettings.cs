namespace Allabex.SMEV.Service2.Configuration;

/// <summary>
/// Настройки сервиса (раздел "SmevServiceSettings" файла appsettings.json).
/// </summary>
public class SmevServiceSettings
{
    /// <summary>
    /// Подключения к БД; основное называется "SmevConnectionString".
    /// </summary>
    public DbConnectionSettings DbConnectionSettings { get; set; } = new();

    /// <summary>
    /// Обслуживание сервиса (периодический перезапуск).
    /// </summary>
    public MaintenanceServiceSettings MaintenanceServiceSettings { get; set; } = new();

    /// <summary>
    /// Обмен со СМЭВ 3: по одному элементу на подключение к БД.
    /// </summary>
    public List<Smev3Settings> Smev3Settings { get; set; } = new();
}
