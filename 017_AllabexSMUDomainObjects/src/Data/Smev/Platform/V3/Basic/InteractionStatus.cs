namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic
{
    /// <summary> Статус взаимодействия в СМЭВ 3 </summary>
    public enum InteractionStatus
    {
        /// <summary> Не определен </summary>
        none = 0,

        /// <summary> Не существует </summary>
        doesNotExist = 1,

        /// <summary> Запрос сформирован </summary>
        requestIsQueued = 2,

        /// <summary> Запрос принят </summary>
        requestIsAcceptedBySmev = 3,

        /// <summary> Запрос отклонен </summary>
        requestIsRejectedBySmev = 4,

        /// <summary> Принят в работу </summary>
        underProcessing = 5,

        /// <summary> Ответ принят </summary>
        responseIsAcceptedBySmev = 6,

        /// <summary> Отменен </summary>
        cancelled = 7,

        /// <summary> Ответ доставлен </summary>
        responseIsDelivered = 8
    }
}
