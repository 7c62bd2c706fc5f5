namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
    /// <summary> Тип запроса в СМЭВ 3 </summary>
    public enum MessageType
    {
        /// <summary>
        /// Explicit values; keep them stable if they are stored.
        /// </summary>
        REQUEST = 0,
        BROADCAST = 1,
        RESPONSE = 2,
        CANCEL = 3
    }
}
