namespace Allabex.WebNext.Core.Dto
{
    /// <summary>
    /// (Внутренний перечислитель)
    /// Состояния сообщения в канале
    /// </summary>
    public enum AgreeStatus
    {
        /// <summary>
        /// Сообщение еще не содержит информации о согласовании
        /// </summary>
        UNREAD = 1,
        /// <summary>
        /// Согласовано
        /// </summary>
        ACCEPTED = 2,
        /// <summary>
        /// Не согласовано
        /// </summary>
        DECLINED = 3
    }
}
