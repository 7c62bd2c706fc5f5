namespace Allabex.SMEV.Service2.Configuration;

/// <summary>
/// Настройки обмена со СМЭВ 3 для одного подключения к БД.
/// </summary>
public class Smev3Settings
{
    public bool Enabled { get; set; }

    /// <summary>
    /// Имя подключения к БД из DbConnectionSettings.
    /// </summary>
    public string DbConnectionStringName { get; set; }

    /// <summary>
    /// Тестовая среда СМЭВ 3.
    /// </summary>
    public bool TestEnv { get; set; }

    /// <summary>
    /// Продуктивная среда СМЭВ 3.
    /// </summary>
    public bool ProdEnv { get; set; }

    /// <summary>
    /// Потребитель: отправка запросов и получение ответов.
    /// </summary>
    public bool ConsumerEnabled { get; set; }

    /// <summary>
    /// Интервал потребителя, в секундах.
    /// </summary>
    public int ConsumerInterval { get; set; }

    /// <summary>
    /// Поставщик: получение запросов и отправка ответов.
    /// </summary>
    public bool ProviderEnabled { get; set; }

    /// <summary>
    /// Интервал поставщика, в секундах.
    /// </summary>
    public int ProviderInterval { get; set; }

    /// <summary>
    /// Обработка входящих сообщений.
    /// </summary>
    public bool ProcessingEnabled { get; set; }

    /// <summary>
    /// Интервал обработки входящих сообщений, в секундах.
    /// </summary>
    public int ProcessingInterval { get; set; }

    /// <summary>
    /// Идентификатор узла СМЭВ (NodeID).
    /// </summary>
    public string NodeId { get; set; }

    /// <summary>
    /// Пауза между циклами одного запуска, в секундах; 0 - без паузы.
    /// </summary>
    public int CycleDelay { get; set; }

    /// <summary>
    /// Режим сохранения сессионных логов (число SessionLoggerSaveType).
    /// </summary>
    public int LogSaveMode { get; set; }

    /// <summary>
    /// Сохранять пустые сессионные логи.
    /// </summary>
    public bool LogEmptyLog { get; set; }

    /// <summary>
    /// Писать в лог команды и ответы FTP.
    /// </summary>
    public bool FtpLoggingEnabled { get; set; }

    /// <summary>
    /// Заменять адрес из ответа PASV адресом сервера FTP.
    /// </summary>
    public bool FtpPasvIPFixEnabled { get; set; }

    /// <summary>
    /// Подтверждать получение всех ответов.
    /// </summary>
    public bool AckAllResponses { get; set; }

    /// <summary>
    /// Подтверждать получение ответов известного формата без исходящего запроса.
    /// </summary>
    public bool AckUnknownResponses { get; set; }

    /// <summary>
    /// Прокси для обращений к СМЭВ 3.
    /// </summary>
    public ProxySettings? Proxy { get; set; }
}
