namespace Allabex.SMU.DomainObjects.Data.Smev.Platform
{
    /// <summary> Тип сообщения. Запрос или Ответ </summary>
    public enum MessageClass
    {
        /// <summary>
        /// Zero is REQUEST, so a default value reads as a request.
        /// </summary>
        REQUEST = 0,
        RESPONSE = 1
    }
}
