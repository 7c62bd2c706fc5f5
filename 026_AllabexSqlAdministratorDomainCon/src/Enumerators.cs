namespace Allabex.SqlAdministrator.DomainControllers
{
    /// <summary>
    /// Identifiers passed to MTManager.GetBGHandler to tell background operations apart; values
    /// must stay distinct, and node selection and node expansion share ThreadUpdateSelectedNode.
    /// </summary>
    public class Enumerators
    {
        /// <summary>
        /// Поток обновления выделенного и отображаемого узла.
        /// </summary>
        public const int ThreadUpdateSelectedNode = 101;

        /// <summary>
        /// Поток редактирования базы.
        /// </summary>
        public const int ThreadDataBaseEdit = 102;

        /// <summary>
        /// Поток редактирования почтового сервера.
        /// </summary>
        public const int ThreadMessagingServer = 103;

        /// <summary>
        /// Поток редактирования подключения к job.
        /// </summary>
        public const int ThreadJob = 104;

        /// <summary>
        /// Поток редактирования группы.
        /// </summary>
        public const int ThreadGroupEdit = 105;

        /// <summary>
        /// Поток кеширования пользователя.
        /// </summary>
        public const int ThreadUserCash = 106;

        /// <summary>
        /// Поток редактирования профиля пользователя.
        /// </summary>
        public const int ThreadUserProfile = 107;

        /// <summary>
        /// Поток редактирования пользователя.
        /// </summary>
        public const int ThreadUserEdit = 108;

        /// <summary>
        /// Поток обработки свойств объектов.
        /// </summary>
        public const int ThreadPropertyForm = 109;

        /// <summary>
        /// Поток редактирования сервера отчетов
        /// </summary>
        public const int ThreadReportingServer = 110;

        /// <summary>
        /// Поток редактирования первичного хранилища документов
        /// </summary>
        public const int ThreadPrimaryDocs = 111;
    }
}
