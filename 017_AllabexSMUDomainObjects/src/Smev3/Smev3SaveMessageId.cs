using System;

namespace Allabex.SMU.DomainObjects.Smev3
{
    /// <summary> Идентификатор, выданный СМЭВ 3 сообщению Link </summary>
    [Serializable]
    public class Smev3SaveMessageId
    {
        public int Link { get; set; }

        public Guid MessageId { get; set; }
    }
}
