namespace Allabex.ApplicationUpdate.Mono
{
    /// <summary>
    /// Режим запуска обновлятора
    /// </summary>
    public enum UpdateMode2
    {
        /// <summary>
        /// Отображать интерфейс обновлятора
        /// </summary>
        Manual,

        /// <summary>
        /// При запуске приложения
        /// </summary>
        OnStartup,

        /// <summary>
        /// По расписанию
        /// </summary>
        BySchedule,

        /// <summary>
        /// Фоновое обновление
        /// </summary>
        Background,

        /// <summary>
        /// В автоматическом режиме сразу после запуска приложения
        /// </summary>
        AfterStart,

        /// <summary>
        /// Обновление перед запуском приложения (то же, что OnStartup)
        /// </summary>
        UpdateBeforeStart = OnStartup,

        /// <summary>
        /// Фоновое обновление после входа (то же, что Background)
        /// </summary>
        UpdateBackground = Background,

        /// <summary>
        /// Полное обновление с окном обновлятора (то же, что Manual)
        /// </summary>
        FullUpdate = Manual,

        /// <summary>
        /// Автоматическое обновление выключено (окно входа, настройки обновления)
        /// </summary>
        None = 5,

        /// <summary>
        /// Выключенное обновление при запуске, выбранное в расширенных настройках
        /// </summary>
        OnStartAdvanced = 6,

        /// <summary>
        /// Обновление сразу после запуска, выбранное в расширенных настройках
        /// </summary>
        AfterStartAdvanced = 7,

        /// <summary>
        /// При запуске приложения (то же, что OnStartup)
        /// </summary>
        OnStart = OnStartup,

        /// <summary>
        /// Обновление при запуске, от которого пользователь может отказаться (то же, что OnStartup)
        /// </summary>
        SafeManual = OnStartup,

        /// <summary>
        /// По расписанию (то же, что BySchedule)
        /// </summary>
        Schedule = BySchedule,

        /// <summary>
        /// По расписанию: ежедневно или через интервал (то же, что BySchedule)
        /// </summary>
        Interval = BySchedule
    }
}
