namespace Allabex.ApplicationUpdate.Mono.Forms
{
    /// <summary>
    /// Результат выполнения модального окна
    /// </summary>
    [System.Flags]
    public enum UpdateDbDialogResult
    {
        /// <summary>
        /// Обновить БД
        /// </summary>
        UpdateDb = 1,

        /// <summary>
        /// Обновить версию
        /// </summary>
        UpdateClient = 2,

        UpdateFiles = UpdateClient
    }
}
