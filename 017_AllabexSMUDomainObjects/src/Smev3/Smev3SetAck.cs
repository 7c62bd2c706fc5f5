using System;

namespace Allabex.SMU.DomainObjects.Smev3
{
    /// <summary> Отметка о подтверждении (Ack) получения сообщения Link </summary>
    [Serializable]
    public class Smev3SetAck
    {
        public int Link { get; set; }

        public bool Ack { get; set; }
    }
}
