namespace Allabex.ApplicationUpdate.Mono
{
    /// <summary>
    /// Результат выполнения обновления БД
    /// </summary>
    public enum UpdateDbResultCode
    {
        /// <summary>
        /// Отключено
        /// </summary>
        Disabled,

        /// <summary>
        /// Ошибка
        /// </summary>
        Error,
        
        /// <summary>
        /// Нет подключения
        /// </summary>
        NoConnection,
        
        /// <summary>
        /// Отменена пользователем
        /// </summary>
        Cancelled,

        /// <summary>
        /// Нет скриптов
        /// </summary>
        NoScripts,

        /// <summary>
        /// Обновлена успешно
        /// </summary>
        OK
    }
}
