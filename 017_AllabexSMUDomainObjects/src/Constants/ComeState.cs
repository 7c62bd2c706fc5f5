namespace Allabex.SMU.DomainObjects.Constants
{
    /// <summary> Состояния заявлений </summary>
    public static class ComeState
    {
        /// <summary> Исполнена </summary>
        public const string COMPLETE = "Исполнена";

        /// <summary> Исполнено </summary>
        public const string COMPLETE_NEW = "Исполнено";

        /// <summary> Исполнена (загружена в БД) </summary>
        public const string COMPLETE_AND_SYNC = "Исполнена (загружена в БД)";

        /// <summary> Истекла </summary>
        public const string EXPIRED = "Истекла";

        /// <summary> Истекло </summary>
        public const string EXPIRED_NEW = "Истекло";

        /// <summary> В обработке </summary>
        public const string PROCESS = "В обработке";

        /// <summary> Прочтена </summary>
        public const string READ = "Прочтена";

        /// <summary> Отклонена </summary>
        public const string REJECT = "Отклонена";

        /// <summary> Отклонено </summary>
        public const string REJECT_NEW = "Отклонено";

        /// <summary> Проект </summary>
        public const string PROJECT = "Проект";

        /// <summary> Зарегистрировано </summary>
        public const string REGISTERED = "Зарегистрировано";

        /// <summary> Предъявление оригиналов </summary>
        public const string PRESENT_ORIGINAL = "Предъявление оригиналов";

        /// <summary> Рассмотрение </summary>
        public const string REVIEW = "Рассмотрение";

        /// <summary> Ошибка обновления статуса на ПГУ </summary>
        public const string PGU_ERROR = "Ошибка обновления статуса на ПГУ";

        /// <summary> Синхронизировано </summary>
        public const string SYNC = "Синхронизировано";

        /// <summary> Отправка </summary>
        public const string SEND = "Отправка";
    }
}
