using System;

namespace Allabex.SMU.WS.SMEV3.Wrapper
{
    /// <summary>
    /// Вид ответа СМЭВ 3; значения хранятся в БД.
    /// </summary>
    [Serializable]
    public enum Smev3ResponseType : int
    {
        Unknown = 0,

        /// <summary> Ответ с данными </summary>
        Response = 1,

        /// <summary> Отказ </summary>
        Reject = 2,

        /// <summary> Статус </summary>
        Status = 3,

        /// <summary> Статус обработки СМЭВ (AsyncProcessingStatus) </summary>
        APS = 4
    }
}
