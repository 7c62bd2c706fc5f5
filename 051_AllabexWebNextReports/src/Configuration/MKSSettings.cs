namespace Allabex.WebNext.Reports.Configuration
{
    /// <summary>
    /// Memory-saving settings; with the defaults, documents move to disk after one hour and are
    /// deleted one day later.
    /// </summary>
    public class MKSSettings
    {
        /// <summary>
        /// Признак включения режима экономии памяти
        /// </summary>
        public bool EnableHibernation { get; set; } = false;

        /// <summary>
        ///  Время ожидания до переноса загруженных документов в файл для экономии памяти
        /// </summary>
        public TimeSpan HibernateTimeout { get; set; } = TimeSpan.FromHours(1);

        /// <summary>
        ///  Время ожидания до удаления перенесенных на диск при экономии памяти
        /// </summary>
        public TimeSpan HibernatedDocumentsDisposeTimeout { get; set; } = TimeSpan.FromDays(1);

        /// <summary>
        /// Признак переноса всех документов на диск при закрытии приложения
        /// </summary>
        public bool HibernateAllDocumentsOnApplicationEnd { get; set; } = false;
    }
}
