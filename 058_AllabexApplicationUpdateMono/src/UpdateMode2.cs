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
        FullUpdate = Manual
    }
}
